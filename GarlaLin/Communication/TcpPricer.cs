/*
 * Talks to an external pricer over TCP in two ways. Each request opens a new IPv4 connection,
 * sends a 4-byte little-endian length followed by the ASCII text, reads a reply framed the same
 * way, and closes. Optionally a listener thread keeps a second connection to the push port, reads
 * length-prefixed messages and hands each to the bridge callback, reconnecting after any loss.
 * SetCallback must come before Init, which reads the address and ports through the callback,
 * checks that the pricer accepts connections and starts the listener only when a push port is
 * configured.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Globalization;
using System.Threading;
using Norrizo.Tools.Common;
using System.Xml;

namespace GarlaLin.Communication
{
    /// <summary>
    /// Provide a communication with the pricer using a tcp/ip socket.
    /// </summary>
    public class TcpPricer : IPricerCommunication, IDisposable
    {
        /// <summary>
        /// Supplies configuration parameters, status display and pushed messages; Init dereferences
        /// it, so it must be set through SetCallback first.
        /// </summary>
        private IPricerCommunicationCallback bridgeCallback;
        
        internal IPAddress serverIpAddress = null;
        internal string serverIpAddressString = null;
        /// <summary>
        /// Null until Init parses the port; OpenSendSocket reads its Value, so a request before a
        /// successful Init throws.
        /// </summary>
        internal int? serverRequestPort = null;
        /// <summary>
        /// Stays null when no portListen parameter is given, in which case the listener thread is
        /// never started.
        /// </summary>
        private int? serverListenPort = null;
        private System.Threading.Thread listenerThread = null;

        private const string paramTcpServerAddress = "address";
        private const string paramTcpServerPort = "port";
        private const string paramTcpServerPortListen = "portListen";
        private const int receiveChunkSize = 8192;

        /// <summary>
        /// Tracks what was last logged about the push connection so that each outage and each
        /// recovery is logged once, not on every retry.
        /// </summary>
        private enum DisplayedInformation { NoInformation, ConnectionEstablished, Error };
        

        public TcpPricer()
        {

        }

        public void SetCallback(IPricerCommunicationCallback cb)
        {
            this.bridgeCallback = cb;
        }

        #region Init Region

        public void Init()
        {
            Log.Info("Initializing the TCP pricer...");

            //Address of the TCP server ( Connection to get pricing requests )
            string serverAddresse;
            if (!bridgeCallback.GetParameter(paramTcpServerAddress, out serverAddresse))
            {
                throw new Exception("No address was given for the pricer server.");
            }
            this.serverIpAddressString = serverAddresse;

            // Only IPv4 addresses are kept, as the sockets are IPv4 ones.
            IPAddress[] foundHostEntries = Array.FindAll(Dns.GetHostAddresses(serverAddresse), address => address.AddressFamily == AddressFamily.InterNetwork);
            // The first IPv4 address in resolver order is kept; a name resolving only to IPv6
            // addresses fails here.
            if (foundHostEntries.Length != 0)
            {
                this.serverIpAddress = foundHostEntries[0];
            }
            else
            {
                throw new Exception("The address for the TCP server could not be resolved.");
            }
            //End of Address Region

            //Port of the TCP server ( Connection to get pricing requests )
            string serverRequestPortString;
            if (!bridgeCallback.GetParameter(paramTcpServerPort, out serverRequestPortString))
            {
                throw new Exception("No port was given for the pricer server.");
            }
            // Convert.ToInt32 throws on text such as "80a" or a value beyond Int32; its message is
            // kept in the wrapping exception.
            try
            {
                this.serverRequestPort = Convert.ToInt32(serverRequestPortString);
            }
            catch (Exception ex)
            {
                throw new Exception("Port number is invalid [" + ex.Message + "]");
            }
            // IPEndPoint accepts ports 0 to 65535, so e.g. 70000 passes the conversion but is
            // rejected here.
            if ((this.serverRequestPort < IPEndPoint.MinPort) || (this.serverRequestPort > IPEndPoint.MaxPort))
            {
                throw new Exception("Invalid port number for the TCP server.");
            }
            //End of Port Region

            //Port of the TCP server ( Connect)
            string PushServerPortString;
            if (!bridgeCallback.GetParameter(paramTcpServerPortListen, out PushServerPortString))
            {
                PushServerPortString = String.Empty;
                Log.Info("Tcp Server","No configuration was provided for the PUSH server.");
            }
            else
            {
                // A portListen parameter that is present but empty fails this conversion, so past
                // this point a non-empty PushServerPortString means the push port is valid.
                try
                {
                    this.serverListenPort = Convert.ToInt32(PushServerPortString);
                }
                catch (Exception)
                {
                    throw new Exception("Invalid port number for the PUSH server.");
                }
                if ((this.serverListenPort < IPEndPoint.MinPort) || (this.serverListenPort > IPEndPoint.MaxPort))
                {
                    throw new Exception("Invalid listening port number for the TCP server.");
                }
            }
            //End of Port Region


            Socket socket = OpenSendSocket();
            // This connection only proves the pricer is reachable; OpenSendSocket throws when it
            // is not, so Init fails before the status is shown or the listener starts.
            socket.Shutdown(SocketShutdown.Both);
            socket.Close();

            bridgeCallback.DisplayConnectionStatus(String.Format("Server : {0}, Port 1 : {1}, Port 2 : {2}", this.serverIpAddress
                                                        , this.serverRequestPort, this.serverListenPort));

            Log.Info("TCP pricer found at " + this.serverIpAddress + ":" + this.serverRequestPort);

            if (PushServerPortString != String.Empty)
            {
                this.startListeningThread();
            }
        }

        public void Clean()
        {
            // Aborting the listener raises ThreadAbortException in listenThreadMain, which ends
            // its loop; clearing the field lets a later Init start a new one.
            if ((this.listenerThread != null) && (this.listenerThread.IsAlive))
            {
                this.listenerThread.Abort();
                this.listenerThread = null;
            }
        }

       
        //To force the abortion of the Thread
        public void Dispose()
        {
            Clean();
        }
        #endregion

        #region SocketMethod Region

        private Socket OpenSendSocket()
        {
            // A fresh socket is opened per call and the caller must close it. The tcpTimeout
            // setting is in seconds, so "30" gives 30000 ms for sends and receives; a missing or
            // non-numeric setting makes Int32.Parse throw, and 0 means no timeout.
            Socket newSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            // put a timeout on the connection
            newSocket.SendTimeout = Int32.Parse(System.Configuration.ConfigurationManager.AppSettings["tcpTimeout"]) * 1000;
            newSocket.ReceiveTimeout = Int32.Parse(System.Configuration.ConfigurationManager.AppSettings["tcpTimeout"]) * 1000;




            IPEndPoint endPoint = new IPEndPoint(this.serverIpAddress, this.serverRequestPort.Value);
            try
            {
                newSocket.Connect(endPoint);
            }
            catch (SocketException ex)
            {
                // Only a refused connection gets a message naming the pricer's endpoint; other
                // socket errors, such as a timeout, propagate unchanged.
                if (ex.ErrorCode == (int)SocketError.ConnectionRefused)
                {
                    throw new Exception("Bridge can not reach the TCP pricer at " + this.serverIpAddress + ":" + this.serverRequestPort.Value, ex);
                }
                throw;
            }

            return newSocket;
        }

        private void receiveAll(Socket s, byte[] buffer)
        {
            int cpt = 0;
            while (cpt < buffer.Length)
            {
                cpt += s.Receive(buffer, cpt, buffer.Length - cpt, SocketFlags.None);
            }
        }

        // Reads a message of the announced size; the buffer grows with the data actually received.
        // Returns null when the peer closes the connection before the whole message arrived.
        private static byte[] receiveMessage(Socket s, int size)
        {
            // Sizes are signed ints decoded from the header, so a header value of 0x80000000 or
            // above reads as negative and is refused here.
            if (size < 0)
            {
                throw new Exception("Invalid message size received from the pricer: " + size);
            }
            using (MemoryStream stream = new MemoryStream())
            {
                // Each read asks for at most the bytes still missing; e.g. size 20000 is read as
                // 8192, 8192 and 3616 bytes when the network delivers full slices. Size 0 returns
                // an empty array without reading.
                byte[] chunk = new byte[Math.Min(size, receiveChunkSize)];
                while (stream.Length < size)
                {
                    int read = s.Receive(chunk, 0, (int)Math.Min(chunk.Length, size - stream.Length), SocketFlags.None);
                    if (read == 0)
                    {
                        return null;
                    }
                    stream.Write(chunk, 0, read);
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Send may accept fewer bytes than asked, so it is repeated from the offset reached until
        /// the whole buffer is out.
        /// </summary>
        private void sendAll(Socket socket, byte[] buffer)
        {
            int cpt = 0;
            while (cpt < buffer.Length)
            {
                cpt += socket.Send(buffer, cpt, buffer.Length - cpt, SocketFlags.None);
            }
        }

        private string SendAndReceiveStringData(string input, int receiveTimeOutSeconds = 0)
        {
            // Sets the culture of the calling thread, which stays in effect for whatever that
            // thread does after this call.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");

            Socket socket = OpenSendSocket();
            // ASCII encoding turns any non-ASCII character into '?', and the length prefix counts
            // the encoded bytes.
            ASCIIEncoding encoding = new ASCIIEncoding();
            try
            {
                //send 
                byte[] buffer = encoding.GetBytes(input);
                int length = buffer.Length;
                // The length goes out least significant byte first; e.g. 300 (0x12C) is sent as 2C
                // 01 00 00.
                byte[] intBuffer = new byte[4];
                //set length of data object to transfer
                intBuffer[0] = (byte)(length);
                intBuffer[1] = (byte)(length >> 8);
                intBuffer[2] = (byte)(length >> 16);
                intBuffer[3] = (byte)(length >> 24);

                socket.Send(intBuffer);
                sendAll(socket, buffer);


                //receive
                byte[] dataSize = new byte[4];


                // The default 0 sets an infinite receive timeout, replacing tcpTimeout, so compute
                // and custom calls wait for the pricer without limit; the command list passes 30
                // for 30000 ms, and a negative value keeps tcpTimeout.
                if (receiveTimeOutSeconds >= 0)
                {
                    socket.ReceiveTimeout = receiveTimeOutSeconds * 1000;
                }


                // The header may come in several parts; a pricer that closes before it reads as an
                // empty reply.
                dataSize = receiveMessage(socket, 4) ?? dataSize;

                // Decoding mirrors the sent prefix: bytes 2C 01 00 00 give 300.
                int dataSizeInt = dataSize[0] + (dataSize[1] << 8) + (dataSize[2] << 16) + (dataSize[3] << 24);
                // A zero size yields an empty array and so an empty string, which each caller
                // handles as a reply with no data.
                byte[] replyBuffer = receiveMessage(socket, dataSizeInt);
                if (replyBuffer == null)
                {
                    throw new Exception("Pricer closed the connection before sending the whole reply.");
                }
                return encoding.GetString(replyBuffer);
            }
            finally
            {
                // A socket that lost its connection is closed without a shutdown.
                if (socket.Connected)
                {
                    //normal close
                    socket.Shutdown(SocketShutdown.Both);
                }
                socket.Close();
            }
        }

        /// <summary>
        /// Null or empty text is accepted only when acceptNull is set; any other text that does not
        /// load as XML is thrown with that text as the exception's message.
        /// </summary>
        public static void convertToExceptionIfNotXml(string receivedMessage, bool acceptNull)
        {
            if (String.IsNullOrEmpty(receivedMessage))
            {
                if (acceptNull)
                    return;
                throw new Exception("Pricer did not return any data");
            }
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.LoadXml(receivedMessage);
            }
            catch
            {
                throw new Exception(receivedMessage);
            }
        }


        public string ForwardComputeDerivatives(string xmlPricingRequest)
        {
            // An empty reply is an error here, unlike for custom commands.
            string result = SendAndReceiveStringData(xmlPricingRequest);
            convertToExceptionIfNotXml(result, false);
            return result;
        }

        public string[] ForwardGetPricingCommandList()
        {
            string request = "<XML><CommandListRequest/></XML>";
            // This request alone limits the wait for the reply to 30 seconds.
            string result = SendAndReceiveStringData(request, 30);
            if (string.IsNullOrEmpty(result))
            {
                //no custom pricing defind in XMLEngine.xml.(old behavior)                
                return new string[0];
            }

            // A reply not starting with '<' is treated as error text and thrown as it is; XML that
            // fails to parse is reported together with the raw reply.
            if (!result.StartsWith("<"))
            {
                //error 
                throw new ApplicationException(result);
            }

            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.LoadXml(result);
            }
            catch (XmlException ex)
            {
                throw new Exception("Bridge unable to read the pricer reply.\nException=" + ex.Message + "\nPricerReply=" + result);
            }

            XmlNodeList nodeList = xmlDoc.SelectNodes("/XML/Commands/Command");
            string[] commandList = new string[nodeList.Count];
            int index = 0;
            // Each Command needs a Name attribute; e.g. <XML><Commands><Command Name="A"/><Command
            // Name="B"/></Commands></XML> gives {"A", "B"}, and no Command nodes give an empty
            // array.
            foreach (XmlNode node in nodeList)
            {
                commandList[index] = node.Attributes["Name"].Value;
                index++;
            }
            return commandList;
        }

        /// <summary>
        /// Used in the custom pricing calls made on a specific command.
        /// </summary>
        public string ForwardCustomCommand(string xmlPricingRequest, string pricingCommand)
        {
            //compose:  <XML><CustomCommand><Name>Z_TRINOMIALCRR</Name><Request /></CustomCommand></XML>
            string xmlCommandTemplate = "<XML><CustomCommand><Name/><Request/></CustomCommand></XML>";
            XmlDocument xmlCommandDoc = new XmlDocument();
            xmlCommandDoc.LoadXml(xmlCommandTemplate);

            XmlNode commandNode = xmlCommandDoc.SelectSingleNode("/XML/CustomCommand/Name");
            XmlNode requestNode = xmlCommandDoc.SelectSingleNode("/XML/CustomCommand/Request");
            // InnerText escapes markup in the command name, so it cannot alter the document's
            // structure.
            commandNode.InnerText = pricingCommand;

            // The request is embedded as CDATA text, so it travels verbatim inside the command
            // rather than as child elements.
            XmlNode cdata = xmlCommandDoc.CreateCDataSection(xmlPricingRequest);
            requestNode.AppendChild(cdata);

            string result = SendAndReceiveStringData(xmlCommandDoc.InnerXml);
            // An empty reply is returned as is; non-XML text becomes an exception.
            convertToExceptionIfNotXml(result, true);

            return result;
        }

        #endregion

        #region Listening Thread Stuff

        // Method to Start the Thread
        private void startListeningThread()
        {
            // A second Init leaves the running listener in place instead of starting another; only
            // Clean clears the field.
            if (this.listenerThread != null)
            {
                Log.Error("Trying to start more than 1 listener thread.");
                return;
            }

            // The thread is not marked background, so it keeps the process alive until Clean
            // aborts it.
            this.listenerThread = new System.Threading.Thread(new ThreadStart(this.listenThreadMain));
            this.listenerThread.Name = "LISTEN";
            this.listenerThread.Start();
        }


        // Listening Socket Thread Main Method
        private void listenThreadMain()
        {
            // Wait some time to allow for the pricer to initialize
            System.Threading.Thread.Sleep(10000);

            bool continueLoop = true;
            DisplayedInformation displayedInformation = DisplayedInformation.NoInformation;
            Socket socket = null;

            // Each pass opens a new connection to the push port; after a loss or an error the
            // finally block waits 5 seconds before the next attempt.
            while (continueLoop)
            {
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                continueLoop = true;

                try
                {
                    socket.Connect(new IPEndPoint(this.serverIpAddress, this.serverListenPort.Value));

                    // The first connection and each recovery from Error are logged once.
                    switch (displayedInformation)
                    {
                        case DisplayedInformation.NoInformation:
                            Log.Info("Connection established with the Pricer server's PUSH mechanism.");
                            displayedInformation = DisplayedInformation.ConnectionEstablished;
                            break;
                        case DisplayedInformation.Error:
                            Log.Info("The connection with the Pricer server's PUSH mechanism has been restored.");
                            displayedInformation = DisplayedInformation.ConnectionEstablished;
                            break;
                    }


                    Trace.WriteLine("Push socket connected");
                    ASCIIEncoding encoding = new ASCIIEncoding();

                    byte[] dataSize = new byte[4];

                    do
                    {
                        // Waiting on the handle makes this a blocking read with no time limit; the
                        // thread stays here until the pricer sends data or the connection ends.
                        IAsyncResult AsyncResult = socket.BeginReceive(dataSize, 0, 4, SocketFlags.None
                                                    , null, null);

                        AsyncResult.AsyncWaitHandle.WaitOne();
                        AsyncResult.AsyncWaitHandle.Close();

                        // A header that comes in several parts is read to its end.
                        int received = socket.EndReceive(AsyncResult);
                        byte[] rest = received > 0 && received < 4 ? receiveMessage(socket, 4 - received) : new byte[0];
                        // A receive of 0 bytes, or a connection that closes inside the header,
                        // counts as a lost connection.
                        bool closed = received == 0 || rest == null;
                        if (!closed)
                            rest.CopyTo(dataSize, received);

                        // BitConverter uses the machine's byte order, which on little-endian hosts
                        // matches the prefix format of the request path.
                        int size = BitConverter.ToInt32(dataSize, 0);

                        byte[] buffer = closed ? null : receiveMessage(socket, size);

                        if (buffer == null)
                        {
                            // Ending the inner loop leads to a reconnect, as continueLoop is set
                            // back to true after it; the loss is logged only if the connection had
                            // been reported as established.
                            continueLoop = false;
                            if (displayedInformation == DisplayedInformation.ConnectionEstablished)
                            {
                                Log.Info("PUSH Connection lost : trying to reconnect ...");
                                displayedInformation = DisplayedInformation.Error;
                            }
                        }
                        else
                        {
                            string receivedMessage = encoding.GetString(buffer);

                            // Pushed messages are handed over on this thread, so reading the next
                            // message waits until the callback returns.
                            bridgeCallback.PricerMessageReceived(receivedMessage);
                        }
                    } while (continueLoop);

                    continueLoop = true;
                }
                catch (ThreadAbortException )
                {
                    // Clean's Abort lands here; the runtime re-raises the abort after this block,
                    // so the finally still closes the socket and then the thread ends.
                    continueLoop = false;
                    continue;
                }
                catch (SocketException ex)
                {
                    // Socket errors, such as refused connections while the pricer is down, keep
                    // the loop going; only the first of a series is logged.
                    continueLoop = true;
                    if (displayedInformation != DisplayedInformation.Error)
                    {
                        Log.Warning("The PUSH connection with the Pricer server experiences some difficulties : " + ex.Message);
                        displayedInformation = DisplayedInformation.Error;
                    }
                }
                catch (Exception ex)
                {
                    continueLoop = true;
                    if (displayedInformation != DisplayedInformation.Error)
                    {
                        Log.Error("An general error has occured while communicating with the Pricer server's PUSH mechanism.\r\n                            The connection will be closed, and a reconnection will be tried.", ex);
                        displayedInformation = DisplayedInformation.Error;
                    }
                }
                finally
                {
                    // Shutdown is only valid on a connected socket, while Close runs in every
                    // case.
                    if (socket != null)
                    {
                        if (socket.Connected)
                            socket.Shutdown(SocketShutdown.Both);
                        socket.Close();
                        socket = null;
                    }
                    Trace.WriteLine("Push socket closed");
                    Thread.Sleep(5000);
                }
            }
        }

        #endregion

    }
}
