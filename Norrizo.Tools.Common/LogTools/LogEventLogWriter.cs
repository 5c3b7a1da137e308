/*
 * Writes each message a Log raises through its NewMessage event to a Windows event log. Both
 * constructors set up the EventLog and subscribe, so every message then goes through
 * log_NewMessage. That method first builds the text from the kind of content, then picks the entry
 * type from the level.
 */
namespace Norrizo.Tools.Common.LogTools {
	using System.ComponentModel;
	using System.Diagnostics;
	using Norrizo.Tools.Common;

	public class LogEventLogWriter {
		private EventLog eventLogMain;
		/// <summary>
		/// Set false by both constructors; when true, CodeDebug and DsetaDebug messages are written
		/// as Information entries.
		/// </summary>
		public bool DisplayDebug;

		public LogEventLogWriter(Log log, string logName, string logSource) {
			DisplayDebug = false;
			this.eventLogMain = new EventLog();
			((ISupportInitialize)(this.eventLogMain)).BeginInit();
			// 
			// eventLogMain
			// 
			this.eventLogMain.Log = logName;
			this.eventLogMain.Source = logSource;
			((ISupportInitialize)(this.eventLogMain)).EndInit();
			log.NewMessage += log_NewMessage;
		}

		public LogEventLogWriter(Log log, EventLog eventLog) {
			DisplayDebug = false;
			this.eventLogMain = eventLog;
			log.NewMessage += log_NewMessage;
		}

		void log_NewMessage(object source, LogMessage logMessage) {
			string eventLogText = "";
			// A Message joins Title and Message with a newline and skips null parts, so if both
			// are null an empty entry is written.
			switch(logMessage.Content) {
				case LogActionType.Indent:
					eventLogText = "{";
					break;
				case LogActionType.Unindent:
					eventLogText = "}";
					break;
				case LogActionType.Message:
					if(logMessage.Title != null) {
						eventLogText += logMessage.Title + "\n";
					}
					if(logMessage.Message != null) {
						eventLogText += logMessage.Message;
					}
					break;
			}
			// Levels not listed here write nothing; the event id is always 0.
			switch(logMessage.Level) {
				case LogLevel.AdminInfo:
					eventLogMain.WriteEntry(eventLogText, EventLogEntryType.Information, 0, logMessage.CategoryNumber);
					break;
				case LogLevel.Warning:
					eventLogMain.WriteEntry(eventLogText, EventLogEntryType.Warning, 0, logMessage.CategoryNumber);
					break;
				case LogLevel.CodeError:
					eventLogMain.WriteEntry(eventLogText, EventLogEntryType.Error, 0, logMessage.CategoryNumber);
					break;
				case LogLevel.DsetaError:
					eventLogMain.WriteEntry(eventLogText, EventLogEntryType.Error, 0, logMessage.CategoryNumber);
					break;
				case LogLevel.CodeDebug:
					if(DisplayDebug) {
						eventLogMain.WriteEntry(eventLogText, EventLogEntryType.Information, 0, logMessage.CategoryNumber);
					}
					break;
				case LogLevel.DsetaDebug:
					if(DisplayDebug) {
						eventLogMain.WriteEntry(eventLogText, EventLogEntryType.Information, 0, logMessage.CategoryNumber);
					}
					break;
			}
		}
	}

}
