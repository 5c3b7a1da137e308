using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Norrizo.Tools.Common;
using Norrizo.Tools.Common.LogTools;

namespace GarlaLin.Tests.Common
{
    /// <summary>
    /// Keeps the messages that Log.Singleton raises on this thread. Tests that touch Log's static
    /// state (FullTraceMode, Init) go in the "Log" collection.
    /// </summary>
    sealed class LogCapture : IDisposable
    {
        public readonly List<LogMessage> Messages = new List<LogMessage>();
        readonly int threadId = Thread.CurrentThread.ManagedThreadId;

        public LogCapture(bool fullTraceMode)
        {
            Log.FullTraceMode = fullTraceMode;
            Log.Singleton.NewMessage += add;
        }

        void add(object source, LogMessage message)
        {
            if (message.ThreadId == threadId)
                Messages.Add(message);
        }

        public void Dispose()
        {
            Log.Singleton.NewMessage -= add;
            Log.FullTraceMode = false;
        }

        public static string ReadShared(string path)
        {
            using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd();
        }
    }
}
