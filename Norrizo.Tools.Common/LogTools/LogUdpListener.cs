/*
 * Receives log records as UDP datagrams on a background thread and turns each one into a
 * LogMessage that is written to Log.Singleton. The constructor prepares the thread, Start sets the
 * running flag and launches it, and Stop or Dispose clears the flag so the receive loop ends.
 * Convert parses a datagram's text and is also usable on its own.
 */
using System;
using System.Text;

namespace Norrizo.Tools.Common.LogTools
{
	public class LogUdpListener : IDisposable
	{
		private int port;
		private System.Threading.Thread threadListener;
		public event EventHandler ListenerFailure;
		/// <summary>
		/// Shared between the caller and the listener thread; the loop checks it each time Receive
		/// returns or times out.
		/// </summary>
		private bool running = false;
		
		public LogUdpListener(int port)
		{
			this.port = port;
			threadListener=new System.Threading.Thread(new System.Threading.ThreadStart(listenUdpLogs));
			threadListener.Name="LogUdpListenerThread";
		}
		
		/// <summary>
		/// The thread is built once in the constructor, so Start can run only once per instance; a
		/// second call makes Thread.Start throw.
		/// </summary>
		public void Start()
		{
			running=true;
			threadListener.Start();
		}
		
		/// <summary>
		/// Only clears the flag and does not wait: the loop notices within about one receive
		/// timeout of one second.
		/// </summary>
		public void Stop()
		{
			running=false;
		}

		public static LogMessage Convert(string formattedLog)
		{
			
			
			// Expects ten fields, each wrapped by [SEP_UDP]; Date, Level, Content and ThreadId
			// must be non-empty, while the others may be empty. Singleline lets fields span line
			// breaks.
			System.Text.RegularExpressions.Regex regex=new System.Text.RegularExpressions.Regex(@"^\[SEP_UDP\](?<Date>.+)\[SEP_UDP\](?<Level>.+)\[SEP_UDP\](?<Content>.+)\[SEP_UDP\](?<Icon>.*)\[SEP_UDP\](?<ThreadId>.+)\[SEP_UDP\](?<ThreadName>.*)\[SEP_UDP\](?<Details>.*)\[SEP_UDP\](?<Stack>.*)\[SEP_UDP\](?<Title>.*)\[SEP_UDP\](?<Message>.*)\[SEP_UDP\]$", System.Text.RegularExpressions.RegexOptions.Singleline);
			
			System.Text.RegularExpressions.Match match=regex.Match(formattedLog);
			if (match.Success)
			{
				string dateString=match.Groups["Date"].Value;
				string levelString=match.Groups["Level"].Value;
				string contentString=match.Groups["Content"].Value;
				string iconString=match.Groups["Icon"].Value;
				string threadIdString=match.Groups["ThreadId"].Value;
				string threadNameString=match.Groups["ThreadName"].Value;
				string details=match.Groups["Details"].Value;
				
				string stack=match.Groups["Stack"].Value;
				string title=match.Groups["Title"].Value;
				string message=match.Groups["Message"].Value;
				
				
				LogMessage logMessage=new LogMessage();
				logMessage.Level=Log4NetAdapter.Convert(Log4NetAdapter.Convert(levelString));
				// The Parse calls below throw on bad text; in the listener those exceptions reach
				// the general catch and are traced.
				logMessage.Date=DateTime.Parse(dateString, System.Globalization.CultureInfo.InvariantCulture);
				logMessage.Message=removeLeadingTabs(message);
			
				
				logMessage.Content=(LogActionType)Enum.Parse(typeof(LogActionType), contentString);
				logMessage.Icon=(String.IsNullOrEmpty(iconString))?LogIcon.Default:(LogIcon)Enum.Parse(typeof(LogIcon), iconString);
				// The literal text "(null)" is mapped back to a real null for Title and Details.
				logMessage.Title=(title=="(null)")?null:title;
				logMessage.ThreadId=int.Parse(threadIdString);
				logMessage.ThreadName=threadNameString;
				logMessage.Details=(details=="(null)")?null:details;
				logMessage.StackString=stack;
				return logMessage;
			}
			else
			{
				// Text that does not match becomes a Warning whose Message is the raw input, so
				// nothing received is dropped.
				LogMessage logMessage=new LogMessage();
				logMessage.Level=LogLevel.Warning;
				logMessage.Date=DateTime.Now;
				logMessage.Message=formattedLog;
				
				logMessage.Content=LogActionType.Message;
				logMessage.Icon=LogIcon.Default;
				logMessage.Title="Log conversion from UDP stream failed";
				logMessage.ThreadId=0;
				logMessage.ThreadName="";
				logMessage.Details="";
				return logMessage;
			}
		}
		
		/// <summary>
		/// Drops every tab anywhere in the input, not only at the start: "\tA\tB" becomes "AB".
		/// </summary>
		static string removeLeadingTabs(string input)
		{
			if (input==null)return null;
			string result="";
			for(int i=0;i<input.Length; i++)
			{
				if(input[i]!='\t')
				{
					result+=input[i];
				}
			}
			return result;
		}
		
		
		
		private void listenUdpLogs()
		{
			// Any address and port 0 accept datagrams from any sender; Receive overwrites it with
			// the sender's endpoint.
			System.Net.IPEndPoint ep=new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
			
			try
			{
				//Crée un socket d'écoute
				using(System.Net.Sockets.UdpClient udpClient=new System.Net.Sockets.UdpClient(port))
				{
					// Makes Receive return every second so a cleared running flag is seen.
					udpClient.Client.ReceiveTimeout=1000;
				
					//Démarre l'écoute des logs
					while(running)
					{
						try
						{
							//****** Réception du message sur la socket
							byte[] received=udpClient.Receive(ref ep);
							string message=Encoding.ASCII.GetString(received);
						
							Log.Singleton.Write(Convert(message));
						}
						catch(System.Net.Sockets.SocketException ex)
						{
							if(ex.ErrorCode==(int)System.Net.Sockets.SocketError.TimedOut)
							{
								//http://msdn.microsoft.com/library/default.asp?url=/library/en-us/winsock/winsock/windows_sockets_error_codes_2.asp
								//S'îl n'y a plus de réponse au bout du timeout, le socket jette une exception 10060 que l'on peut ignorer
							}
							else
							{
								System.Diagnostics.Trace.WriteLine(ex);
							}
						}
						catch(System.Threading.ThreadAbortException)
						{
							running=false;
						}
						catch(Exception ex)
						{
							System.Diagnostics.Trace.WriteLine(ex);
						}
					}
				}
			}
			catch(Exception ex)
			{
				// Reached mainly when the socket cannot be opened on the port; ListenerFailure is
				// raised on the listener thread.
				Log.RalviviaError("Failed to start Udp log listener", ex);
				ListenerFailure?.Invoke(this, new System.EventArgs());
			}
		}
		

		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		protected virtual void Dispose(bool disposing)
		{
			if (disposing) 
			{
	            if (threadListener.IsAlive)
	            {
	                Stop();
	            }
			}
		}
	}
}
