using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Norrizo.Tools.Common;
using GarlaLin.Communication;
using DevExpress.XtraEditors;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace GarlaLin
{
    /// <summary>
    /// WindowsApplication-based main file, that the service uses to show trace to the user, let him know if there is any connection problem, and to open/close the service (e.g Windows Services: 'start', 'stop').
    /// </summary>
    public partial class UTS_Bridge : DevExpress.XtraEditors.XtraForm
    {
        #region Fields
        private BridgeHost host; // WCF
        private TcpChannel remotingChannel; // Remoting
        private RemotingServer remotingServer; // Remoting
        private ObjRef remotingMarshaledObject; // Remoting
        /// <summary>
        /// Null until the first pushed message arrives; after that it stays within 0 to
        /// pushMessages.Count - 1.
        /// </summary>
        private int? currentMessageIndex; // For the display of the messages.
        #endregion
        #region Properties

        /// <summary >
        /// Set the text of the WCF service URL vizualised in QFGUI.
        /// </summary>
        internal string WCF_URL
        {
            set { textBoxWCFURL.Text = value; }
        }

        /// <summary>
        /// Get/Set the text of the remoting service URL vizualised in QFGUI.
        /// </summary>
        internal string Remoting_URL
        {
            get
            {
                return textBoxRemotingURL.Text;
            }
            set
            {
                textBoxRemotingURL.Text = value;
            }
        }

        /// <summary>
        /// Displays the number of connected clients in the UTS Bridge User Interface.
        /// </summary>
        internal int NbConnectedClients
        {
            set
            {
                if (InvokeRequired)
                {
                    // BeginInvoke queues the update on the UI thread and returns at once, so the
                    // text may change after the setter has returned.
                    this.BeginInvoke(new MethodInvoker(() => textBoxNbClients.Text = value.ToString()));
                    return;
                }

                textBoxNbClients.Text = value.ToString();
            }
        }

        /// <summary>
        /// Displays the currently used type of pricer , (configured by the WCF/Remoting port configuration).
        /// </summary>
        internal string PricerType
        {
            set 
            {
                // An empty string shows "none". This check comes before the thread check, so the
                // "none" text is written on whichever thread calls the setter.
                if (value == string.Empty)
                {
                    textBoxPricerType.Text = "none";
                    return;
                }

                if (InvokeRequired)
                {
                    this.BeginInvoke(new MethodInvoker(() => textBoxPricerType.Text = value));
                    return;
                }

                textBoxPricerType.Text = value;
            }
        }

        /// <summary>
        /// Displays the configuration used by the currently used type of pricer , (configured by the WCF/Remoting port configuration).
        /// </summary>
        internal string PricerConfiguration
        {
            set
            {
                if (InvokeRequired)
                {
                    this.BeginInvoke(new MethodInvoker(() => tbPricerConfig.Text = value));
                    return;
                }

                tbPricerConfig.Text = value;
            }
        }
        #endregion


        public UTS_Bridge()
        {
            this.components = new System.ComponentModel.Container();
            InitializeComponent();
            // Must come after InitializeComponent, which loads the form icon from the resources.
            this.notifyIcon.Icon = this.Icon;

            // Only the UI thread gets en-US, which fixes the format of the time shown for pushed
            // messages; other threads keep their own culture.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            this.Load += UTS_Bridge_Load;
            this.FormClosing += UTS_Bridge_FormClosing;
        }

        void UTS_Bridge_Load(object sender, EventArgs e)
        {
            // Mono raises Load again each time it recreates the window, as ShowInTaskbar does.
            this.Load -= UTS_Bridge_Load;
            try
            {
                // The host is opened before Remoting starts, because RemotingServer wraps this
                // same host. If opening throws, Remoting is never started and the error is only
                // logged.
                host = BridgeHost.FactoryBridgeHost(this);
                host.Open();
                // Open Remoting channel and service
                var remotingPortString = ConfigurationManager.AppSettings["RemotingPort"];
                // An absent or empty setting falls back to port 7788. A non-numeric value throws
                // here, so Remoting stays closed.
                var remotingPort = string.IsNullOrEmpty(remotingPortString) ? 7788 : int.Parse(remotingPortString, CultureInfo.InvariantCulture);
                remotingChannel = new TcpChannel(remotingPort);
                ChannelServices.RegisterChannel(remotingChannel, false);
                remotingServer = new RemotingServer(host);
                // The object is published under "PricingService"; the URL built below must use the
                // same name.
                remotingMarshaledObject = RemotingServices.Marshal(remotingServer, "PricingService");
                this.Remoting_URL = "tcp://localhost:"+remotingPort+"/PricingService";
                Log.Info("Pricing Service Norrizo Started", "WCF listen on: " + host.wcfHostUrl + "\nRemoting listen on: " + this.Remoting_URL + "\nVersion: " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + "\nFile log: " + Log.LogFileName + "\nReady for connection from UTS.");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            // Runs even after a startup failure, so the pricer box always shows "none" until a
            // pricer is set.
            this.PricerType = string.Empty;
            this.lblVersion.Text = string.Format("v. {0}", Assembly.GetExecutingAssembly().GetName().Version.ToString());
        }

        void UTS_Bridge_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Either field may still be null if Load failed partway.
            if (host != null)
            {
                host.Dispose();
            }
            if (remotingMarshaledObject != null)
            {
                RemotingServices.Disconnect(this.remotingServer);
            }
        }

        /// <summary>
        /// (Multi-thread pump): This method is called from the thread pump that instantiate the pricer. It's therefore necessary to use a dedicated method in order to display info to the user.
        /// </summary>
        /// <param name="msg">Message to display on the pricer configuration label (tbPricerConfig).</param>
        public void DisplayConnectionStatus(string msg)
        {
            if (InvokeRequired)
            {
                // Calls itself again on the UI thread, where InvokeRequired is false.
                this.BeginInvoke(new Action(() => DisplayConnectionStatus(msg)));
                return;
            }

            PricerConfiguration = msg;
        }
        /// <summary>
        /// Method call by the pricer (on the WCF port) to notify the fact that he got a new message.
        /// </summary>
        /// <param name="message"></param>
        internal void OnNewServerMessage(string message)
        {
            // Add the message to the list.
            this.pushMessages.Add(message);
            // Controls are set directly, so this must run on the UI thread. The count is at least
            // 1 here: 1 gives "1 message received.", 3 gives "3 messages received."
            const string singular = "{0} message received.";
            const string plural = "{0} messages received.";
            if(this.pushMessages.Count < 2)
            {
                this.lblNumberOfMessages.Text = string.Format(singular, this.pushMessages.Count);
            }
            else
            {
                this.lblNumberOfMessages.Text = string.Format(plural, this.pushMessages.Count);
            }

            // Every new message jumps the view to the newest one, even while an older one is being
            // browsed.
            this.currentMessageIndex = this.pushMessages.Count - 1;
            this.lblLatestMessage.Text = string.Format("LatestMessage from the pricer ({0})", System.DateTime.Now.ToLongTimeString());
            DisplayMessage();
        }

        private List<string> pushMessages = new List<string>();

        /// <summary>
        /// Control the display of the currently selected message.
        /// </summary>
        private void DisplayMessage()
        {
            if (this.currentMessageIndex != null)
            {
                this.tbxPricerMessage.Text = this.pushMessages[(int)this.currentMessageIndex];
            }

            if (this.currentMessageIndex != 0)
            {
                this.btnFormerMessage.Enabled = true;
            }
            else
            {
                this.btnFormerMessage.Enabled = false;
            }

            // With a null index the lifted comparison is false, so Next stays disabled.
            if (this.currentMessageIndex < this.pushMessages.Count - 1)
            {
                this.btnNextMessage.Enabled = true;
            }
            else
            {
                this.btnNextMessage.Enabled = false;
            }
        }

        private void btnFormerMessage_Click(object sender, EventArgs e)
        {
            if (this.currentMessageIndex != null)
            {
                // Decrementing only while above 0 keeps the index from going below 0.
                if (this.currentMessageIndex > 0)
                {
                    this.currentMessageIndex--;
                    this.DisplayMessage();
                }
            }
        }

        private void btnNextMessage_Click(object sender, EventArgs e)
        {
            if (this.currentMessageIndex != null)
            {
                // Incrementing only while below Count - 1 keeps the index inside the list.
                if (this.currentMessageIndex < this.pushMessages.Count - 1)
                {
                    this.currentMessageIndex++;
                    this.DisplayMessage();
                }
            }
        }

        private void UTS_Bridge_Resize(object sender, EventArgs e)
        {
            // Only a minimize hides the form to the tray; other resizes leave it alone.
            if (WindowState == FormWindowState.Minimized)
            {
                notifyIcon.Visible = true;
                // When Mono recreates the window, a multiline TextBox takes back the height last
                // set on it, not the one its anchors gave it.
                tbxPricerMessage.Height = tbxPricerMessage.Height;
                ShowInTaskbar = false;
            }
        }

        private void notifyIcon_Click(object sender, EventArgs e)
        {
            // Undoes the minimize-to-tray: the tray icon is hidden, the taskbar entry is restored,
            // and the form is brought to the front.
            Show();
            WindowState = FormWindowState.Normal;
            notifyIcon.Visible = false;
            ShowInTaskbar = true;
            Activate();
        }

    }
}
