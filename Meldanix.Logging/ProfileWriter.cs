/*
 * Wraps the static Logger with a fixed profile and a default level, and builds MessageObjects from
 * text, optional format arguments and key/value extras. Begin writes a message and starts a
 * stopwatch. End stops it and adds the elapsed time as "TimeSpan" to the closing message, so a
 * Begin/End pair records the duration between them. Write, Begin and End catch any exception
 * thrown while writing, log it under the same profile at Error and return false instead of
 * throwing.
 */
using Microsoft.Extensions.Logging;


namespace Meldanix.Logging
{
	public class ProfileWriter
	{
		private static long _processId = System.Diagnostics.Process.GetCurrentProcess().Id;
		
		private readonly string _profile;
		/// <summary>
		/// Stays null until a Begin write succeeds, so End without a prior Begin adds no TimeSpan.
		/// A second Begin restarts the timer, and a repeated End re-stamps the same elapsed time.
		/// </summary>
		private System.Diagnostics.Stopwatch _stopwatch;
		protected LogLevel _level = LogLevel.Information;

		public ProfileWriter(string profile, LogLevel level = LogLevel.Information)
		{
			_level = level;
			_profile = profile;
		}

        public MessageObject CreateBasicMessage(string message, LogLevel level = LogLevel.None, params object[] args)
        {
            // LogLevel.None means "use this writer's default", so None cannot be requested
            // explicitly.
            level = (level != LogLevel.None) ? level : _level;
            message = formatMessage(message, args);
			return new MessageObject(level, _profile, message);
		}

		public MessageObject CreateMessage(string message, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>> extras, LogLevel level = LogLevel.None, params object[] args)
		{
			var tmp = CreateBasicMessage(message, level, args);
            // Null extras are skipped. Otherwise each pair is set on the message after its text
            // and level are built.
            if (extras != null)
            {
                foreach (System.Collections.Generic.KeyValuePair<string, object> kvp in extras)
                {
                    tmp[kvp.Key] = kvp.Value;
                }
            }
            return tmp;
		}

        public bool Begin(IMessage message)
        {
            try
            {
                WriteMessage(message);
                // Starts only after the write succeeds, so the timing excludes the Begin write
                // itself, and a failed Begin leaves any earlier stopwatch in place.
                this._stopwatch = System.Diagnostics.Stopwatch.StartNew();
                return true;
            }
            catch (System.Exception ex)
            {
                Logger.ILogger.LogWithProfile(LogLevel.Error, _profile, ex, null);
                return false;
            }
        }
        
        public bool Begin(string message, LogLevel level = LogLevel.None, params object[] args)
        {
            // The text is formatted here, and CreateBasicMessage then gets an empty args array, so
            // it is not formatted a second time. This formatting runs outside the try, so a bad
            // format string throws to the caller instead of returning false.
            message = formatMessage(message, args);
            return Begin(CreateBasicMessage(message, level));
		}

        public bool Begin(string message, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>> extras, LogLevel level = LogLevel.None, params object[] args)
		{
			return Begin(CreateMessage(message, extras, level, args));
		}

		public bool End(IMessage message)
		{
			try
			{
				if (this._stopwatch != null)
				{
                    this._stopwatch.Stop();
					// Stamped before the write so the value is on the same entry. A stopwatch that
					// is already stopped just reports its earlier elapsed time.
					message["TimeSpan"] = this._stopwatch.Elapsed;
				}

                WriteMessage(message);
                return true;
            }
            catch (System.Exception ex)
            {
                Logger.ILogger.LogWithProfile(LogLevel.Error, _profile, ex, null);
                return false;
            }
        }

        public bool End(string message, LogLevel level = LogLevel.None, params object[] args)
        {
            message = formatMessage(message, args);
            return End(CreateBasicMessage(message, level));
		}

        public bool End(string message, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>> extras, LogLevel level = LogLevel.None, params object[] args)
		{
			return End(CreateMessage(message, extras, level, args));
		}

		public bool Write(IMessage message)
		{
			try
			{
				WriteMessage(message);
                return true;
            }
            catch (System.Exception ex)
            {
                Logger.ILogger.LogWithProfile(LogLevel.Error, _profile, ex, null);
                return false;
            }
        }

        public bool Write(string message, LogLevel level = LogLevel.None, params object[] args)
        {
            message = formatMessage(message, args);
            return Write(CreateBasicMessage(message, level));
		}

        public bool Write(string message, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>> extras, LogLevel level = LogLevel.None, params object[] args)
		{
			return Write(CreateMessage(message, extras, level, args));
		}
		
		protected void WriteMessage(IMessage message)
		{
            Logger.ILogger.LogMessage(message, null);
        }

        /// <summary>
        /// Formats only when both text and arguments are present. For example, "{0} of {1}" with 3
        /// and 5 gives "3 of 5", while text with literal braces and no arguments passes through
        /// unchanged. A placeholder with no matching argument makes string.Format throw.
        /// </summary>
        private static string formatMessage(string message, params object[] args)
        {
            if (string.IsNullOrEmpty(message)) 
            {
                return message;
            }

            if (args == null || args.Length == 0)
            {
                return message;
            }

            return string.Format(message, args);
        }
	}
}
