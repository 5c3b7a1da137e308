using System;
using System.Net;

namespace Norrizo.Tools.Common
{
    /// <summary>
    /// Web helpers: the process's default web proxy and a plain HTTP GET through it.
    /// </summary>
    public static class NetTools
    {
        public enum WebProxyType
        {
            NoProxy,
            InternetExplorerSettings,
            CustomSettings
        }

        /// <summary>
        /// Fetches the url through the current default web proxy and returns the response body.
        /// A failed request throws (WebException, UriFormatException...).
        /// </summary>
        public static string HttpGet(string url)
        {
            using (WebClient client = new WebClient())
            {
                client.Proxy = WebRequest.DefaultWebProxy;
                return client.DownloadString(url);
            }
        }

        /// <summary>
        /// Sets the process's default web proxy: none, the system's settings, or address:port with
        /// the login's credentials when a login is given.
        /// </summary>
        public static void SetWebProxy(WebProxyType webProxyType, string address, int port, string domain, string login, string password)
        {
            switch (webProxyType)
            {
                case WebProxyType.NoProxy:
                    WebRequest.DefaultWebProxy = new WebProxy();
                    break;

                case WebProxyType.InternetExplorerSettings:
                    IWebProxy systemProxy = WebRequest.GetSystemWebProxy();
                    systemProxy.Credentials = CredentialCache.DefaultCredentials;
                    WebRequest.DefaultWebProxy = systemProxy;
                    break;

                default:
                    WebProxy proxy = new WebProxy(address, port);
                    if (!String.IsNullOrEmpty(login))
                        proxy.Credentials = new NetworkCredential(login, password, domain);
                    WebRequest.DefaultWebProxy = proxy;
                    break;
            }
        }
    }
}
