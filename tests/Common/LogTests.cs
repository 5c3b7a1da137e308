/*
 * Exercises the Log facade from end to end. Most tests call the static Log methods and then check
 * what LogCapture collected from Log.Singleton on the test thread, or read back the file that the
 * log4net adapter writes. Log.Init and Log.Dispose change static state. For that reason, the test
 * that writes a config file beside the program deletes it and disposes the log in a finally block,
 * so a later Init does not find it. The remaining tests cover the event-log writer, PerfWatcher
 * timing, SystemTools checks and font lookup, and all of them report through the same message
 * stream.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Norrizo.Tools.Common;
using Norrizo.Tools.Common.LogTools;
using Xunit;

namespace GarlaLin.Tests.Common
{
    [Collection("Log")]
    public class LogTests
    {
        [Fact]
        public void EachLevelReachesTheFileAndNewMessage()
        {
            // Init runs with no config file beside the program, so the default file target is
            // used, as the asserts after the block check.
            Log.Init();
            // Each message carries a fresh id, so the asserts on the shared log file match only
            // lines written by this run.
            string id = Guid.NewGuid().ToString("N");
            InvalidOperationException exception = new InvalidOperationException("boom" + id);
            using (LogCapture capture = new LogCapture(false))
            {
                // With FullTraceMode off, neither debug level is raised to NewMessage, and the
                // last assert shows they never reach the file either.
                Log.CodeDebug("hidden" + id);
                Log.DsetaDebug("hidden" + id);
                Assert.Empty(capture.Messages);

                Log.FullTraceMode = true;
                Log.CodeError(exception);
                Log.DsetaError("t", id);
                Log.Warning(id);
                Log.AdminInfo("t", id);
                Log.DsetaDebug(id);
                Log.CodeDebug("t", id, LogIcon.Performances);
                Log.Info("t", id, "details");
                Log.Error("t", exception);
                // The expected levels match the calls one to one, which shows how the helpers map:
                // Info comes out as AdminInfo and Error as CodeError.
                Assert.Equal("CodeError DsetaError Warning AdminInfo DsetaDebug CodeDebug AdminInfo CodeError", string.Join(" ", capture.Messages.Select(m => m.Level)));
                // When CodeError is given only an exception, it takes the exception's message as
                // its text.
                Assert.Equal("boom" + id, capture.Messages[0].Message);
                // Messages[7] comes from Error("t", exception), so it carries both the title and
                // the exception's stack.
                Assert.Contains("InvalidOperationException", capture.Messages[7].StackString);
                Assert.Equal("t", capture.Messages[7].Title);
                Assert.Equal(LogIcon.Performances, capture.Messages[5].Icon);
                Assert.Equal("details", capture.Messages[6].Details);
            }
            // Without a config file, the adapter reports an empty ConfigFile and places the log
            // file in a Traces folder beside the program.
            Assert.Equal("", Log4NetAdapter.ConfigFile);
            Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Traces"), Path.GetDirectoryName(Log.LogFileName));
            // The logger still holds the file open, so ReadShared opens it with ReadWrite sharing.
            string text = LogCapture.ReadShared(Log.LogFileName);
            string nl = Environment.NewLine;
            // In the file, each entry is "[Level] title", then the message, then details or the
            // exception text, each on its own line. With no title, the message follows the level
            // directly.
            Assert.Contains("[CodeError] boom" + id + nl + "System.InvalidOperationException", text);
            Assert.Contains("[DsetaError] t" + nl + id, text);
            Assert.Contains("[Warning] " + id, text);
            Assert.Contains("[DsetaDebug] " + id, text);
            Assert.Contains("[AdminInfo] t" + nl + id + nl + "details", text);
            Assert.DoesNotContain("hidden" + id, text);
        }

        [Fact]
        public void ConfigFileBesideTheProgramWins()
        {
            string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Log4NetAdapter.ConfigFileName);
            // The config defines a file appender that writes Traces/xml.log and a memory appender,
            // both attached to the root logger at level ALL.
            File.WriteAllText(config, "<log4net><appender name='Xml' type='log4net.Appender.FileAppender'><file value='Traces/xml.log' />"
                + "<layout type='log4net.Layout.PatternLayout'><conversionPattern value='%message%newline' /></layout></appender>"
                + "<appender name='Memory' type='log4net.Appender.MemoryAppender' />"
                + "<root><level value='ALL' /><appender-ref ref='Xml' /><appender-ref ref='Memory' /></root></log4net>");
            try
            {
                Log.Init();
                // The file beside the program takes precedence: its path becomes ConfigFile, and
                // the log file name comes from the file appender.
                Assert.True(Log4NetAdapter.Initialized);
                Assert.Equal(config, Log4NetAdapter.ConfigFile);
                // OtherAppenders lists the appenders that are not the file appender, here only
                // Memory.
                Assert.Equal(new[] { "Memory" }, Log4NetAdapter.OtherAppenders);
                Assert.Equal("xml.log", Path.GetFileName(Log.LogFileName));
                string id = Guid.NewGuid().ToString("N");
                Log.Warning(id);
                Assert.Contains("[Warning] " + id, LogCapture.ReadShared(Log.LogFileName));
            }
            finally
            {
                // Deleting the file and disposing the log keep this configuration from reaching
                // later Init calls.
                File.Delete(config);
                Log.Dispose();
            }
            // After Dispose, the adapter is uninitialized and no log file name remains.
            Assert.False(Log4NetAdapter.Initialized);
            Assert.Null(Log.LogFileName);
        }

        [Fact]
        public void EventLogWriterWritesEntries()
        {
            // Mono reads this variable each time an EventLog is made: a folder stands for the store.
            string id = Guid.NewGuid().ToString("N"), store = Path.Combine(Path.GetTempPath(), "EventLog" + id);
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + store);
            // A Log of its own, as the writer never unsubscribes.
            Log log = new Log();
            // The writer subscribes to log and writes entries under the given source and log name.
            LogEventLogWriter writer = new LogEventLogWriter(log, "GarlaLinTests", "GarlaLinTests");
            // The capture is used here only to turn FullTraceMode on and back off. Its Messages
            // are not read, because log is not Log.Singleton.
            using (new LogCapture(true))
            {
                log.Write(new LogMessage { Level = LogLevel.Warning, Content = LogActionType.Message, Title = "t", Message = id });
                // DisplayDebug is still off, so this CodeDebug message produces no entry.
                log.Write(new LogMessage { Level = LogLevel.CodeDebug, Content = LogActionType.Message, Message = "hidden" + id });
                writer.DisplayDebug = true;
                // Once DisplayDebug is set, a DsetaDebug message is written as an Information
                // entry.
                log.Write(new LogMessage { Level = LogLevel.DsetaDebug, Content = LogActionType.Message, Message = "debug" + id });
                // An Indent action at CodeError level is written as an Error entry whose text is
                // "{".
                log.Write(new LogMessage { Level = LogLevel.CodeError, Content = LogActionType.Indent, Message = id });
            }
            // The entries are copied into an array before the store folder is deleted.
            EventLogEntry[] entries = new EventLog("GarlaLinTests").Entries.Cast<EventLogEntry>().ToArray();
            Directory.Delete(store, true);
            // The title is put on its own line before the message, which gives "t\n" + id for the
            // Warning entry.
            Assert.Equal("Warning t\n" + id + "|Information debug" + id + "|Error {", string.Join("|", entries.Select(e => e.EntryType + " " + e.Message)));
        }

        [Fact]
        public void PerfWatcherLogsOnlySlowSteps()
        {
            using (LogCapture capture = new LogCapture(true))
            {
                PerfWatcher watcher = new PerfWatcher();
                // A step that takes almost no time produces no message.
                watcher.TraceAndLog("fast");
                Assert.Empty(capture.Messages);
                System.Threading.Thread.Sleep(1050);
                // After the 1050 ms sleep, exactly one message with the Performances icon is
                // logged, and its text starts with "slow = 00:00:01.".
                watcher.TraceAndLog("slow");
                LogMessage message = Assert.Single(capture.Messages);
                Assert.Equal(LogIcon.Performances, message.Icon);
                Assert.StartsWith("slow = 00:00:01.", message.Message);
                // TraceAndLog restarts the watcher's current span, so right after the slow step it
                // is under a second again.
                Assert.True(watcher.CurrentTimeSpan.TotalSeconds < 1);
            }
            StringWriter output = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(output);
            // Trace.Listeners is shared by the whole process, so the listener is removed in a
            // finally block.
            Trace.Listeners.Add(listener);
            try { new PerfWatcher().Trace("step"); }
            finally { Trace.Listeners.Remove(listener); }
            // Trace writes "name : elapsed" to the trace listeners, even for a step shorter than a
            // second.
            Assert.StartsWith("step : 00:00:00.", output.ToString());
        }

        class Publisher { public event EventHandler Changed; public void Raise() { Changed(this, EventArgs.Empty); } }

        [Fact]
        public void SystemToolsWarnsOfPluggedDelegates()
        {
            // WindowsUserName is the user name and the machine name joined by '@'.
            Assert.Equal(Environment.UserName + "@" + Environment.MachineName, SystemTools.WindowsUserName);
            Publisher publisher = new Publisher();
            using (LogCapture capture = new LogCapture(false))
            {
                // With no handler on Changed, CheckEventSubscribers logs nothing.
                SystemTools.CheckEventSubscribers(publisher);
                Assert.Empty(capture.Messages);
                // A single handler is enough to produce one warning titled "Delegate still
                // plugged" that names the event.
                publisher.Changed += (s, e) => { };
                SystemTools.CheckEventSubscribers(publisher);
                LogMessage message = Assert.Single(capture.Messages);
                Assert.Equal("Delegate still plugged", message.Title);
                Assert.Contains("event='Changed'", message.Message);
            }
        }

        [Fact]
        public void MissingFontsAreLoggedAndSkipped()
        {
            using (LogCapture capture = new LogCapture(false))
            {
                int found = Tools.GetMostUsefullFontFamilies().Count;
                // The number of families returned plus the number of CodeError messages logged
                // during the call must add up to 19, whatever fonts this machine has.
                Assert.Equal(19, found + capture.Messages.Count(m => m.Level == LogLevel.CodeError));
            }
        }
    }
}
