/*
 * Hosts a loopback net.tcp WCF pricing service and passes each client's requests to one of three
 * pricer back ends chosen from parameters: TcpPricer, a running Excel workbook driven through COM,
 * or in-process code working over a data set. BridgeHost is a single instance made by
 * FactoryBridgeHost; ParseUTSParameters creates the pricer, tryCommunicateInit initialises it, and
 * Open starts listening. Incoming sessions are recorded in a shared client table, and pricing
 * requests are queued, then forwarded on the task queue and answered through each client's
 * callback channel. Pricers call back into BridgeHost for parameters, status text and
 * notifications, and notifications go out to subscribed clients.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ServiceModel;
using System.ServiceModel.Description;
using GarlaLin.PricingService;
using System.Diagnostics;
using System.Net;
using System.IO;
using Pricing_Bank;
using System.Configuration;
using System.Net.Sockets;
using System.Xml;
using GarlaLin.PricingFakeWrapper;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using GarlaLin.Communication;
using Microsoft.Office.Interop.Excel;
using Norrizo.Tools.Common;

namespace GarlaLin.Communication
{
    /// <summary>
    /// Owns the WCF host, the active pricer and the table of connected sessions, and is the
    /// pricer's callback for parameters, status text and notifications.
    /// </summary>
    public class BridgeHost : IDisposable, IPricerCommunicationCallback
    {
        //contains all UTS method
        private ServiceHost wcfHost;
        /// <summary>
        /// Shown on the owner window; it is built apart from the host's base address, from the same
        /// loopback address and port plus the service suffix.
        /// </summary>
        internal string wcfHostUrl;
        /// <summary>
        /// Active pricer back end. It is null until ParseUTSParameters runs, and it is set back to
        /// null when its Init fails. While it is null, OnNewConnection refuses clients and queued
        /// requests are answered with an error callback.
        /// </summary>
        internal IPricerCommunication oCommunicate;
        /// <summary>
        /// Keys are lower-cased by ParseUTSParameters, so GetParameter matches names without regard
        /// to case; null until that first call.
        /// </summary>
        private Dictionary<string, string> utsPricerParameters;
        private UTS_Bridge owner;
        private object oLockClients = new object();
        /// <summary>
        /// Keyed by WCF session id; its count is copied to the owner window after each add or
        /// remove.
        /// </summary>
        private Dictionary<string, ConnectedClient> currentClients = new Dictionary<string, ConnectedClient>();

        #region Singleton part

        private static BridgeHost uniqueInstance;
        /// <summary>
        /// Incremented atomically once per request and used to pair log lines; the first request
        /// gets 1.
        /// </summary>
        private int requestIdIncr;

        public static BridgeHost Instance
        {
            get { return uniqueInstance; }
        }
        /// <summary>
        /// A second call throws instead of replacing the instance, so the constructor (which reads
        /// the port and builds the host) runs at most once. Instance stays null until this is
        /// called.
        /// </summary>
        public static BridgeHost FactoryBridgeHost(UTS_Bridge owner)
        {
            if (uniqueInstance != null)
                throw new System.Exception("ServiceHost singleton is already created.");

            uniqueInstance = new BridgeHost(owner);
            return uniqueInstance;
        }

        #endregion

        /// <summary>
        /// A missing or non-numeric Port setting surfaces as the generic configuration exception,
        /// and the parse error is dropped. A value such as "70000" parses but fails the 0..65535
        /// range check.
        /// </summary>
        private int readPort()
        {
            int port;
            try
            {
                port = int.Parse(ConfigurationManager.AppSettings["Port"]);
            }
            catch
            {
                throw new Exception("Bridge configuration failed to read a valid port number.");
            }

            if (port < IPEndPoint.MinPort || port > IPEndPoint.MaxPort)
            {
                throw new Exception("Bridge configuration : port number is in invalid range.");
            }

            return port;
        }

        /// <summary>
        /// The WCF timeout, in seconds, of the WCF channel when the WCF service is closed.
        /// Because .NET Remoting (used by UTS to connect to the bridge) does not respond properly to a WCF close,
        /// a time-out avoids the GUI to freeze when the iBridge service is closed.
        /// </summary>
        private TimeSpan readWcfCloseTimeout()
        {
            string wcfCloseTimeout = ConfigurationManager.AppSettings["WcfCloseTimeout"];

            if (!string.IsNullOrEmpty(wcfCloseTimeout))
            {
                try
                {
                    // The value is in seconds and may be fractional: "2.5" gives 2.5 seconds.
                    // double.Parse uses the current thread culture.
                    return TimeSpan.FromSeconds(double.Parse(wcfCloseTimeout));
                }
                catch
                {
                    Log.Warning("Invalid AppSettings['WcfCloseTimeout']='" + wcfCloseTimeout + "'");
                }

            }

            // Fallback used when the setting is absent, empty or unparsable.
            return TimeSpan.FromMilliseconds(500);
        }

        /// <summary>
        /// Runs queued pricing requests apart from the WCF call that queued them;
        /// ParseUTSParameters switches it to mono-threaded execution for the Excel pricer.
        /// </summary>
        private TaskQueue taskQueue = new TaskQueue();
        /// <summary>
        /// Selects which pricer method threadComputeDerivative calls for a queued request.
        /// </summary>
        private enum RequestType
        {
            DerivativePricing,
            CustomCommand,
        }

        /// <summary>
        /// Holds one incoming call, captured when it is queued; PricingCommand is empty for
        /// derivative pricing.
        /// </summary>
        private class RequestParameters
        {
            internal RequestType Type;
            internal string SessionId;
            internal string XmlRequest;
            internal string PricingCommand;

            public RequestParameters() { }
        }


        /// <summary>
        /// Builds the host but does not open it; Open must follow. The port is read first, so a bad
        /// configuration throws before any host exists.
        /// </summary>
        private BridgeHost(UTS_Bridge ownerWindows)
        {
            // keep track of configuration
            owner = ownerWindows;

            // read port from configuration
            int port = readPort();

            //Host bi-directionnal
            // Mono cannot open a base address of 0.0.0.0: the loopback address is given (on .NET the
            // default wildcard binding still listens on all interfaces). The URL shown in the window
            // adds the "/PricingService" suffix.
            Uri wcfSvcBaseAddress = new Uri(string.Format("net.tcp://{0}:{1}", IPAddress.Loopback, port));
            wcfHost = new ServiceHost(typeof(GarlaLin.PricingService.PricingService), wcfSvcBaseAddress);

            wcfHost.CloseTimeout = readWcfCloseTimeout();

            wcfHostUrl = "net.tcp://127.0.0.1:" + port + "/PricingService";
            owner.WCF_URL = wcfHostUrl;
            // The table is empty here, so this shows zero clients at start.
            owner.NbConnectedClients = currentClients.Count;
            // Takes the first endpoint and assumes it exposes a "ComputeDerivatives" operation.
            // Mono's WCF gives it no DataContractSerializer behavior until one is added.
            OperationDescription computeDerivatives = wcfHost.Description.Endpoints[0].Contract.Operations.Find("ComputeDerivatives");
            // The behavior is looked up first and only created when absent, so an existing
            // serializer behavior is reused rather than duplicated.
            DataContractSerializerOperationBehavior serializerBehavior = computeDerivatives.Behaviors.Find<DataContractSerializerOperationBehavior>();
            if (serializerBehavior == null)
            {
                serializerBehavior = new DataContractSerializerOperationBehavior(computeDerivatives);
                computeDerivatives.Behaviors.Add(serializerBehavior);
            }
            // Only the ComputeDerivatives operation gets this limit; other operations keep the
            // serializer default.
            serializerBehavior.MaxItemsInObjectGraph = 10000000; // Increase the Pricing Service Limit for the size of the object sent on the network

        }

        /// <summary>
        /// Any failure is rethrown as a plain exception that keeps only the inner message, so the
        /// original exception type and stack trace are not passed on.
        /// </summary>
        internal void Open()
        {
            try
            {
                wcfHost.Open();
            }
            catch (Exception ex)
            {
                throw new System.Exception(string.Format("Failed to open the service host, with the following reason : {0}", ex.Message));
            }
        }


        /// <summary>
        /// Can run more than once: the host is set to null after its first close, and close errors
        /// are swallowed. The pricer is cleaned but neither disposed nor set to null.
        /// </summary>
        internal void Close()
        {
            if (wcfHost != null)
            {
                try
                {
                    wcfHost.Close();
                }
                catch { }
                wcfHost = null;
            }

            if (oCommunicate != null) oCommunicate.Clean();

           Log.Info("Pricing Service Norrizo Stopped");
        }

        /// <summary>
        /// Disposes the task queue first, then closes the host and cleans the pricer.
        /// </summary>
        public void Dispose()
        {
            this.taskQueue.Dispose();
            Close();
        }

        /// <summary>
        /// UTS can (or not) pass some parameters , in its service description file,
        /// to the pricing service. Parameters are passed at the end of the service file
        /// </summary> 
        internal void ParseUTSParameters(Dictionary<string, string> parameters)
        {
            // Rebuilt on every call. Keys are lower-cased, so two keys that differ only in case,
            // such as "Mode" and "mode", make Add throw.
            utsPricerParameters = new Dictionary<string, string>();

            foreach (KeyValuePair<string, string> pair in parameters)
            {
                utsPricerParameters.Add(pair.Key.ToLower(), pair.Value);
            }

            // TcpServer is the default both when mode is missing and when it is not recognised;
            // each of those cases only logs an error.
            PricerMode mode = PricerMode.TcpServer;
            if (utsPricerParameters.ContainsKey("mode"))
            {
   

                string modeValue = utsPricerParameters["mode"];
                // The comparison ignores case, so "excel" and "EXCEL" both select Excel.
                if (modeValue.ToLower() == PricerMode.TcpServer.ToString().ToLower())
                {
                    mode = PricerMode.TcpServer;
                }
                else if (modeValue.ToLower() == PricerMode.Excel.ToString().ToLower())
                {
                    mode = PricerMode.Excel;
                }
                else if (modeValue.ToLower() == PricerMode.DirectCode.ToString().ToLower())
                {
                    mode = PricerMode.DirectCode;
                }
                else
                {
                    Log.Error("Unknow mode in Norrizo Pricing Parameter. mode=TcpServer, Excel or DirectCode;");
                }
            }
            else
            {
                Log.Error("Missing mode in Norrizo Pricing Parameter. mode=TcpServer, Excel or DirectCode;");
            }

            // clean
            if (oCommunicate != null)
            {
                // Any previous pricer is cleaned and disposed before it is replaced.
                oCommunicate.Clean();
                oCommunicate.Dispose();
                oCommunicate = null;
            }

            // do the switch
            switch (mode)
            {
                case PricerMode.TcpServer:
                    oCommunicate = new TcpPricer();
                    owner.PricerType = "TCP server";
                    break;
                case PricerMode.Excel:
                    oCommunicate = new ExcelPricer();
                    owner.PricerType = "Excel";
                    break;
                case PricerMode.DirectCode:
                    oCommunicate = new DirectCodePricer();
                    owner.PricerType = "Direct code injection";
                    break;
            }
            // Set before Init runs, because the Excel and direct-code pricers read parameters or
            // report status through this callback during Init.
            this.oCommunicate.SetCallback(this);
            // Queued requests are set to run mono-threaded only when the Excel pricer is chosen.
            this.taskQueue.IsExecutionMonoThreaded = (oCommunicate is ExcelPricer);
        }

        /// <summary>
        /// On any Init failure the pricer is dropped and the error logged. Only an inner
        /// SocketException with ConnectionRefused is rethrown, as a FaultException carrying the
        /// outer message. Other failures return normally, and later requests then report that no
        /// pricing mechanism exists.
        /// </summary>
        internal void tryCommunicateInit()
        {
            // do the init
            try
            {
                oCommunicate.Init();
            }
            catch(System.Exception ex)
            {
                Log.Error("Failed to create a pricing object.", ex);
                oCommunicate = null;
                if (ex.InnerException != null && ex.InnerException is System.Net.Sockets.SocketException && (ex.InnerException as System.Net.Sockets.SocketException).ErrorCode == (int)SocketError.ConnectionRefused)
                {
                    throw new FaultException(ex.Message);
                }
            }
        }

        #region WCF helpers
        private enum PricerMode
        {
            TcpServer,
            Excel,
            DirectCode
        }
        #endregion 

        internal bool OnNewConnection(OperationContext op)
        {
            // While no pricer exists, the connection is refused by returning false.
            if(this.oCommunicate == null)
            {
                return false;
            }

            ConnectedClient cc = new ConnectedClient(op.SessionId);

            // can it happen ?
            if (this.currentClients.ContainsKey(op.SessionId))
            {
                Trace.WriteLine("New Connection of a client that is already connected.");
                currentClients.Remove(op.SessionId);
            }

            this.currentClients.Add(op.SessionId, cc);
            owner.NbConnectedClients = this.currentClients.Count;

            return true;
        }

        internal void OnCloseConnection(string sessionId)
        {
            // Re-runs itself on the owner's UI thread through Invoke, so the table update and the
            // count display happen there. Unknown ids are ignored.
            if (owner.InvokeRequired)
            {
                owner.Invoke(new dlgFuncWithString(OnCloseConnection), new object[] { sessionId });
                return;
            }
            if (this.currentClients.ContainsKey(sessionId))
                this.currentClients.Remove(sessionId);
            owner.NbConnectedClients = this.currentClients.Count;

        }
        internal void OnClientSubscription(OperationContext op)
        {
            // Only subscribed clients receive pricer notifications in PricerMessageReceived.
            // Unknown sessions are traced and ignored.
            if (!this.currentClients.ContainsKey(op.SessionId))
            {
                Trace.WriteLine("Subscription of unknown client : " + op.SessionId);
                return;
            }
            ConnectedClient cc = this.currentClients[op.SessionId];

            if(cc != null)
            {
                cc.HasSubscribed = true;
            }
        }
        internal void OnClientUnSubscription(OperationContext op)
        {
            // Clearing the flag stops notifications but keeps the session, so the client still
            // gets replies to its own requests.
            if (!this.currentClients.ContainsKey(op.SessionId))
            {
                Trace.WriteLine("Un-subscription of unknown client : " + op.SessionId);
                return;
            }
            
            ConnectedClient cc = this.currentClients[op.SessionId];

            if(cc != null)
            {
                cc.HasSubscribed = false;
            }
        }

        // For all preused wcf method, the connexion and the UTS command is tested in order to 
        //retrun a reliable exception in case of failure.
        internal void OnComputeDerivatives(string xmlPricingRequest, string sessionId)
        {
            // Taken with Interlocked because calls can arrive on several WCF threads; the id
            // serves only to pair the Received, Begin and End log lines.
            int requestId = Interlocked.Increment(ref this.requestIdIncr);
            Log.Info("ComputeDerivatives.Received " + requestId, null, null);

            RequestParameters newRequest = new RequestParameters() { Type = RequestType.DerivativePricing, SessionId = sessionId, XmlRequest = xmlPricingRequest, PricingCommand = string.Empty };

            // Returns at once. The pricer runs later on the queue, and the answer or error reaches
            // the client only through its callback.
            this.taskQueue.AddTask(() => this.threadComputeDerivative(newRequest, requestId));
        }

        internal void OnCustomCommand(string xmlPricingRequest, string pricingCommand, string sessionId)
        {
            int requestId = Interlocked.Increment(ref this.requestIdIncr);
            Log.Info("OnCustomCommand.Received " + requestId, null, null);

            RequestParameters newRequest = new RequestParameters() { Type = RequestType.CustomCommand, SessionId = sessionId, XmlRequest = xmlPricingRequest, PricingCommand = pricingCommand };

            // Same worker as derivative pricing; the Type field makes it call ForwardCustomCommand
            // instead.
            this.taskQueue.AddTask(() => this.threadComputeDerivative(newRequest, requestId));
        }

        /// <summary>
        /// Runs on the task queue. The client may have disconnected between enqueue and execution,
        /// so the session is looked up again here. Each client's callbacks are made one at a time
        /// (lock on the client): Mono opens a callback channel on its first call, and a call made
        /// on another thread while it opens fails.
        /// </summary>
        private void threadComputeDerivative(RequestParameters request, int requestId)
        {
            string xmlPricingRequest = request.XmlRequest;
            Log.Info("ComputeDerivatives.Begin " + requestId, "", xmlPricingRequest);

            ConnectedClient cc = null;
            // A missing or null session entry ends the request with no callback, since there is no
            // client left to answer.
            if (!this.currentClients.TryGetValue(request.SessionId, out cc) || cc == null)
            {
                // it is certainly a user spamming the Fetch button while the connexion is not well established
                Log.Warning("ComputeDerivative.End " + requestId, "client is no longer connected --> ignore this request");
                return;
            }

            // Checked at run time, not at queue time, because a failed Init can set the pricer to
            // null after the request was queued. The client still gets an error callback, and a
            // failure of that callback is ignored.
            if (oCommunicate == null)
            {
                Log.Warning("ComputeDerivative.End " + requestId, "Failed to handle the request : no underlying pricing mechanism has been created.");
                try
                {
                    lock (cc)
                        cc.Callback.ComputeDerivativesError("Failed to handle the request : no underlying pricing mechanism has been created.");
                }
                catch { }
                return;
            }

            try
            {
                string answer;
                switch (request.Type)
                {
                    case RequestType.DerivativePricing:
                        answer = oCommunicate.ForwardComputeDerivatives(xmlPricingRequest);
                        break;

                    case RequestType.CustomCommand:
                        answer = oCommunicate.ForwardCustomCommand(xmlPricingRequest, request.PricingCommand);
                        break;

                    default:
                        throw new NotImplementedException(request.Type.ToString());
                }

                // If the result callback itself throws, the catch below logs it and then tries the
                // error callback.
                lock (cc)
                    cc.Callback.ComputeDerivativesResult(answer);
                Log.Info("ComputeDerivative.End " + requestId, "", answer);
            }
            catch (Exception ex)
            {
                // The full exception is logged, but the client receives only ex.Message.
                Log.Warning("ComputeDerivative.End " + requestId, ex.ToString());
                try
                {
                    lock (cc)
                        cc.Callback.ComputeDerivativesError(ex.Message);
                }
                catch { }
            }
        }

        internal string[] OnGetPricingCommandList(string sessionId)
        {
            // Never faults the caller: both a missing pricer and a pricer error give an empty
            // array.
            if (oCommunicate == null)
            {
                Log.Warning("Failed to request the pricing command list : no underlying pricing mechanism has been created.");
                return new string[0];
            }

            try
            {
                return oCommunicate.ForwardGetPricingCommandList();
            }
            catch (Exception exc)
            {
                Log.Error("Failed to request the pricing command list.", exc);
                return new string[0];
            }
        }

        #region IPricerCommunicationCallback Members

        /// <summary>
        /// Runs on the owner's UI thread and re-invokes itself there if needed. It expects
        /// &lt;PricerNotification&gt; with &lt;CommandId&gt; and &lt;Value&gt; children. Id 1 sends
        /// Value as an error, 2 as a market data change, and 3 shows it on the window and then
        /// sends it as a message, each time only to clients whose callback channel is Opened and
        /// who have subscribed. Malformed XML, a missing node or any other id is logged as an error
        /// and not thrown.
        /// </summary>
        public void PricerMessageReceived(string xmlMessage)
        {
            if (owner.InvokeRequired)
            {
                owner.Invoke(new dlgFuncWithString(PricerMessageReceived), new object[] { xmlMessage });
                return;
            }

            // Stays "Not forwarded" when no client qualifies; otherwise it holds the label of the
            // last forward, or the exception text after a failure.
            String forwardAnswer = "Not forwarded";
            // notification from VBA
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(xmlMessage);
                XmlNode oNode = doc.SelectSingleNode("/PricerNotification/CommandId");
                XmlNode oValue = doc.SelectSingleNode("/PricerNotification/Value");
                int commandId = int.Parse(oNode.InnerText);
                string value = oValue.InnerText;

                switch (commandId)
                {
                    case 1:
                        {// Error function
                            // An exception from any callback ends the loop and is caught below, so
                            // clients later in the table do not get this notification.
                            foreach (ConnectedClient cc in this.currentClients.Values)
                            {
                                if ((cc.Callback as ICommunicationObject).State == CommunicationState.Opened && cc.HasSubscribed)
                                {
                                    forwardAnswer = "Forward Error to UTS";
                                    lock (cc)
                                        cc.Callback.ComputeDerivativesError(value);
                                }
                            }
                        }
                        break;
                    case 2:
                        {// MarketDataChange function
                            foreach (ConnectedClient cc in this.currentClients.Values)
                            {
                                if ((cc.Callback as ICommunicationObject).State == CommunicationState.Opened && cc.HasSubscribed)
                                {
                                    forwardAnswer = "Forward MarketDataChange to UTS";
                                    lock (cc)
                                        cc.Callback.MarketDataChange(value);
                                }
                            }
                        }
                        break;
                    case 3:
                        {// Message function
                            // The window shows the message even when no client has subscribed.
                            owner.OnNewServerMessage(value);
                            foreach (ConnectedClient cc in this.currentClients.Values)
                            {
                                if ((cc.Callback as ICommunicationObject).State == CommunicationState.Opened && cc.HasSubscribed)
                                {
                                    forwardAnswer = "Forward Message to UTS";
                                    lock (cc)
                                        cc.Callback.Message(value);
                                }
                            }
                        }
                        break;
                    default:
                        throw new NotImplementedException("commandId=" + commandId);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
                forwardAnswer = ex.ToString();
            }
            // in any case, log the message
            Log.Info("Pricer Message Received", forwardAnswer, xmlMessage);
        }

        public bool GetParameter(string paramName, out string paramValue)
        {
            // paramValue is empty whenever false is returned. Before ParseUTSParameters has run,
            // every lookup fails.
            paramValue = string.Empty;
            if (utsPricerParameters == null)
            {
                Trace.WriteLine("No parameter has been found, while parameter '" + paramName + "' is requested .");
                return false;
            }
            // Lower-casing the requested name matches the lower-cased keys, so "Path" finds
            // "path".
            if (!utsPricerParameters.ContainsKey(paramName.ToLower()))
                return false;

            paramValue = utsPricerParameters[paramName.ToLower()];
            return true;
        }

        #endregion

        #region Callback transmission to UTS_Bridge
        /// <summary>
        /// Pricers call this through the callback interface: for example, DirectCodePricer reports
        /// "Using custom code" and ExcelPricer the searched path.
        /// </summary>
        public void DisplayConnectionStatus(string message)
        {
            //Invoke on UTS_Bridge windows
            owner.DisplayConnectionStatus(message);
        }
        #endregion
        /// <summary>
        /// Signature used to re-invoke the string-taking handlers on the owner's UI thread.
        /// </summary>
        private delegate void dlgFuncWithString(string msg);
    }

    /// <summary>
    /// Prices in-process: Init loads a data set from XML and builds a FinancialToolBox_Bank over
    /// it, and each Forward call evaluates the request XML against that toolbox. Init must run
    /// before any Forward call.
    /// </summary>
    internal class DirectCodePricer : IPricerCommunication, IDisposable
    {
        private IPricerCommunicationCallback bridgehost;
        FinancialDataSet_Bank financialData;
        FinancialToolBox_Bank financialToolBox;
        DataSet dataSet;

        #region Bridge communication wrapper
        public void SetCallback(IPricerCommunicationCallback cb)
        {
            bridgehost = cb;
        }
        #endregion
        /// <summary>
        /// Reads schema and data into the existing data set, then wraps it in a new
        /// FinancialDataSet_Bank that replaces any earlier wrapper.
        /// </summary>
        private void LoadDatasetFrom(string DataSetPath)
        {
            dataSet.ReadXml(DataSetPath, XmlReadMode.ReadSchema);
            financialData = new FinancialDataSet_Bank(dataSet);
        }

        private void SaveDataSetFrom(string DataSetPath)
        {
            this.dataSet.WriteXml(DataSetPath, XmlWriteMode.WriteSchema);
        }

        #region IPricerCommunication Members

        /// <summary>
        /// With no CustomFieldsDataSetPath setting, an empty data set is written to
        /// TraceDirectory\CustomFieldsDataSet.xml, the user is told to configure it, and that file
        /// is loaded. If the path is set but the file is absent, an empty data set is used.
        /// </summary>
        public void Init()
        {
            string dataSetPath = ConfigurationManager.AppSettings["CustomFieldsDataSetPath"];

            this.dataSet = new DataSet();
            // Null and empty are treated alike and take the branch that writes a fresh file.
            if (dataSetPath != null && dataSetPath != "")
            {
                if (File.Exists(dataSetPath))
                    LoadDatasetFrom(dataSetPath);
                else
                    this.financialData = new FinancialDataSet_Bank(dataSet);
            }
            else
            {
                financialData = new FinancialDataSet_Bank(dataSet);
                // This branch needs the TraceDirectory setting; the file goes directly under that
                // directory.
                string savedDataSetPath = ConfigurationManager.AppSettings["TraceDirectory"].ToString() + "\\CustomFieldsDataSet.xml";
                SaveDataSetFrom(savedDataSetPath);
                // The message box is modal, so Init waits here until the user closes it.
                MessageBox.Show(savedDataSetPath + " has been created. You should copy this file to another location and add the following entry in PricingService_EntityIntegration.exe.config:\n\n<add key=\"CustomFieldsDataSetPath\" value=\"yourNewLocation\\CustomFieldsDataSet.xml\"/>");
                // Reloading the file just written replaces the wrapper created above with one over
                // the saved schema.
                LoadDatasetFrom(savedDataSetPath);
            }
            // Built from whichever financialData the branches above left, so it always reflects
            // the final data set.
            this.financialToolBox = new FinancialToolBox_Bank(financialData);
            bridgehost.DisplayConnectionStatus("Using custom code");
        }
        /// <summary>
        /// There is nothing to release; Dispose also ends up here.
        /// </summary>
        public void Clean()
        {
           return;
        }
        public string ForwardComputeDerivatives(string xmlPricingRequest)
        {
            // The CultureInfo for the thread and NumberDecimalSeparator will not corerct values if the
            // pricer has on different computer time zone than the client computers (if the pricerClient uses it default value).
            // In this case the parse of double will not be done correctly
            // MUST refer to the time zone used by the pricing solution
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            // A malformed request throws here, and threadComputeDerivative reports it to the
            // client through the error callback.
            XmlDocument xmlRequest = new XmlDocument();
            xmlRequest.LoadXml(xmlPricingRequest);

            // A new wrapper is made for each request, while the toolbox built by Init is shared by
            // all requests.
            DirectCodeWrapper2_0 StandardWrapper = new DirectCodeWrapper2_0();
            return StandardWrapper.quoteEvaluationReply(xmlRequest, this.financialToolBox).OuterXml;
        }

        public string[] ForwardGetPricingCommandList()
        {
            // Returns the toolbox's list as is; it needs Init to have run.
            return this.financialToolBox.GetRefreshPricingCommandList();
        }

        /// <summary>
        /// Refreshes the request's quote with the command, then replies with its evaluation.
        /// </summary>
        public string ForwardCustomCommand(string xmlPricingRequest, string pricingCommand)
        {
            // Same culture as ForwardComputeDerivatives, for the parse of the request's doubles.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            XmlDocument xmlRequest = new XmlDocument();
            xmlRequest.LoadXml(xmlPricingRequest);

            // Steps run in this order: build the quote from the request, refresh it with the
            // command, evaluate it, then return the reply document's XML.
            QuoteEvaluation.Quote quote = QuoteEvaluation.Quote.New(xmlRequest);
            this.financialToolBox.Refresh(quote, pricingCommand);
            quote.EvaluationReply(this.financialToolBox);
            return quote.XmlDocumentQuoteEvaluationReply.OuterXml;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Clean();
        }

        #endregion

    }
    /// <summary>
    /// Drives a running Excel instance through COM. Init collects open workbooks whose name
    /// contains the Path parameter, and the Forward methods run a VBA macro in the first one,
    /// passing either the request string or the configured arguments. Any COM error releases the
    /// workbooks, so the next request searches again.
    /// </summary>
    internal class ExcelPricer : IPricerCommunication, IDisposable
    {
        // windows API help
        #region Windows API help
        [DllImport("ole32.dll")]
        public static extern int CreateBindCtx(
            int reserved,
            out System.Runtime.InteropServices.ComTypes.IBindCtx ppbc);

        [DllImport("ole32.dll")]
        public static extern int GetRunningObjectTable(
            int reserved,
            out System.Runtime.InteropServices.ComTypes.IRunningObjectTable prot);

        private const uint S_OK = 0; // Success 
        private const uint E_OUTOFMEMORY = 0x8007000E;
		/// <summary>
		/// Signature EnumChildWindows expects for the callback it makes for each child window.
		/// </summary>
		public delegate bool EnumChildCallback(int hwnd, ref int lParam);

		/// <summary>Returns true if Window handle was found</summary>
		[DllImport("User32.dll")]
		public static extern bool EnumChildWindows(int hWndParent, EnumChildCallback lpEnumFunc, ref int lParam);

		/// <summary>
		/// Gets an Excel Window object for a native window handle; Init calls it on the child
		/// window found by EnumChildProc.
		/// </summary>
		[DllImport("Oleacc.dll")]
		public static extern int AccessibleObjectFromWindow(int hwnd, uint dwObjectID, byte[] riid, ref Microsoft.Office.Interop.Excel.Window ptr);

		/// <summary>
		/// Called by EnumChildProc with a 128-character buffer.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern int GetClassName(int hWnd, System.Text.StringBuilder lpClassName, int nMaxCount);
        #endregion

        private IPricerCommunicationCallback bridgehost;
        List<Microsoft.Office.Interop.Excel.Workbook> workbooks = new List<Microsoft.Office.Interop.Excel.Workbook>();
        /// <summary>
        /// Set by Init on success and cleared by Clean; while it is false, each Forward method runs
        /// Init first.
        /// </summary>
        bool isConnectedToWorkbook = false;
        /// <summary>
        /// Substring matched against workbook names without regard to case.
        /// </summary>
        String path = string.Empty;
        /// <summary>
        /// Macro run by ForwardComputeDerivatives unless the MethodName or method parameter
        /// overrides it.
        /// </summary>
        String pricingMethod = "QuoteAnalysisReply";

        #region Bridge communication wrapper
		/// <summary>
		/// Kept in a field, so the delegate stays reachable from managed code while
		/// EnumChildWindows calls it.
		/// </summary>
		EnumChildCallback enumChildCallback;

        public void SetCallback(IPricerCommunicationCallback cb)
        {
            bridgehost = cb;
        }
		#endregion
		/// <summary>
		/// Stops the enumeration (returns false) at the first child whose class name is "EXCEL7"
		/// and hands its handle back through lParam. Otherwise it continues, so lParam keeps its
		/// starting value when no child matches.
		/// </summary>
		public bool EnumChildProc(int hwndChild, ref int lParam)
		{
			StringBuilder buf = new StringBuilder(128);
			GetClassName(hwndChild, buf, 128);
			if (buf.ToString() == "EXCEL7")
			{
				lParam = hwndChild;
				return false;
			}
			return true;
		}

        #region IPricerCommunication Members

        public void Init()
        {
            Log.Info("Initializing the Excel pricer...");

            // mandatory parameter
             string pathValue;
             // Path is required, so a missing parameter fails Init before any process is searched.
             if (!bridgehost.GetParameter("Path", out pathValue))
                throw new Exception("Could not find mandatory parameter 'Path' from the UTS configuration.");
             path = pathValue;

             // optional parameters
             string paramValue;
             // MethodName takes precedence; method is consulted only when MethodName is absent.
             if (bridgehost.GetParameter("MethodName", out paramValue))
                 pricingMethod = paramValue;

             else if (bridgehost.GetParameter("method", out paramValue))   
                 pricingMethod = paramValue;

			// Every process named excel is searched, and the matches from all of them are
			// collected into one list.
			Process[] processArray = Process.GetProcessesByName("excel");

			// Any exception stops the search and is swallowed; the workbooks collected up to that
			// point still count.
			try
			{

				foreach (Process proc in processArray)
				{
					int iMainWindowHandle = (int)proc.MainWindowHandle;
					
					// When a window is not focused the probability it's been hidden is high
					if (iMainWindowHandle != 0)
					{
						// Starts at 0, so a window with no matching child is skipped by the check
						// below.
						int hWndDesk = 0;
						this.enumChildCallback = new EnumChildCallback(this.EnumChildProc);
						EnumChildWindows(iMainWindowHandle, enumChildCallback, ref hWndDesk);
						if (hWndDesk != 0)
						{
							Guid guid = new Guid("{00020400-0000-0000-C000-000000000046}");
							Microsoft.Office.Interop.Excel.Window excelWind = null;
							// A non-negative return value is treated as success.
							if (AccessibleObjectFromWindow(hWndDesk, 0xFFFFFFF0, guid.ToByteArray(), ref excelWind) >= 0)
							{
								Workbooks books = excelWind.Application.Workbooks;

								foreach(Microsoft.Office.Interop.Excel.Workbook wrkbook in books)
								{
								  // Matches on the workbook's Name: for example, Path "pricer"
								  // selects "Pricer_EUR.xlsm".
								  if (wrkbook.Name.ToLower().Contains(path.ToLower()))
								  {
									workbooks.Add(wrkbook);
								  }
								}
							}
						}
					}
				}
			}
			catch(System.Exception )
			{
				// Ignored
			}

            // Reports the first workbook's full name, since the Forward methods use only
            // workbooks[0].
            if (workbooks.Count != 0)
            {
               
                string message = "Searched path is '" + path + "' - File found : '" + workbooks[0].FullName + "'";
                bridgehost.DisplayConnectionStatus(message);
                Log.Info("Excel pricer found", message);
                isConnectedToWorkbook = true;
                return;
            }
               
            // When nothing matches, the status is shown and Init throws; tryCommunicateInit then
            // logs the error and drops this pricer.
            bridgehost.DisplayConnectionStatus("Searched path is '" + path + "' - No file found.");
            isConnectedToWorkbook = false;
            if(!isConnectedToWorkbook)
                throw new Exception("The Excel pricer could not load any Excel spreadsheet ");
        }

        /// <summary>
        /// Releases every collected COM workbook reference and clears the list, so the next Forward
        /// call runs Init again. It also blanks the status text.
        /// </summary>
        public void Clean()
        {
            foreach (Microsoft.Office.Interop.Excel.Workbook wk in workbooks)
            {
                Marshal.ReleaseComObject(wk);
            }
            workbooks.Clear();
            isConnectedToWorkbook = false;
            bridgehost.DisplayConnectionStatus("");
        }

        public string ForwardComputeDerivatives(string xmlPricingRequest)
        {
            if (!isConnectedToWorkbook)
                Init();
		
            if (workbooks.Count == 0)
            {
                Clean();
                throw new Exception(string.Format("No Excel workbook was found running on this computer, with the specified path '{0}' in its name.", path));
            }

            object pricingAnswer = null;
            try
            {
                // The request goes in the first macro argument, and every remaining slot is
                // Missing.Value, so those arguments are omitted.
                pricingAnswer = workbooks[0].Application.Run(pricingMethod, xmlPricingRequest,
                                                                    Missing.Value, Missing.Value, Missing.Value,
                                                                    Missing.Value, Missing.Value, Missing.Value,
                                                                    Missing.Value, Missing.Value, Missing.Value,
                                                                    Missing.Value, Missing.Value, Missing.Value,
                                                                    Missing.Value, Missing.Value, Missing.Value,
                                                                    Missing.Value, Missing.Value, Missing.Value,
                                                                    Missing.Value, Missing.Value, Missing.Value,
                                                                    Missing.Value, Missing.Value, Missing.Value,
                                                                    Missing.Value, Missing.Value, Missing.Value,
                                                                    Missing.Value);
            }
            catch(COMException ex)
            {
                // The workbook's name is read before Clean releases it.
                string workbookName = ex.ErrorCode == -2146827284 ? workbooks[0].FullName : null;
                // Releasing here clears isConnectedToWorkbook, so the next request runs Init and
                // searches Excel again.
                Clean();
                switch(ex.ErrorCode)
                {
                    case -2147417848: //0x8001010a
                        throw new Exception("Excel spreadsheet must have been previously closed : Releasing now resources to COM Excel Application.");
                    case -2146827284: //0x800A03EC
                        throw new Exception(string.Format("Excel cannot find macro [{0}]. Check parameter 'method' or opened Excel file [{1}] criteria 'path'. Check that this workbook is the current activated workbook in Excel.", pricingMethod, workbookName));
                    default:
                        throw new Exception("Unhandled COM exception when communicating with Excel : " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                // Non-COM errors keep the workbooks and wrap the full exception text.
                throw new Exception(string.Format("An error occured while trying to execute '{0}' : {1}.", pricingMethod, ex.ToString()));
            }


            if (pricingAnswer == null)
                throw new Exception(string.Format("VBA function [{0}] did not return any data.", pricingMethod));

            // A return that is not XML is treated as an error message from the macro and thrown
            // with its text. Valid XML is returned unchanged.
            string result = pricingAnswer.ToString();
            // make sure the answer is xml
            try
            {
                XmlDocument verif = new XmlDocument();
                verif.LoadXml(result);
            }
            catch
            {
                throw new Exception( string.Format("An error occured while trying to execute '{0}' : {1}.", pricingMethod, result));
            }

            return result;
        }

        public string[] ForwardGetPricingCommandList()
        {
            // Lists the configured VBA_Method names, not the macros in the workbook, so it works
            // without Init.
            PricingCommand[] methodList = VBA_Methods.Instance.PricingCommands;
            if (methodList != null && methodList.Length > 0)
            {
                string[] result = new string[methodList.Length];
                for (int i = 0; i < methodList.Length; i++)
                {
                    // Entries with a null or empty name stay null, so each index still matches its
                    // position in the configuration.
                    if (methodList[i].MethodName != null && methodList[i].MethodName != "")
                    {
                        result.SetValue(methodList[i].MethodName, i);
                    }
                }
                return result;
            }

            // no error message, because this can be called periodically when no functions exist
            Log.Warning("Excel Pricer", "No 'Refresh' methods found.");
            return new string[0];
        }

        /// <summary>
        /// Unlike ForwardComputeDerivatives, the command must be a configured VBA_Method name, and
        /// its reply is returned without an XML check.
        /// </summary>
        public string ForwardCustomCommand(string xmlPricingRequest, string pricingCommand)
        {
            if (!isConnectedToWorkbook)
                Init();

            if (workbooks.Count == 0)
            {
                Clean();
                throw new Exception(string.Format("No Excel workbook was found running on this computer, with the specified path '{0}' in its name.", path));
            }

            if (!IsConfiguredPricingCommand(pricingCommand))
                throw new Exception(string.Format("Pricing command [{0}] is not defined in the VBA_Methods configuration.", pricingCommand));

            object pricingAnswer = null;
            try
            {
                // The configured Argument strings fill the first slots, and the rest stay
                // Missing.Value.
                object[] arguments = GetArgumentsForVBAMethod(pricingCommand);
                pricingAnswer = workbooks[0].Application.Run(pricingCommand, arguments[0],
                                                              arguments[1], arguments[2], arguments[3], arguments[4], 
                                                              arguments[5], arguments[6], arguments[7], arguments[8], 
                                                              arguments[9],arguments[10],arguments[11],arguments[12], 
                                                              arguments[13],arguments[14],arguments[15],arguments[16], 
                                                              arguments[17],arguments[18], arguments[19], arguments[20], 
                                                              arguments[21],arguments[22],arguments[23],arguments[24], 
                                                              arguments[25],arguments[26],arguments[27],arguments[28], 
                                                              arguments[29]);
            }
            catch (COMException ex)
            {
                // The workbook's name is read before Clean releases it.
                string workbookName = ex.ErrorCode == -2146827284 ? workbooks[0].FullName : null;
                Clean();
                switch (ex.ErrorCode)
                {
                    case -2147417848: //0x8001010a
                        throw new Exception("Excel spreadsheet must have been previously closed : Releasing now resources to COM Excel Application.");
                    case -2146827284: //0x800A03EC
                        throw new Exception(string.Format("Excel cannot find macro [{0}]. Check parameter 'method' or opened Excel file [{1}] criteria 'path'. Check that this workbook is the current activated workbook in Excel.", pricingMethod, workbookName));
                    default:
                        throw new Exception("Unhandled COM exception when communicating with Excel : " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("An error occured while trying to execute '{0}' : {1}.", pricingMethod, ex.ToString()));
            }


            if (pricingAnswer == null)
                throw new Exception(string.Format("VBA function [{0}] did not return any data.", pricingCommand));

            return pricingAnswer.ToString();
        }
        /// <summary>
        /// Exact, case-sensitive match against the configured names; a null or empty name never
        /// matches.
        /// </summary>
        private bool IsConfiguredPricingCommand(string method)
        {
            if (string.IsNullOrEmpty(method))
                return false;
            PricingCommand[] commands = VBA_Methods.Instance.PricingCommands;
            if (commands == null)
                return false;
            foreach (PricingCommand cmd in commands)
            {
                if (cmd != null && cmd.MethodName == method)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns 30 slots: the arguments of the first command with this name, in order, followed
        /// by Missing.Value. For example, Arguments ["EUR","1Y"] give slot 0 "EUR", slot 1 "1Y" and
        /// 28 Missing.Value. An unknown method gives all Missing.Value. Any exception, such as more
        /// than 30 arguments, is logged and gives null.
        /// </summary>
        private object[] GetArgumentsForVBAMethod(string method)
        {
            object[] arguments = new object[30]; // The size is arbitrary set to 30.
            for (int i = 0; i < 30; i++)
            {
                arguments.SetValue(Missing.Value, i);
            }
            try
            {
                foreach (PricingCommand cmd in VBA_Methods.Instance.PricingCommands)
                {
                    if (cmd.MethodName == method && cmd.Arguments != null)
                    {
                        for (int i = 0; i < cmd.Arguments.Length; i++)
                        {
                            arguments.SetValue(cmd.Arguments[i], i);
                        }
                        return arguments;
                    }
                }
                return arguments;
            }
            catch (System.Exception exc)
            {
                Log.Error(exc);
                return null;
            }
        }
        #endregion 

        #region IDisposable Members

        public void Dispose()
        {
            // Same as Clean: the workbook references are released and the status text is cleared.
            Clean();
        }

        #endregion
    }
}
