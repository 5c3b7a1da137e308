/*
 * Integration tests drive the bridge in TcpServer mode against a pricing server run as a separate
 * process, checking both client paths. The WCF client configures with a flat key/value array and
 * gets replies as callback strings read in order by Next, prefixed "Result: ", "Error: " and so
 * on. The remoting proxy configures with a NameValueCollection, returns replies directly and
 * surfaces failures as exceptions carrying the bare message. Window text boxes are polled to
 * confirm configuration and pushed messages. Each test must start the server before calling
 * Configured, which needs a reachable pricer.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GarlaLin.Tests.Bridge;
using Norrizo.PricingService;
using Xunit;

namespace GarlaLin.Tests.TcpServer
{
    /// <summary>
    /// The bridge in TcpServer mode, as the trading platform uses it: GarlaLin started as
    /// Program.Main starts it, the stand-in pricing server as a process, both on free ports.
    /// </summary>
    [Collection("GarlaLin")]
    public class TcpServerTests
    {
        /// <summary>
        /// One year ahead of today, so the future and the leg in Request have not expired whenever
        /// the tests run.
        /// </summary>
        static readonly string Expiry = DateTime.Today.AddYears(1).ToString("yyyy-MM-dd");
        /// <summary>
        /// Quote Q7 has one index underlying, a future at 4100 and one leg on it; the replies are
        /// expected to contain Priced, a leg price of 4100.00.
        /// </summary>
        static readonly string Request = "<XML><QuoteEvaluationRequest QuoteId=\"Q7\"><Underlyings><Underlying UnderlyingPricerCode_Entity=\"SX5E\""
            + " UnderlyingPricerCode_Addressee=\"\" UnderlyingTypeCode=\"Index\" UnderlyingHasFuture=\"True\" UnderlyingPricingService_Entity=\"\""
            + " UnderlyingPricingService_Addressee=\"\" UnderlyingLocationCode=\"\" UnderlyingCurrencyCode=\"EUR\" UnderlyingName=\"\" UnderlyingCode_User=\"\""
            + " Reuters=\"\" Bloomberg=\"\" /></Underlyings><ReferenceItems ReferenceItemString=\"\">" + Pricing.PricingRequest.Future(Expiry, 4100)
            + "</ReferenceItems><TradingInterests /><Legs>" + Pricing.PricingRequest.Leg("D", "F", 1, Expiry) + "</Legs></QuoteEvaluationRequest></XML>";
        const string Priced = "<LegItem Name=\"Price\" Value=\"4100.00\" />";
        /// <summary>
        /// The XML parser's message for "not xml", whose first character is not markup; both paths
        /// are expected to pass it through unchanged.
        /// </summary>
        const string NotXml = "Data at the root level is invalid. Line 1, position 1.";
        /// <summary>
        /// Order matters: Assert.Equal compares the server's list element by element.
        /// </summary>
        static readonly string[] Commands = { "RefreshCurrencyCurve", "ReloadDataSet" };

        /// <summary>
        /// Waits for tbPricerConfig to show the address and both ports, so Connect runs only after
        /// the bridge has applied the new settings. The same window is returned so tests can chain
        /// the call.
        /// </summary>
        static WindowProbe Configured(WindowProbe window, WcfClient client, PricingServer server)
        {
            client.Configure(server.Parameters);
            Wait.Until(() => window.Text("tbPricerConfig") == "Server : 127.0.0.1, Port 1 : " + server.Port + ", Port 2 : " + server.PushPort);
            Assert.True(client.Service.Connect());
            return window;
        }

        /// <summary>
        /// Sends the text framed as the pricer does, the header's first byte apart from the rest,
        /// then reads until the bridge closes the connection.
        /// </summary>
        static void SendSplit(Socket socket, string text)
        {
            // The length goes in one byte, so text must be under 256 bytes, as both texts here
            // are; followed by three zero bytes, it forms a 4-byte little-endian length.
            byte[] body = Encoding.ASCII.GetBytes(text);
            socket.Send(new[] { (byte)body.Length });
            // The pause lets the lone first byte arrive on its own, so the bridge's first read
            // returns a partial header.
            Thread.Sleep(200);
            socket.Send(new byte[3]);
            socket.Send(body);
            // Receive returns 0 only when the bridge closes, so the socket stays open until the
            // bridge has finished with it.
            while (socket.Receive(new byte[256]) > 0) { }
        }

        [Fact]
        public void InitShowsTheServerOrReportsWhyItCannotReachIt()
        {
            using (PricingServer server = new PricingServer())
            using (GarlaLinProgram program = new GarlaLinProgram())
            using (WcfClient client = program.Wcf())
            {
                WindowProbe window = program.StartWindow();
                IPricingService service = program.Remoting();
                // No server is running yet, so configuring fails with the address and port in the
                // message.
                Assert.Equal("Bridge can not reach the TCP pricer at 127.0.0.1:" + server.Port, Assert.ThrowsAny<Exception>(() => service.SetConfigurationParameters(server.Remoting(), "e", "a")).Message);
                NameValueCollection parameters = server.Remoting();
                parameters["port"] = "p1";
                Assert.StartsWith("Port number is invalid [", Assert.ThrowsAny<Exception>(() => service.SetConfigurationParameters(parameters, "e", "a")).Message);
                // 70000 parses as a number but lies above 65535, the largest TCP port, so it gets
                // a different message from "p1".
                parameters["port"] = "70000";
                Assert.Equal("Invalid port number for the TCP server.", Assert.ThrowsAny<Exception>(() => service.SetConfigurationParameters(parameters, "e", "a")).Message);

                server.Start();
                // Reached only after Start; the pricer type box then reads "TCP server".
                Assert.Equal("TCP server", Configured(window, client, server).Text("textBoxPricerType"));
            }
        }

        [Fact]
        public void RequestsGetTheServersPricedReplyOrItsError()
        {
            using (PricingServer server = new PricingServer())
            using (GarlaLinProgram program = new GarlaLinProgram())
            using (WcfClient client = program.Wcf())
            {
                server.Start();
                WindowProbe window = Configured(program.StartWindow(), client, server);
                // The WCF reply arrives as a callback, which Next reads.
                client.Service.ComputeDerivatives(Request);
                Assert.Contains(Priced, client.Next());
                client.Service.ComputeDerivatives("not xml");
                Assert.Equal("Error: " + NotXml, client.Next());

                IPricingService service = program.Remoting();
                Assert.Contains(Priced, service.ComputeDerivative(Request));
                // Remoting throws instead, with no "Error: " prefix.
                Assert.Equal(NotXml, Assert.ThrowsAny<Exception>(() => service.ComputeDerivative("not xml")).Message);

                // A reply and a notification whose headers come in two parts are read whole.
                TcpListener requests = new TcpListener(IPAddress.Loopback, 0), pushes = new TcpListener(IPAddress.Loopback, 0);
                // Port 0 lets the OS choose free ports; these listeners act as a pricer that
                // splits its headers.
                requests.Start();
                pushes.Start();
                // The first accepted connection is closed unanswered. The split reply goes on the
                // second, which the test expects to be the one carrying the request.
                Task.Run(() => { requests.AcceptSocket().Close(); SendSplit(requests.AcceptSocket(), "<XML />"); });
                // Pushed notification; its Value is expected to appear in tbxPricerMessage.
                Task.Run(() => SendSplit(pushes.AcceptSocket(), "<PricerNotification><CommandId>3</CommandId><Value>Split</Value></PricerNotification>"));
                NameValueCollection split = new NameValueCollection { { "mode", "TcpServer" }, { "address", "127.0.0.1" },
                    { "port", ((IPEndPoint)requests.LocalEndpoint).Port.ToString() }, { "portListen", ((IPEndPoint)pushes.LocalEndpoint).Port.ToString() } };
                service.SetConfigurationParameters(split, "e", "a");
                Assert.Equal("<XML />", service.ComputeDerivative(Request));
                Wait.Until(() => window.Text("tbxPricerMessage") == "Split");
                requests.Stop();
                pushes.Stop();
            }
        }

        [Fact]
        public void CommandsAreTheServersAndRunThere()
        {
            using (PricingServer server = new PricingServer())
            using (GarlaLinProgram program = new GarlaLinProgram())
            using (WcfClient client = program.Wcf())
            {
                server.Start();
                Configured(program.StartWindow(), client, server);
                IPricingService service = program.Remoting();
                // Both paths must return the server's own command list.
                Assert.Equal(Commands, client.Service.GetPricingCommandList());
                Assert.Equal(Commands, service.GetPricingCommandList());

                client.Service.CustomCommand(Request, "ReloadDataSet");
                string reply = client.Next();
                // Command replies on WCF carry "Result: " and the full quote reply.
                Assert.StartsWith("Result: <XML><QuoteEvaluationReply", reply);
                Assert.Contains(Priced, reply);
                Assert.Contains(Priced, service.Refresh(Request, "RefreshCurrencyCurve"));
                client.Service.CustomCommand(Request, "NoSuchCommand");
                Assert.Equal("Error: Refresh 'NoSuchCommand' not implemented.", client.Next());

                // After the server is killed, WCF yields an empty list while remoting throws.
                server.Dispose();
                Assert.Empty(client.Service.GetPricingCommandList());
                Assert.StartsWith("Bridge can not reach the TCP pricer", Assert.ThrowsAny<Exception>(() => service.GetPricingCommandList()).Message);
            }
        }

        [Fact]
        public void PushedNotificationsReachTheWindowAndSubscribersAcrossAServerRestart()
        {
            using (PricingServer server = new PricingServer())
            using (GarlaLinProgram program = new GarlaLinProgram())
            using (WcfClient subscriber = program.Wcf())
            using (WcfClient other = program.Wcf())
            {
                server.Start();
                WindowProbe window = Configured(program.StartWindow(), subscriber, server);
                Assert.True(other.Service.Connect());
                Assert.True(subscriber.Service.Subscribe());
                // The log line shows the bridge's push connection is up before the server
                // restarts.
                server.WaitFor("Push client connected.");
                server.Dispose();
                // Start clears the captured lines, so the next wait matches only the reconnection
                // made after the restart.
                server.Start();
                server.WaitFor("Push client connected.");

                subscriber.Service.CustomCommand(Request, "ReloadDataSet");
                subscriber.Service.ComputeDerivatives("not xml");
                // Five callbacks are read whatever their order. The market-data change, the priced
                // message and two copies of the parse error are checked; the fifth is not.
                string[] callbacks = Enumerable.Range(0, 5).Select(i => subscriber.Next()).ToArray();
                Assert.Contains("MarketDataChange: ReloadDataSet changed the market data (quote Q7).", callbacks);
                Assert.Contains("Message: Quote Q7 priced: FairValue 4100.00", callbacks);
                Assert.Equal(2, callbacks.Count(c => c == "Error: " + NotXml));
                // The second client never subscribed, so it must receive no callback.
                Assert.Null(other.Next(1));
                Wait.Until(() => window.Text("tbxPricerMessage") == "Quote Q7 priced: FairValue 4100.00");
                Assert.Equal("1 message received.", window.Text("lblNumberOfMessages"));
            }
        }

        [Fact]
        public void ChangingModeStopsTheListener()
        {
            using (PricingServer server = new PricingServer())
            using (GarlaLinProgram program = new GarlaLinProgram())
            using (WcfClient client = program.Wcf())
            {
                server.Start();
                WindowProbe window = Configured(program.StartWindow(), client, server);
                server.WaitFor("Push client connected.");
                // Switching to DirectCode must make the bridge drop its push connection, which the
                // server logs.
                client.Configure("mode", "DirectCode");
                server.WaitFor("Push client disconnected.");
                Assert.Equal("Direct code injection", window.Text("textBoxPricerType"));
            }
        }
    }

    /// <summary>
    /// The stand-in pricing server (stubs/TcpPricingServer) as a process on two free ports, over the
    /// shipped data set; the lines it writes since its last start are kept.
    /// </summary>
    sealed class PricingServer : IDisposable
    {
        /// <summary>
        /// Ports are picked once per instance, so a restart reuses them and the bridge's
        /// configuration stays valid.
        /// </summary>
        public readonly int Port = GarlaLinProgram.FreePort(), PushPort = GarlaLinProgram.FreePort();
        readonly List<string> lines = new List<string>();
        Process process;

        /// <summary>
        /// Alternating keys and values, in the form the WCF Configure call takes; a new array is
        /// built on each get.
        /// </summary>
        public string[] Parameters
        {
            get { return new[] { "mode", "TcpServer", "address", "127.0.0.1", "port", Port.ToString(), "portListen", PushPort.ToString() }; }
        }

        /// <summary>
        /// Pairs up the same keys and values for the remoting path.
        /// </summary>
        public NameValueCollection Remoting()
        {
            NameValueCollection values = new NameValueCollection();
            for (int i = 0; i < Parameters.Length; i += 2)
                values[Parameters[i]] = Parameters[i + 1];
            return values;
        }

        public void Start()
        {
            // Earlier output is dropped so that WaitFor sees only lines from this run.
            lock (lines)
                lines.Clear();
            // Runs under mono from the test output directory, passing both ports and the data set
            // file name.
            ProcessStartInfo start = new ProcessStartInfo("mono", "TcpPricingServer.exe " + Port + " " + PushPort + " CustomFieldsDataSet.xml")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false, RedirectStandardOutput = true
            };
            process = Process.Start(start);
            // The handler is attached before BeginOutputReadLine so no line is missed; null Data
            // marks the end of the stream and is skipped.
            process.OutputDataReceived += (sender, e) => { lock (lines) if (e.Data != null) lines.Add(e.Data); };
            process.BeginOutputReadLine();
            // Start returns only once the server reports it is listening.
            WaitFor("Listening on ");
        }

        /// <summary>
        /// Waits for a line starting with the text; the push listener starts 10 s after Init.
        /// </summary>
        public void WaitFor(string text)
        {
            // The lock matches the output handler, which adds lines on another thread.
            Wait.Until(() => { lock (lines) return lines.Any(line => line.StartsWith(text)); }, 40);
        }

        public void Dispose()
        {
            // The HasExited check lets Dispose run twice, as when a test kills the server and the
            // using block disposes it again.
            if (process != null && !process.HasExited)
            {
                process.Kill();
                // Waiting for exit frees the ports before a following Start reuses them.
                process.WaitForExit();
            }
        }
    }
}
