/*
 * Turns each static logging call into a LogMessage and passes it to one shared Log instance, which
 * filters it by level, sends it to Log4NetAdapter and then tells NewMessage subscribers. The
 * overloads differ only in the level, the icon and which of title, message, details and exception
 * they fill. When a message has no text but has an exception, the text comes from that exception.
 * Init and Dispose pass straight through to Log4NetAdapter.
 */
using System;
using System.Threading;

using Norrizo.Tools.Common.LogTools;

namespace Norrizo.Tools.Common {
	/// <summary>
	/// The program's log. Each static call builds a LogMessage and hands it to the Singleton, whose
	/// Write sends it to log4net (Log4NetAdapter) and raises NewMessage. The debug levels are dropped
	/// unless FullTraceMode is on.
	/// </summary>
	public class Log {
		/// <summary>
		/// Every static call writes through this instance, so handlers attached to
		/// Singleton.NewMessage receive all messages sent by the static methods.
		/// </summary>
		private static readonly Log singleton = new Log();
		/// <summary>
		/// Off by default, so CodeDebug and DsetaDebug messages are dropped until FullTraceMode is
		/// set to true.
		/// </summary>
		private static bool fullTraceMode = false;

		public static Log Singleton { get { return singleton; } }

		public event WriterHandler NewMessage;

		public static bool FullTraceMode {
			get { return fullTraceMode; }
			set { fullTraceMode = value; }
		}

		/// <summary>
		/// The file of the first file appender, null when log4net writes no file.
		/// </summary>
		public static string LogFileName {
			// Only the first entry in FileAppenders is reported, even when there are several.
			get { return Log4NetAdapter.FileAppenders.Count > 0 ? Log4NetAdapter.FileAppenders[0] : null; }
		}

		public static void Init() {
			Log4NetAdapter.Init();
		}

		public static void Dispose() {
			Log4NetAdapter.Shutdown();
		}

		public void Write(LogMessage logMessage) {
			// The filter runs before both outputs, so a dropped message reaches neither log4net
			// nor NewMessage; for example, CodeDebug with FullTraceMode false returns here.
			if(!fullTraceMode && (logMessage.Level == LogLevel.CodeDebug || logMessage.Level == LogLevel.DsetaDebug))
				return;
			Log4NetAdapter.Write(logMessage);
			// The handler is copied to a local first, so an unsubscribe between the null check and
			// the call cannot make the call go through null.
			WriterHandler handler = NewMessage;
			if(handler != null)
				handler(this, logMessage);
		}

		#region Niveaux
		public static void CodeError(Exception exception) { write(LogLevel.CodeError, LogIcon.ErrorMessage, null, null, null, exception); }
		public static void CodeError(string message) { write(LogLevel.CodeError, LogIcon.ErrorMessage, null, message, null, null); }
		public static void CodeError(string title, string message) { write(LogLevel.CodeError, LogIcon.ErrorMessage, title, message, null, null); }
		public static void CodeError(string title, Exception exception) { write(LogLevel.CodeError, LogIcon.ErrorMessage, title, null, null, exception); }

		public static void DsetaError(string message) { write(LogLevel.DsetaError, LogIcon.ErrorMessage, null, message, null, null); }
		public static void DsetaError(string title, string message) { write(LogLevel.DsetaError, LogIcon.ErrorMessage, title, message, null, null); }

		public static void Warning(string message) { write(LogLevel.Warning, LogIcon.WarningMessage, null, message, null, null); }
		public static void Warning(string title, string message) { write(LogLevel.Warning, LogIcon.WarningMessage, title, message, null, null); }

		public static void AdminInfo(string message) { write(LogLevel.AdminInfo, LogIcon.InfoMessage, null, message, null, null); }
		public static void AdminInfo(string title, string message) { write(LogLevel.AdminInfo, LogIcon.InfoMessage, title, message, null, null); }

		public static void CodeDebug(string message) { write(LogLevel.CodeDebug, LogIcon.Default, null, message, null, null); }
		public static void CodeDebug(Exception exception) { write(LogLevel.CodeDebug, LogIcon.Default, null, null, null, exception); }
		/// <summary>
		/// This is the only overload where the caller picks the icon; the other debug calls use
		/// LogIcon.Default.
		/// </summary>
		public static void CodeDebug(string title, string message, LogIcon icon) { write(LogLevel.CodeDebug, icon, title, message, null, null); }

		public static void DsetaDebug(string message) { write(LogLevel.DsetaDebug, LogIcon.Default, null, message, null, null); }

		/// <summary>
		/// Info is an AdminInfo, Error a CodeError.
		/// </summary>
		public static void Info(string message) { write(LogLevel.AdminInfo, LogIcon.InfoMessage, null, message, null, null); }
		public static void Info(string title, string message) { write(LogLevel.AdminInfo, LogIcon.InfoMessage, title, message, null, null); }
		public static void Info(string title, string message, string details) { write(LogLevel.AdminInfo, LogIcon.InfoMessage, title, message, details, null); }

		/// <summary>
		/// These Error overloads forward to CodeError, so they get the CodeError level and the
		/// ErrorMessage icon.
		/// </summary>
		public static void Error(Exception exception) { CodeError(exception); }
		public static void Error(string message) { CodeError(message); }
		public static void Error(string title, Exception exception) { CodeError(title, exception); }
		#endregion

		/// <summary>
		/// An exception gives the message (when none is given) and the stack, with its inner
		/// exceptions.
		/// </summary>
		private static void write(LogLevel level, LogIcon icon, string title, string message, string details, Exception exception) {
			LogMessage logMessage = new LogMessage();
			logMessage.Level = level;
			// The time is local, taken when the message is built, not when log4net writes it.
			logMessage.Date = DateTime.Now;
			logMessage.Content = LogActionType.Message;
			logMessage.Icon = icon;
			logMessage.Title = title;
			// Error(ex) passes a null message, so Message becomes ex.Message; CodeError(title,
			// message) keeps the given text.
			logMessage.Message = (message == null && exception != null) ? exception.Message : message;
			logMessage.Details = details;
			logMessage.StackString = exception == null ? null : exception.ToString();
			// Write runs on the same call, so these values describe the thread that made the
			// logging call.
			logMessage.ThreadId = Thread.CurrentThread.ManagedThreadId;
			logMessage.ThreadName = Thread.CurrentThread.Name;
			singleton.Write(logMessage);
		}
	}
}
