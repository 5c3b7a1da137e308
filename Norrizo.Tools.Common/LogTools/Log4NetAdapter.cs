/*
 * Configures log4net for this assembly's repository and turns log messages into log4net events.
 * Init first resets the repository, then either loads the XML file beside the program or builds
 * one file appender in the TraceDirectory setting, and finally records where the appenders write.
 * Write drops every message until Init has set Initialized. Shutdown clears that flag, shuts the
 * repository down and empties both appender lists. Init may be called again because it resets the
 * configuration before building a new one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using log4net.Repository;

namespace Norrizo.Tools.Common.LogTools {
	/// <summary>
	/// Drives log4net for Log. Init reads log4NetConfig.xml beside the program when it is there,
	/// else builds a file appender writing in the appSettings "TraceDirectory".
	/// </summary>
	public static class Log4NetAdapter {
		public const string ConfigFileName = "log4NetConfig.xml";

		/// <summary>
		/// Init, Shutdown and the logger below all use this repository, so the events of Write go
		/// through the appenders Init configured.
		/// </summary>
		private static readonly ILoggerRepository repository = LogManager.GetRepository(typeof(Log4NetAdapter).Assembly);
		private static readonly ILog logger = LogManager.GetLogger(typeof(Log4NetAdapter).Assembly, "Norrizo");

		public static bool Initialized { get; private set; }
		/// <summary>
		/// The path of log4NetConfig.xml, empty when the configuration came from code.
		/// </summary>
		public static string ConfigFile { get; private set; } = "";
		/// <summary>
		/// Replaced by a new list on each Init and Shutdown rather than cleared, so a list a caller
		/// already holds keeps its content.
		/// </summary>
		public static List<string> FileAppenders { get; private set; } = new List<string>();
		public static List<string> OtherAppenders { get; private set; } = new List<string>();

		public static void Init() {
			// Drops the appenders of an earlier Init, so calling Init twice does not write each
			// event twice.
			repository.ResetConfiguration();
			string configFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigFileName);
			if(File.Exists(configFile)) {
				XmlConfigurator.Configure(repository, new FileInfo(configFile));
				ConfigFile = configFile;
			} else {
				string traceDirectory = AppSettingTools.GetAppSetting("TraceDirectory", AppSettingMode.MandatoryForbidEmpty);
				// GetEntryAssembly can return null, for example when there is no managed entry
				// point. For a program named Foo, the file is TraceDirectory\Foo.log.
				Assembly program = Assembly.GetEntryAssembly() ?? typeof(Log4NetAdapter).Assembly;
				PatternLayout layout = new PatternLayout("%date [%thread] %-5level %message%newline");
				// log4net applies a layout's and an appender's settings only in ActivateOptions,
				// so it must run after the properties are set and before Configure.
				layout.ActivateOptions();
				FileAppender appender = new FileAppender();
				appender.Name = "File";
				appender.File = Path.Combine(traceDirectory, program.GetName().Name + ".log");
				appender.AppendToFile = true;
				appender.Layout = layout;
				appender.ActivateOptions();
				BasicConfigurator.Configure(repository, appender);
				ConfigFile = "";
			}
			List<string> files = new List<string>();
			List<string> others = new List<string>();
			// Classes derived from FileAppender also count as file appenders here.
			foreach(IAppender appender in repository.GetAppenders()) {
				if(appender is FileAppender)
					files.Add(((FileAppender)appender).File);
				else
					others.Add(appender.Name);
			}
			FileAppenders = files;
			OtherAppenders = others;
			// Set last, after the configuration and the lists are in place.
			Initialized = true;
		}

		public static void Shutdown() {
			// Cleared before the shutdown, so a concurrent Write returns early instead of logging
			// into a closed repository.
			Initialized = false;
			repository.Shutdown();
			FileAppenders = new List<string>();
			OtherAppenders = new List<string>();
		}

		/// <summary>
		/// One log4net event a message: the level name, then title, message, details and stack on
		/// their own lines. Nothing is written before Init.
		/// </summary>
		public static void Write(LogMessage logMessage) {
			if(!Initialized)
				return;
			List<string> parts = new List<string>();
			// Null and empty parts are skipped. For a Warning with Title "Load" and every other
			// part null, the text is "[Warning] Load".
			foreach(string part in new string[] { logMessage.Title, logMessage.Message, logMessage.Details, logMessage.StackString }) {
				if(!string.IsNullOrEmpty(part))
					parts.Add(part);
			}
			// Passing this class as the boundary type lets log4net skip this class's frames when
			// it finds the caller's location.
			logger.Logger.Log(typeof(Log4NetAdapter), toLevel(logMessage.Level), "[" + logMessage.Level + "] " + string.Join(Environment.NewLine, parts.ToArray()), null);
		}

		/// <summary>
		/// CodeError and DsetaError map to Error, Warning to Warn and AdminInfo to Info. Every
		/// other level, including both debug levels, maps to Debug.
		/// </summary>
		private static Level toLevel(LogLevel level) {
			switch(level) {
				case LogLevel.CodeError:
				case LogLevel.DsetaError:
					return Level.Error;
				case LogLevel.Warning:
					return Level.Warn;
				case LogLevel.AdminInfo:
					return Level.Info;
				default:
					return Level.Debug;
			}
		}
	}
}
