// Stand-in for the outside TCP pricing server that GarlaLin's TcpPricer talks to (not available
// here): a console program speaking TcpPricer's protocol on 127.0.0.1 only, which hands the
// pricing and the commands to the project's own pricing library (QuoteEvaluation with
// Pricing_Bank's FinancialToolBox_Bank) over a data set file.
// Usage: TcpPricingServer.exe <request port> <push port> [data set path]
// The data set path defaults to the one the toolbox's ReloadDataSet command reads: the
// CustomFieldsDataSetPath setting, else CustomFieldsDataSet.xml beside the program.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Pricing_Bank;
using QuoteEvaluation;

namespace TcpPricingServer
{
    /// <summary>
    /// Request port: each connection carries one request, a 4-byte little-endian length then ASCII
    /// text, and gets its reply framed the same way. Push port: every connection receives the
    /// framed PricerNotification messages (1 an error, 2 a market data change, 3 a message).
    /// </summary>
    public static class Program
    {
        private static FinancialToolBox_Bank financialToolBox;
        private static readonly object pricingLock = new object();
        private static readonly List<Socket> pushClients = new List<Socket>();

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: TcpPricingServer.exe <request port> <push port> [data set path]");
                return 1;
            }
            string dataSetPath = args.Length > 2 ? args[2] : ConfigurationManager.AppSettings["CustomFieldsDataSetPath"] ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CustomFieldsDataSet.xml");
            DataSet dataSet = new DataSet();
            dataSet.ReadXml(dataSetPath, XmlReadMode.ReadSchema);
            financialToolBox = new FinancialToolBox_Bank(new FinancialDataSet_Bank(dataSet));

            TcpListener requests = listen(args[0]);
            TcpListener push = listen(args[1]);
            new Thread(() => acceptPushClients(push)) { IsBackground = true }.Start();
            Console.WriteLine("Listening on 127.0.0.1:{0} (requests) and 127.0.0.1:{1} (push).", args[0], args[1]);
            while (true)
            {
                Socket client = requests.AcceptSocket();
                ThreadPool.QueueUserWorkItem(state => serve(client));
            }
        }

        private static TcpListener listen(string port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(port));
            listener.Start();
            return listener;
        }

        private static void serve(Socket client)
        {
            using (client)
            {
                try
                {
                    byte[] request = receive(client, BitConverter.ToInt32(receive(client, 4), 0));
                    send(client, reply(Encoding.ASCII.GetString(request)));
                    client.Shutdown(SocketShutdown.Both);
                }
                catch (Exception ex)
                {
                    // A connection closed before its whole request came, as TcpPricer's Init opens one.
                    Console.WriteLine("Request connection dropped: " + ex.Message);
                }
            }
        }

        private static byte[] receive(Socket socket, int size)
        {
            byte[] buffer = new byte[size];
            for (int read = 0; read < size; )
            {
                int count = socket.Receive(buffer, read, size - read, SocketFlags.None);
                if (count == 0)
                    throw new IOException("connection closed");
                read += count;
            }
            return buffer;
        }

        private static void send(Socket socket, string message)
        {
            byte[] text = Encoding.ASCII.GetBytes(message);
            socket.Send(BitConverter.GetBytes(text.Length).Concat(text).ToArray());
        }

        /// <summary>
        /// The command list, a custom command's reply, or a quote evaluation reply; a request that
        /// fails gets its error as plain text, which TcpPricer turns into an exception.
        /// </summary>
        private static string reply(string request)
        {
            // The culture DirectCodePricer prices with, for the parse of the request's doubles.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(request);
                lock (pricingLock)
                {
                    if (document.SelectSingleNode("/XML/CommandListRequest") != null)
                        return new XElement("XML", new XElement("Commands", financialToolBox.GetRefreshPricingCommandList().Select(name => new XElement("Command", new XAttribute("Name", name))))).ToString(SaveOptions.DisableFormatting);

                    XmlNode customCommand = document.SelectSingleNode("/XML/CustomCommand");
                    if (customCommand == null)
                        return price(document, null);
                    document.LoadXml(customCommand.SelectSingleNode("Request").InnerText);
                    return price(document, customCommand.SelectSingleNode("Name").InnerText);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Request failed: " + ex.Message);
                push(1, ex.Message);
                return ex.Message;
            }
        }

        /// <summary>
        /// As DirectCodePricer prices a request, after running the command on its quote if one is
        /// given.
        /// </summary>
        private static string price(XmlDocument request, string command)
        {
            Quote quote = Quote.New(request);
            XmlNode quoteId = request.SelectSingleNode("/XML/QuoteEvaluationRequest/@QuoteId");
            if (command != null)
            {
                financialToolBox.Refresh(quote, command);
                push(2, command + " changed the market data (quote " + quoteId?.Value + ").");
            }
            quote.EvaluationReply(financialToolBox);
            XmlNode fairValue = quote.XmlDocumentQuoteEvaluationReply.SelectSingleNode("//*[@Name='" + financialToolBox.GetHeaderOfTheFairValueGreek() + "']/@Value");
            push(3, "Quote " + quoteId?.Value + " priced: " + financialToolBox.GetHeaderOfTheFairValueGreek() + " " + fairValue?.Value);
            return quote.XmlDocumentQuoteEvaluationReply.OuterXml;
        }

        private static void push(int commandId, string value)
        {
            XElement notification = new XElement("PricerNotification", new XElement("CommandId", commandId), new XElement("Value", value));
            lock (pushClients)
            {
                foreach (Socket client in pushClients)
                {
                    try
                    {
                        send(client, notification.ToString(SaveOptions.DisableFormatting));
                    }
                    catch (SocketException)
                    {
                        // The client's reader thread drops it.
                    }
                }
            }
        }

        /// <summary>
        /// Each push client gets a reader thread, which drops it when it closes the connection.
        /// </summary>
        private static void acceptPushClients(TcpListener listener)
        {
            while (true)
            {
                Socket client = listener.AcceptSocket();
                lock (pushClients)
                    pushClients.Add(client);
                Console.WriteLine("Push client connected.");
                new Thread(() =>
                {
                    try
                    {
                        while (client.Receive(new byte[1]) > 0) { }
                    }
                    catch (SocketException) { }
                    lock (pushClients)
                        pushClients.Remove(client);
                    client.Close();
                    Console.WriteLine("Push client disconnected.");
                }) { IsBackground = true }.Start();
            }
        }
    }
}
