/*
 * Runs the bridge as a whole. GarlaLinProgram brings the program up and exposes a WCF client
 * factory, a Remoting proxy and a WindowProbe that reads the main window by control name. Replies
 * to WCF requests come back through the callback and are read in arrival order with client.Next.
 * The window and the callbacks change on other threads, so most checks poll with Wait.Until
 * instead of asserting at once. Each test nests its clients inside the program's using block, so
 * the clients are disposed before the program.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Threading;
using System.Threading.Tasks;
using GarlaLin.Communication;
using Norrizo.PricingService;
using Norrizo.Tools.Common;
using Norrizo.Tools.Common.LogTools;
using Xunit;

namespace GarlaLin.Tests.Bridge
{
    /// <summary>
    /// The UTS Bridge as the trading platform uses it: GarlaLin started as Program.Main starts it,
    /// driven through its WCF and Remoting services, its window read as the user sees it.
    /// </summary>
    [Collection("GarlaLin")]
    public class BridgeTests
    {
        // A future on SX5E (in the data set shipped beside the program), expiring in a year, against
        // a reference future at 4100: the reply prices it at 4100.
        static readonly string Expiry = DateTime.Today.AddYears(1).ToString("yyyy-MM-dd");
        /// <summary>
        /// The request holds one index underlying, reference items built from Expiry, one trading
        /// interest, and a single future leg expiring on that same date.
        /// </summary>
        static readonly string Request = "<XML><QuoteEvaluationRequest QuoteId=\"Q1\"><Underlyings><Underlying UnderlyingPricerCode_Entity=\"SX5E\""
            + " UnderlyingPricerCode_Addressee=\"\" UnderlyingTypeCode=\"Index\" UnderlyingHasFuture=\"True\" UnderlyingPricingService_Entity=\"\""
            + " UnderlyingPricingService_Addressee=\"\" UnderlyingLocationCode=\"\" UnderlyingCurrencyCode=\"EUR\" UnderlyingName=\"\" UnderlyingCode_User=\"\""
            + " Reuters=\"\" Bloomberg=\"\" /></Underlyings><ReferenceItems ReferenceItemString=\"\">" + Item("Reference", "FutureExpiryDate", Expiry)
            + Item("Reference", "FutureSpot", "4100") + Item("Reference", "FutureBasis", "NaN") + Item("Reference", "Delta", "0") + "</ReferenceItems><TradingInterests>"
            + "<TradingInterest>" + Item("TradingInterest", "Name", "TI0") + Item("TradingInterest", "Price", "4120") + "</TradingInterest></TradingInterests><Legs><Leg>"
            + Item("Leg", "TELROLIXDerivativeClassCode", "D") + Item("Leg", "TELROLIXDerivativeTypeCode", "F") + Item("Leg", "IsPriceInPercent", "False")
            + Item("Leg", "Multiplier", "1") + Item("Leg", "ExpiryDate", Expiry) + "</Leg></Legs></QuoteEvaluationRequest></XML>";
        /// <summary>
        /// The leg price that the reply to Request must contain.
        /// </summary>
        const string Priced = "<LegItem Name=\"Price\" Value=\"4100.00\" />";
        /// <summary>
        /// A command that the DirectCode pricer is expected to list and accept.
        /// </summary>
        const string Command = "ReloadDataSet";

        /// <summary>
        /// Builds one self-closing element named after kind; for example, Item("Leg", "Multiplier",
        /// "1") gives &lt;LegItem Name="Multiplier" Value="1" /&gt;. Values are inserted as they
        /// are, so a quote inside one would break the attribute.
        /// </summary>
        static string Item(string kind, string name, string value)
        {
            return "<" + kind + "Item Name=\"" + name + "\" Value=\"" + value + "\" />";
        }

        [Fact]
        public void WcfClientPricesInDirectCodeMode()
        {
            using (GarlaLinProgram program = new GarlaLinProgram())
            using (WcfClient client = program.Wcf())
            {
                WindowProbe window = program.StartWindow();
                // Before any configuration, the window shows no pricer type.
                Assert.Equal("none", window.Text("textBoxPricerType"));

                // Configure goes through WCF and the window changes afterwards, which is why the
                // checks wait instead of asserting directly.
                client.Configure("mode", "DirectCode");
                Wait.Until(() => window.Text("textBoxPricerType") == "Direct code injection");
                Wait.Until(() => window.Text("tbPricerConfig") == "Using custom code");
                // Connect succeeds now that a pricer exists, and the window's client count then
                // reaches 1.
                Assert.True(client.Service.Connect());
                Wait.Until(() => window.Text("textBoxNbClients") == "1");

                // The result of ComputeDerivatives arrives on the callback as "Result: " followed
                // by the reply XML.
                client.Service.ComputeDerivatives(Request);
                string reply = client.Next();
                Assert.StartsWith("Result: <", reply);
                Assert.Contains(Priced, reply);

                // The listed command is also accepted by CustomCommand, whose reply comes through
                // the same callback.
                Assert.Contains(Command, client.Service.GetPricingCommandList());
                client.Service.CustomCommand(Request, Command);
                Assert.StartsWith("Result: <", client.Next());
                Assert.True(client.Service.Ping());

                client.Service.Disconnect();
                // Disconnect brings the client count back to 0.
                Wait.Until(() => window.Text("textBoxNbClients") == "0");
            }
        }

        [Fact]
        public void WcfErrorsComeBackThroughTheErrorCallback()
        {
            using (GarlaLinProgram program = new GarlaLinProgram())
            using (WcfClient client = program.Wcf())
            {
                WindowProbe window = program.StartWindow();
                // No pricer yet: the connection is refused, and the command list is empty.
                Assert.False(client.Service.Connect());
                Assert.Empty(client.Service.GetPricingCommandList());

                client.Configure("mode", "DirectCode");
                Wait.Until(() => window.Text("tbPricerConfig") == "Using custom code");
                Assert.True(client.Service.Connect());
                // Input that is not XML is answered through the callback with an "Error: " prefix.
                client.Service.ComputeDerivatives("not xml");
                Assert.StartsWith("Error: ", client.Next());
                client.Service.CustomCommand(Request, "NoSuchCommand");
                // An unknown command name comes back in the error text.
                Assert.Contains("NoSuchCommand", client.Next());

                // No Excel runs here: its Init fails, the pricer is dropped, and requests say so.
                client.Configure("mode", "Excel", "Path", "Prices.xlsm");
                // The switch to Excel completes later, and an empty command list marks the point
                // where the failed pricer has been dropped.
                Wait.Until(() => client.Service.GetPricingCommandList().Length == 0);
                Assert.Equal("Searched path is 'Prices.xlsm' - No file found.", window.Text("tbPricerConfig"));
                Assert.Equal("Excel", window.Text("textBoxPricerType"));
                client.Service.ComputeDerivatives(Request);
                Assert.Equal("Error: Failed to handle the request : no underlying pricing mechanism has been created.", client.Next());
            }
        }

        [Fact]
        public void PricerMessagesReachSubscribersAndTheWindow()
        {
            using (GarlaLinProgram program = new GarlaLinProgram())
            using (WcfClient subscriber = program.Wcf())
            using (WcfClient other = program.Wcf())
            {
                WindowProbe window = program.StartWindow();
                // Only subscriber calls Subscribe; other stays connected to show that messages
                // reach subscribers alone.
                subscriber.Configure("mode", "DirectCode");
                Wait.Until(() => window.Text("tbPricerConfig") == "Using custom code");
                Assert.True(subscriber.Service.Connect());
                Assert.True(other.Service.Connect());
                Assert.True(subscriber.Service.Subscribe());

                // The kind number picks the callback prefix: 3 arrives as "Message: " and 2 as
                // "MarketDataChange: ", in the order they were sent.
                window.PricerMessage(3, "first");
                window.PricerMessage(2, "quotes moved");
                window.PricerMessage(3, "second");
                Assert.Equal("Message: first", subscriber.Next());
                Assert.Equal("MarketDataChange: quotes moved", subscriber.Next());
                Assert.Equal("Message: second", subscriber.Next());
                // Next(1) returns null when nothing arrives within its short wait.
                Assert.Null(other.Next(1));

                // The window keeps only the two messages sent with kind 3 and shows the newest.
                // Its buttons step between those messages, and each button is disabled at its end
                // of the list.
                Assert.Equal("2 messages received.", window.Text("lblNumberOfMessages"));
                Assert.Equal("second", window.Text("tbxPricerMessage"));
                Assert.False(window.Enabled("btnNextMessage"));
                window.Click("btnFormerMessage");
                Assert.Equal("first", window.Text("tbxPricerMessage"));
                Assert.False(window.Enabled("btnFormerMessage"));
                window.Click("btnNextMessage");
                Assert.Equal("second", window.Text("tbxPricerMessage"));

                // After UnSubscribe, the client gets no more messages, although the window still
                // shows the new one.
                subscriber.Service.UnSubscribe();
                subscriber.Service.Ping();
                window.PricerMessage(3, "third");
                Assert.Null(subscriber.Next(1));
                Assert.Equal("third", window.Text("tbxPricerMessage"));
            }
        }

        [Fact]
        public void RemotingClientPricesInDirectCodeMode()
        {
            using (GarlaLinProgram program = new GarlaLinProgram())
            {
                WindowProbe window = program.StartWindow();
                IPricingService service = program.Remoting();
                // Every Remoting call made before SetConfigurationParameters fails with the same
                // ApplicationException message.
                Assert.Equal("Bridge not initialized.", Assert.Throws<ApplicationException>(() => service.ComputeDerivative(Request)).Message);
                Assert.Equal("Bridge not initialized.", Assert.Throws<ApplicationException>(() => service.GetPricingCommandList()).Message);
                Assert.Equal("Bridge not initialized.", Assert.Throws<ApplicationException>(() => service.Refresh(Request, Command)).Message);

                // NameValueCollection compares keys case-insensitively by default, so "Mode" here
                // and "mode" elsewhere name the same setting.
                service.SetConfigurationParameters(new NameValueCollection { { "Mode", "DirectCode" } }, "entity", "addressee");
                // Over Remoting, the window already shows the new pricer when the call returns, so
                // it is read without waiting.
                Assert.Equal("Direct code injection", window.Text("textBoxPricerType"));
                Assert.Contains(Priced, service.ComputeDerivative(Request));
                Assert.Contains(Command, service.GetPricingCommandList());
                Assert.StartsWith("<", service.Refresh(Request, Command));
                // Over Remoting, a bad request surfaces as an exception instead of an error
                // string.
                Assert.ThrowsAny<Exception>(() => service.ComputeDerivative("not xml"));

                // Start, IsStarted and Stop take the same entity and addressee pair that was given
                // at configuration.
                service.Start("entity", "addressee");
                Assert.True(service.IsStarted("entity", "addressee"));
                service.Stop("entity", "addressee");
            }
        }

        [Fact]
        public async Task DirectCodeWithoutDataSetPathSavesAnEmptyDataSetAndLoadsIt()
        {
            using (GarlaLinProgram program = new GarlaLinProgram(""))
            {
                WindowProbe window = program.StartWindow();
                IPricingService service = program.Remoting();
                // Configuration runs on a separate task so that this thread can close the message
                // box shown meanwhile. Awaiting the task afterwards rethrows any failure from the
                // call.
                Task configure = Task.Run(() => service.SetConfigurationParameters(new NameValueCollection { { "mode", "DirectCode" } }, "e", "a"));
                window.CloseMessageBox();
                await configure;
                Assert.Equal("Using custom code", window.Text("tbPricerConfig"));
                // The empty data set is saved as CustomFieldsDataSet.xml in the program's Trace
                // folder.
                Assert.True(File.Exists(Path.Combine(program.Folder, "Trace") + "\\CustomFieldsDataSet.xml"));
            }
        }

        [Fact]
        public void ExcelModeListsTheConfiguredMacrosAndQueuesOnOneThread()
        {
            using (GarlaLinProgram program = new GarlaLinProgram())
            using (WcfClient client = program.Wcf())
            {
                WindowProbe window = program.StartWindow();
                IPricingService service = program.Remoting();
                NameValueCollection excel = new NameValueCollection { { "mode", "Excel" } };
                // Excel mode without a Path fails with a message that names 'Path'.
                Assert.Contains("'Path'", Assert.ThrowsAny<Exception>(() => service.SetConfigurationParameters(excel, "e", "a")).Message);
                excel["Path"] = "Prices.xlsm";
                // With a path but no workbook, the Remoting call throws, yet the window already
                // shows Excel and the command list returns the two configured macros.
                Assert.Equal("The Excel pricer could not load any Excel spreadsheet ", Assert.ThrowsAny<Exception>(() => service.SetConfigurationParameters(excel, "e", "a")).Message);
                Assert.Equal("Excel", window.Text("textBoxPricerType"));
                Wait.Until(() => window.Text("tbPricerConfig") == "Searched path is 'Prices.xlsm' - No file found.");
                Assert.Equal(new[] { "RefreshMarketData", "RefreshCurve" }, service.GetPricingCommandList());

                // The pricer stays after a failed Remoting Init; each request retries it on the
                // task queue's own thread.
                Assert.True(client.Service.Connect());
                client.Service.ComputeDerivatives(Request);
                Assert.Contains("could not load any Excel spreadsheet", client.Next());
                // The warning in the log file was written from the task queue's worker thread,
                // which is named in brackets.
                Assert.Contains("[TaskQueue.workerThread] WARN", program.LogFile());
            }
        }

        [Fact]
        public void TaskQueueRunsWhatWasQueuedBeforeDisposeAndLogsAFailingPoolTask()
        {
            List<string> logged = new List<string>();
            WriterHandler log = (source, message) => { lock (logged) logged.Add(message.Message); };
            Log.Singleton.NewMessage += log;
            try
            {
                // The counter is incremented with Interlocked because the queued tasks run on
                // another thread while the test thread reads it.
                TaskQueue queue = new TaskQueue { IsExecutionMonoThreaded = true };
                int ran = 0;
                for (int i = 0; i < 3; i++)
                    queue.AddTask(() => Interlocked.Increment(ref ran));
                // Dispose does not drop tasks already queued: all three still run.
                queue.Dispose();
                Wait.Until(() => ran == 3);

                // After Dispose, turning off mono-threaded mode sends the task to the pool, and
                // its failure is logged with the exception's message. The list is locked because
                // the handler may run on that other thread.
                queue.IsExecutionMonoThreaded = false;
                queue.AddTask(() => { throw new InvalidOperationException("Pool task failed."); });
                Wait.Until(() => { lock (logged) return logged.Contains("Pool task failed."); });
            }
            finally { Log.Singleton.NewMessage -= log; }
        }

        [Fact]
        public void WindowShowsTheServicesAndTheLogAndClosingStopsThem()
        {
            using (GarlaLinProgram program = new GarlaLinProgram())
            using (WcfClient client = program.Wcf())
            {
                WindowProbe window = program.StartWindow();
                // The window shows both endpoints with the ports the program was started on.
                Assert.Equal("net.tcp://127.0.0.1:" + program.Port + "/PricingService", window.Text("textBoxWCFURL"));
                Assert.Equal("tcp://localhost:" + program.RemotingPort + "/PricingService", window.Text("textBoxRemotingURL"));
                Assert.Equal("v. " + typeof(BridgeHost).Assembly.GetName().Version, window.Text("lblVersion"));
                Assert.Equal("0", window.Text("textBoxNbClients"));
                // Lines in the log panel end with the message text, so the matches use EndsWith.
                Wait.Until(() => window.Log().Any(line => line.EndsWith(" Pricing Service Norrizo Started")));

                program.Remoting().SetConfigurationParameters(new NameValueCollection { { "mode", "DirectCode" } }, "e", "a");
                Wait.Until(() => window.Log().Any(line => line.EndsWith(" Connecting by Remoting.")));

                // The tray round trip must leave the configured pricer type unchanged and write no
                // error to the log file.
                Assert.Equal("False True Normal True", window.MinimizeThenClickTray());
                Assert.Equal("Direct code injection", window.Text("textBoxPricerType"));
                Assert.DoesNotContain("ERROR", program.LogFile());

                Assert.True(client.Service.Ping());
                // Closing the window stops both services: a new WCF client fails to ping, and the
                // Remoting proxy throws RemotingException.
                window.Close();
                using (WcfClient late = program.Wcf())
                    Assert.ThrowsAny<Exception>(() => late.Service.Ping());
                Assert.Throws<RemotingException>(() => program.Remoting().GetPricingCommandList());
            }
        }

        [Fact]
        public void KillEndsTheProgram()
        {
            using (GarlaLinProgram program = new GarlaLinProgram())
            using (WcfClient client = program.Wcf())
            {
                // Here the program runs as a separate process, so its exit can be observed.
                System.Diagnostics.Process process = program.StartProcess();
                Assert.True(client.Service.Ping());
                // Kill ends the process with exit code 0, and WaitForExit waits up to 20000 ms for
                // that.
                client.Service.Kill();
                Assert.True(process.WaitForExit(20000));
                Assert.Equal(0, process.ExitCode);
            }
        }
    }
}
