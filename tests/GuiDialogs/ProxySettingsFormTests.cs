/*
 * Drives the proxy settings dialog through its three proxy types against two local endpoints. An
 * HttpListener target answers every request with one byte. A raw TcpListener acts as a proxy: it
 * records each request line with any decoded Basic credentials, and answers 407 unless those
 * credentials contain ":pwd". check() sets the URL, clicks Check, closes the message that appears
 * and returns the last message logged. The outcome of each check is judged by that message's
 * level. WebRequest.DefaultWebProxy is process-wide, so it is saved before the dialog and restored
 * in the finally block along with both listeners.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GarlaLin.Tests.Bridge;
using GarlaLin.Tests.Common;
using GarlaLin.Tests.Gui;
using Norrizo.Tools.Common.LogTools;
using Norrizo.Tools.Gui;
using Xunit;
using static GarlaLin.Tests.Gui.GuiThread;
using WebProxyType = Norrizo.Tools.Common.NetTools.WebProxyType;

namespace GarlaLin.Tests.GuiDialogs
{
    [Collection("Log")]
    public class ProxySettingsFormTests
    {
        /// <summary>
        /// A proxy on 127.0.0.1 that answers every request itself: 407 without credentials. It
        /// closes each connection, and says so in Proxy-Connection too: that is the header Mono's
        /// client reads from a proxy, and without it it sends the next request on the closed one.
        /// </summary>
        static void serveProxy(TcpListener proxy, List<string> requests)
        {
            // Loops until the listener is stopped. AcceptTcpClient then throws a SocketException,
            // which the thread that runs this method catches.
            while (true)
            {
                using (TcpClient client = proxy.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream);
                    string request = reader.ReadLine(), line;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                        if (line.StartsWith("Proxy-Authorization: Basic "))
                            request += " " + Encoding.ASCII.GetString(Convert.FromBase64String(line.Substring(27)));
                    // The list is read from the GUI thread while this thread writes to it, so both
                    // sides lock it.
                    lock (requests)
                        requests.Add(request);
                    byte[] answer = Encoding.ASCII.GetBytes(request.Contains(":pwd")
                        ? "HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\nProxy-Connection: close\r\n\r\nok"
                        : "HTTP/1.1 407 Proxy Authentication Required\r\nProxy-Authenticate: Basic realm=\"test\"\r\nContent-Length: 0\r\nConnection: close\r\nProxy-Connection: close\r\n\r\n");
                    stream.Write(answer, 0, answer.Length);
                }
            }
        }

        /// <summary>
        /// Clicks Check and closes the message it shows; returns what that message logged.
        /// </summary>
        static LogMessage check(ProxySettingsForm form, string url)
        {
            // Each check records only the messages logged during its own click, because the
            // capture is opened here and disposed on return.
            Find<ComboBox>(form, "comboBoxUrl").Text = url;
            using (LogCapture capture = new LogCapture(false))
            {
                // Registered before the click, because the message form appears during
                // PerformClick and must be closed for the click to return.
                WhenShown<SimpleMessageForm>(message => message.Close());
                Find<Button>(form, "buttonCheck").PerformClick();
                return capture.Messages.Last();
            }
        }

        /// <summary>
        /// Re-arms BeginGetContext before answering, so the listener keeps accepting one request
        /// after another. Each answer is a single byte, sent without blocking.
        /// </summary>
        static void serve(HttpListener server)
        {
            server.BeginGetContext(delegate(IAsyncResult result)
            {
                HttpListenerContext context = server.EndGetContext(result);
                serve(server);
                context.Response.Close(new byte[] { 1 }, false);
            }, null);
        }

        [Fact]
        public void AppliesEachProxyTypeAndChecksAUrl()
        {
            GuiThread.Run(() =>
            {
                // The target takes a free port found up front. The proxy instead binds port 0 and
                // is asked for its actual port when the custom settings are filled in.
                string url = "http://127.0.0.1:" + GarlaLinProgram.FreePort() + "/check";
                HttpListener server = new HttpListener();
                server.Prefixes.Add(url + "/");
                server.Start();
                serve(server);
                TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
                proxy.Start();
                List<string> requests = new List<string>();
                // The thread is a background thread so it cannot keep the process alive.
                // proxy.Stop in the finally block ends it through the SocketException it swallows.
                new Thread(() => { try { serveProxy(proxy, requests); } catch (SocketException) { } }) { IsBackground = true }.Start();
                IWebProxy saved = WebRequest.DefaultWebProxy;
                try
                {
                    using (ProxySettingsForm form = new ProxySettingsForm(WebProxyType.NoProxy, "", 3128, "", ""))
                    {
                        form.Show();
                        // With NoProxy selected, the custom address, port and credential fields
                        // are disabled.
                        Assert.False(Find<GroupBox>(form, "groupBoxProxySettings").Enabled);
                        LogMessage message = check(form, url);
                        Assert.Equal(LogLevel.AdminInfo, message.Level);
                        Assert.Equal("'" + url + "' proxy setting check is successful.", message.Message);
                        // A second free port has nothing listening on it, so the check fails, and
                        // the failure is logged as a warning rather than thrown.
                        message = check(form, "http://127.0.0.1:" + GarlaLinProgram.FreePort() + "/");
                        Assert.Equal(LogLevel.Warning, message.Level);
                        Assert.Contains("proxy setting check raise an error", message.Message);

                        Find<RadioButton>(form, "radioButtonInternetExplorerSettings").Checked = true;
                        Assert.Equal(LogLevel.AdminInfo, check(form, url).Level);

                        // Custom settings with an empty address cannot be applied. OK stays
                        // disabled, and Check shows a failure message whose title is captured
                        // before the form is closed.
                        Find<RadioButton>(form, "radioButtonCustomSettings").Checked = true;
                        Assert.False(Find<Button>(form, "buttonOK").Enabled);
                        string title = null;
                        WhenShown<SimpleMessageForm>(box => { title = Find<Label>(box, "labelTitle").Text; box.Close(); });
                        Find<Button>(form, "buttonCheck").PerformClick();
                        Assert.Equal("'CustomSettings' proxy setting applying failed", title);
                        Find<TextBox>(form, "textBoxAddress").Text = "127.0.0.1";
                        Find<NumericUpDown>(form, "numericUpDownPort").Value = ((IPEndPoint)proxy.LocalEndpoint).Port;
                        Find<TextBox>(form, "textBoxDomain").Text = "dom";
                        Find<TextBox>(form, "textBoxLogin").Text = "user";
                        // A loopback address bypasses any proxy: "localhost." goes to the proxy, which answers.
                        string proxiedUrl = "http://localhost.:1/check";
                        // Without a password the proxy answers 407, so the check is logged as a
                        // warning.
                        Assert.Equal(LogLevel.Warning, check(form, proxiedUrl).Level);
                        Find<TextBox>(form, "textBoxPassword").Text = "pwd";
                        Assert.Equal(LogLevel.AdminInfo, check(form, proxiedUrl).Level);
                        lock (requests)
                            Assert.Equal("GET " + proxiedUrl + " HTTP/1.1 dom\\user:pwd", requests.Last());

                        // With a complete custom setting OK is enabled, and clicking it sets
                        // DialogResult.OK and reports CustomSettings as the selected type.
                        Find<Button>(form, "buttonOK").PerformClick();
                        Assert.Equal(DialogResult.OK, form.DialogResult);
                        Assert.Equal(WebProxyType.CustomSettings, form.SelectedWebProxyType);
                    }
                }
                finally
                {
                    WebRequest.DefaultWebProxy = saved;
                    server.Close();
                    proxy.Stop();
                }
            });
        }
    }
}
