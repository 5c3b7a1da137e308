using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using GarlaLin.Communication;
using Norrizo.PricingService;

namespace GarlaLin.Tests.Bridge
{
    /// <summary>
    /// A copy of GarlaLin's build output in a temporary folder, its configuration given two free
    /// ports and full paths. It runs as a process (mono GarlaLin.exe), or as
    /// Program.Main in an application domain of its own with that configuration, where a
    /// WindowProbe reads and drives the window.
    /// </summary>
    sealed class GarlaLinProgram : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "GarlaLin" + Guid.NewGuid().ToString("N"));
        public readonly int Port = FreePort(), RemotingPort = FreePort();
        public WindowProbe Window;
        Process process;
        static readonly object channelLock = new object();

        /// <summary>
        /// dataSetPath: the CustomFieldsDataSetPath setting, by default the full path of the data
        /// set shipped beside the program.
        /// </summary>
        public GarlaLinProgram(string dataSetPath = null)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            string root = dir;
            while (!File.Exists(Path.Combine(root, "GarlaLin.sln")))
                root = Path.GetDirectoryName(root);
            // tests/bin/<Configuration>/net48 -> the program's bin/<Configuration>/net48
            string output = Path.Combine(root, "GarlaLin", "bin", Path.GetFileName(Path.GetDirectoryName(dir)), "net48");
            Directory.CreateDirectory(Folder);
            foreach (string file in Directory.GetFiles(output))
                File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
            string config = Path.Combine(Folder, "GarlaLin.exe.config");
            XDocument doc = XDocument.Load(config);
            foreach (XElement add in doc.Root.Element("appSettings").Elements("add"))
            {
                string key = (string)add.Attribute("key");
                if (key == "Port") add.SetAttributeValue("value", Port);
                if (key == "RemotingPort") add.SetAttributeValue("value", RemotingPort);
                if (key == "TraceDirectory") add.SetAttributeValue("value", Path.Combine(Folder, "Trace"));
                if (key == "CustomFieldsDataSetPath") add.SetAttributeValue("value", dataSetPath ?? Path.Combine(Folder, "CustomFieldsDataSet.xml"));
            }
            doc.Save(config);
        }

        internal static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Program.Main in a domain whose base is the folder and whose configuration is the
        /// program's; returns once the window has loaded.
        /// </summary>
        public WindowProbe StartWindow()
        {
            AppDomainSetup setup = new AppDomainSetup { ApplicationBase = Folder, ConfigurationFile = Path.Combine(Folder, "GarlaLin.exe.config") };
            AppDomain domain = AppDomain.CreateDomain("GarlaLin" + Port, null, setup);
            Window = (WindowProbe)domain.CreateInstanceFromAndUnwrap(typeof(WindowProbe).Assembly.Location, typeof(WindowProbe).FullName);
            Window.Run();
            return Window;
        }

        public Process StartProcess()
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "GarlaLin.exe") { WorkingDirectory = Folder, UseShellExecute = false };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            process = Process.Start(start);
            Wait.Until(() =>
            {
                try { using (new TcpClient("127.0.0.1", Port)) return true; }
                catch (SocketException) { return false; }
            }, 60);
            return process;
        }

        public WcfClient Wcf()
        {
            return new WcfClient(Port);
        }

        public IPricingService Remoting()
        {
            lock (channelLock)
            {
                if (ChannelServices.GetChannel("tcp") == null)
                    ChannelServices.RegisterChannel(new TcpClientChannel(), false);
            }
            return (IPricingService)Activator.GetObject(typeof(IPricingService), "tcp://localhost:" + RemotingPort + "/PricingService");
        }

        public string LogFile()
        {
            string path = Directory.GetFiles(Path.Combine(Folder, "Trace")).Single();
            using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd();
        }

        public void Dispose()
        {
            if (process != null && !process.HasExited)
                process.Kill();
            if (Window != null)
                Window.Close();
            try { Directory.Delete(Folder, true); }
            catch (IOException) { }
        }
    }

    static class Wait
    {
        public static void Until(Func<bool> condition, int seconds = 20)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException();
                Thread.Sleep(100);
            }
        }
    }

    /// <summary>
    /// Lives in the program's domain: starts Program.Main on an STA thread as the runtime does,
    /// then reads and drives the UTS Bridge window on its own thread.
    /// </summary>
    public class WindowProbe : MarshalByRefObject
    {
        Form form;
        Thread main;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Run()
        {
            main = new Thread(() => Assembly.Load("GarlaLin").EntryPoint.Invoke(null, null));
            main.SetApartmentState(ApartmentState.STA);
            main.IsBackground = true;
            main.Start();
            Wait.Until(() => Application.OpenForms.Count > 0);
            form = Application.OpenForms[0];
            Wait.Until(() => Text("lblVersion").StartsWith("v. "));
        }

        T OnWindow<T>(Func<T> action)
        {
            return (T)form.Invoke(action);
        }

        Control Find(string name)
        {
            return form.Controls.Find(name, true).Single();
        }

        public string Text(string control)
        {
            return OnWindow(() => Find(control).Text);
        }

        public bool Enabled(string control)
        {
            return OnWindow(() => Find(control).Enabled);
        }

        public void Click(string button)
        {
            OnWindow(() => { ((Button)Find(button)).PerformClick(); return 0; });
        }

        /// <summary>
        /// The texts of the log view's nodes.
        /// </summary>
        public string[] Log()
        {
            return OnWindow(() => ((TreeView)Find("logTreeView1")).Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
        }

        /// <summary>
        /// What the pricer hands to the bridge when its server pushes a notification.
        /// </summary>
        public void PricerMessage(int commandId, string value)
        {
            BridgeHost.Instance.PricerMessageReceived("<PricerNotification><CommandId>" + commandId + "</CommandId><Value>" + value + "</Value></PricerNotification>");
        }

        /// <summary>
        /// Waits for a message box over the window and closes it.
        /// </summary>
        public void CloseMessageBox()
        {
            Form box = null;
            Wait.Until(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form)) != null);
            Wait.Until(() => box.IsHandleCreated);
            box.Invoke(new MethodInvoker(box.Close));
        }

        /// <summary>
        /// Minimizes the window and restores it as a window manager does (Xvfb runs none), then
        /// clicks the tray icon; returns the tray icon's and the taskbar's
        /// visibility, the window state, and whether the pricer's message clears the buttons.
        /// </summary>
        public string MinimizeThenClickTray()
        {
            NotifyIcon tray = (NotifyIcon)form.GetType().GetField("notifyIcon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            GuiDialogs.WindowManager.SetMinimized(OnWindow(() => form.Handle), true);
            Wait.Until(() => OnWindow(() => !form.ShowInTaskbar));
            GuiDialogs.WindowManager.SetMinimized(OnWindow(() => form.Handle), false);
            return OnWindow(() =>
            {
                form.GetType().GetMethod("notifyIcon_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { tray, EventArgs.Empty });
                return tray.Visible + " " + form.ShowInTaskbar + " " + form.WindowState + " " + (Find("tbxPricerMessage").Bottom < Find("btnFormerMessage").Top);
            });
        }

        public void Close()
        {
            if (main.IsAlive)
                OnWindow(() => { form.Close(); return 0; });
            main.Join(20000);
        }
    }

    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IPricingServiceDuplexCallback))]
    public interface IPricingServiceDuplex
    {
        [OperationContract(IsOneWay = true)]
        void ComputeDerivatives(string xmlPricingRequest);

        [OperationContract]
        string[] GetPricingCommandList();

        [OperationContract]
        bool Ping();

        [OperationContract]
        bool Subscribe();

        [OperationContract(IsOneWay = true)]
        void UnSubscribe();

        [OperationContract(IsOneWay = true)]
        void Kill();

        [OperationContract(IsOneWay = true)]
        void CustomCommand(string xmlPricingRequest, string pricingCommand);

        [OperationContract(IsOneWay = true)]
        void SetConfigurationParameters(Dictionary<string, string> parameters);

        [OperationContract]
        bool Connect();

        [OperationContract(IsOneWay = true)]
        void Disconnect();
    }

    public interface IPricingServiceDuplexCallback
    {
        [OperationContract(IsOneWay = true)]
        void ComputeDerivativesResult(string xmlPricingResult);

        [OperationContract(IsOneWay = true)]
        void ComputeDerivativesError(string xmlPricingError);

        [OperationContract(IsOneWay = true)]
        void MarketDataChange(string xmlMarketDataChange);

        [OperationContract(IsOneWay = true)]
        void Message(string xmlMessage);

        [OperationContract(IsOneWay = true)]
        void Acknowledge(string xmlData);
    }

    /// <summary>
    /// A duplex client of the WCF service, as the trading platform is: what comes back through
    /// the callbacks is queued, each queue's entries prefixed by the callback's name.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Single, UseSynchronizationContext = false)]
    public sealed class WcfClient : IPricingServiceDuplexCallback, IDisposable
    {
        DuplexChannelFactory<IPricingServiceDuplex> factory;
        IPricingServiceDuplex service;
        readonly BlockingCollection<string> callbacks = new BlockingCollection<string>();
        readonly int port;

        public WcfClient(int port)
        {
            this.port = port;
        }

        /// <summary>
        /// The channel, opened on first use. Mono's net.tcp listener can leave a connection it has
        /// accepted without an answer to its preamble: an open has a bound, past which it is tried
        /// again on a new connection.
        /// </summary>
        public IPricingServiceDuplex Service
        {
            get
            {
                for (int attempt = 1; service == null; attempt++)
                {
                    factory = new DuplexChannelFactory<IPricingServiceDuplex>(new InstanceContext(this), new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:" + port + "/PricingService");
                    IClientChannel channel = (IClientChannel)factory.CreateChannel();
                    if (Task.Run(() => channel.Open()).Wait(5000))
                        service = (IPricingServiceDuplex)channel;
                    else if (attempt == 3)
                        throw new TimeoutException();
                    else
                        factory.Abort();
                }
                return service;
            }
        }

        public void Configure(params string[] parameters)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            for (int i = 0; i < parameters.Length; i += 2)
                values[parameters[i]] = parameters[i + 1];
            Service.SetConfigurationParameters(values);
        }

        /// <summary>
        /// The next callback, as "Name: value", or null when none comes within the time.
        /// </summary>
        public string Next(int seconds = 30)
        {
            string callback;
            return callbacks.TryTake(out callback, seconds * 1000) ? callback : null;
        }

        public void ComputeDerivativesResult(string xmlPricingResult) { callbacks.Add("Result: " + xmlPricingResult); }
        public void ComputeDerivativesError(string xmlPricingError) { callbacks.Add("Error: " + xmlPricingError); }
        public void MarketDataChange(string xmlMarketDataChange) { callbacks.Add("MarketDataChange: " + xmlMarketDataChange); }
        public void Message(string xmlMessage) { callbacks.Add("Message: " + xmlMessage); }
        public void Acknowledge(string xmlData) { callbacks.Add("Acknowledge: " + xmlData); }

        public void Dispose()
        {
            if (factory != null)
                factory.Abort();
        }
    }
}
