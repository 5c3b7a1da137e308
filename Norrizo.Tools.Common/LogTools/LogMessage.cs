using System;

namespace Norrizo.Tools.Common.LogTools {
	/// <summary>
	/// One entry of the log, as Log builds it and hands it to Log4NetAdapter and to NewMessage.
	/// </summary>
	public class LogMessage {
		public LogLevel Level;
		public DateTime Date;
		public string Message;
		public LogActionType Content;
		public LogIcon Icon;
		public string Title;
		public int ThreadId;
		public string ThreadName;
		public string Details;
		public string StackString;
		public short CategoryNumber;
	}
}
