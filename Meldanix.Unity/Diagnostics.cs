using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Meldanix.Unity.Logging;
using Meldanix.Unity.Logging.Messages;
using Meldanix.Unity.Util;

#pragma warning disable 1591

namespace Meldanix.Unity
{
	/// <summary>
	/// Provides methods and properties for writing debugging messages to the
	/// Unity DiagnosticsConsole.
	/// </summary>
	public sealed class Diagnostics
	{
		#region Constants and Enums

		public enum DiagnosticsLevel
		{
			Verbose,
			Info,
			Warning,
			Error
		}

		#endregion Enums

		#region Static Variables

		/// <summary>
		/// The writer is shared by every Diagnostics instance, because it and the queue are static;
		/// replacing it in one instance redirects output for all of them.
		/// </summary>
		private static IProfileWriter _writer = new ProfileWriter( MessageType.Unity );
		/// <summary>
		/// Held around every write to _writer and around swapping it, so a batch is never handed to
		/// a writer that is being replaced.
		/// </summary>
		internal static readonly object _writerLock = new object();

		/// <summary>
		/// One queue serves the whole process. Producers enqueue on any thread and only the
		/// background thread, or Stop, drains it.
		/// </summary>
		private static readonly ConcurrentQueue<IMessage> _messageQueue = new ConcurrentQueue<IMessage>();
		private static readonly object _lockObject = new object();
		/// <summary>
		/// Read without the lock in ProcessMessage and AddToMessageQueue. Once it is set, new
		/// messages are dropped and the writer loop ends after one last flush.
		/// </summary>
		private static bool _exitThread = false;
		private static Thread _messageQueueThread = null;

		#endregion Static Variables

		#region Properties and Indexers

		public bool Enabled { get; set; }
		public DiagnosticsLevel Level { get; set; }
		internal string Datasource { get; set; }
		internal string SessionID { get; set; }
		internal string UserName { get; set; }

		#endregion Properties and Indexers

		#region Constructors and Destructor

		/// <summary>
		/// A null writer, or the one already installed, leaves the shared writer unchanged. The
		/// check is repeated inside the lock because another instance may have swapped the writer
		/// in the meantime.
		/// </summary>
		internal Diagnostics( IProfileWriter externalProfileWriter ) : this()
		{
			if ( externalProfileWriter != null && _writer != externalProfileWriter )
			{
				lock ( Diagnostics._writerLock )
				{
					if ( _writer != externalProfileWriter )
						_writer = externalProfileWriter;
				}
			}
		}

		/// <summary>
		/// New instances log only Error and above until Level is lowered.
		/// </summary>
		internal Diagnostics()
		{
			Level = Diagnostics.DiagnosticsLevel.Error;
			Enabled = true;
		}
#endregion Constructors and Destructor

		#region Methods

		/// <summary>
		/// Double-checked so that only one writer thread is started per process, however many
		/// instances call Start. Stop is hooked to unload and exit once, together with that thread.
		/// </summary>
		internal void Start()
		{
			if ( null == _messageQueueThread )
			{
				lock ( _lockObject )
				{
					if ( null == _messageQueueThread )
					{
						_messageQueueThread = new Thread( ProcessMessage );
						_messageQueueThread.Name = "Diagnostic Console Writer Thread";
						_messageQueueThread.IsBackground = true;
						_messageQueueThread.Start();
						AppDomain.CurrentDomain.DomainUnload += Stop;
						AppDomain.CurrentDomain.ProcessExit += Stop;
					}
				}
			}
		}

		/// <summary>
		/// Sets the exit flag before flushing, so nothing queued after the flush can be left behind
		/// unseen. The writer thread may also flush at the same time; DispatchMessages serialises
		/// the actual writes.
		/// </summary>
		private static void Stop( object sender, EventArgs e )
		{
			lock ( _lockObject )
			{
				_exitThread = true;
			}
			// flush any remaining messages
			DispatchMessages();
		}

		/// <summary>
		/// Writes information about an exception
		/// </summary>
		/// <param name="exception">The exception to write</param>
		public void Write( Exception exception )
		{
			WriteIf( DiagnosticsLevel.Error, exception );
		}

		/// <summary>
		/// Writes a string to the console
		/// </summary>
		/// <remarks>
		/// Use Write when you don’t need to distinguish writing a message
		/// at different levels of severity using comparable syntax with 
		/// <see cref="WriteIf(Diagnostics.DiagnosticsLevel,System.String)"/>.
		/// </remarks>
		/// <param name="message">The string to write</param>
		/// <exception cref="ArgumentNullException">Thrown if message parameter is null.</exception>
		public void Write( string message )
		{
			// A disabled instance returns before argument checks, so a null message throws only
			// while Enabled is true.
			if ( !Enabled )
				return;

			if ( message == null )
				throw ArgumentExceptions.ObjectNull( "message" );

			// Write ignores Level. Severity is recorded as the text "Show Always", so the message
			// is queued at any Level setting.
			AddToMessageQueue( CreateMessage( "Show Always", message, String.Empty, String.Empty, 0 ) );
		}

		/// <summary>
		/// Writes string that is based on a given formatting string
		/// </summary>
		/// <param name="format">Formatting string to use to generate string</param>
		/// <param name="arg">Argument-list values to use along with formatting string</param>
		/// <exception cref="ArgumentNullException">Thrown if format parameter is null.</exception>
		public void Write( string format, object arg )
		{
			if ( !Enabled )
				return;

			if ( format == null )
				throw ArgumentExceptions.ObjectNull( "format" );

			string stringToWrite = String.Format( CultureInfo.CurrentCulture, format, arg );
			AddToMessageQueue( CreateMessage( "Show Always", stringToWrite, String.Empty, String.Empty, 0 ) );
		}

		/// <summary>
		/// Writes string that is based on a given formatting string
		/// </summary>
		/// <param name="format">Formatting string to use to generate string</param>
		/// <param name="args">Argument-list values to use along with formatting string</param>
		/// <exception cref="ArgumentNullException">Thrown if format parameter is null.</exception>
		public void Write( string format, params object[] args )
		{
			if ( !Enabled )
				return;

			if ( format == null )
				throw ArgumentExceptions.ObjectNull( "format" );

			if ( args == null )
				throw ArgumentExceptions.ObjectNull( "args" );

			string stringToWrite = String.Format( CultureInfo.CurrentCulture, format, args );
			AddToMessageQueue( CreateMessage( "Show Always", stringToWrite, String.Empty, String.Empty, 0 ) );
		}

		/// <summary>
		/// Writes information about an exception if the given diagnostics level
		/// is defined as writable
		/// </summary>
		/// <param name="level">The diagnostics level associated with the operation
		/// to execute</param>
		/// <param name="exception">The exception to write</param>
		/// <exception cref="System.ArgumentNullException">Thrown if exception parameter is null.</exception>
		public void WriteIf( DiagnosticsLevel level, Exception exception )
		{
			// The level filter runs before the null check, so a null exception below the current
			// Level returns quietly instead of throwing.
			if ( !Enabled || !IsWritable( level ) )
				return;

			if ( exception == null )
				throw ArgumentExceptions.ObjectNull( "exception" );

			Write( level.ToString(), exception );
		}

		/// <summary>
		/// Writes a string to the console if the given diagnostics level
		/// is defined as writable
		/// </summary>
		/// <param name="level">The diagnostics level associated with the operation
		/// to execute</param>
		/// <param name="message">The message to write</param>
		/// <exception cref="ArgumentNullException">Thrown if message parameter is null.</exception>
		public void WriteIf( DiagnosticsLevel level, string message )
		{
			if ( !Enabled || !IsWritable( level ) )
				return;

			if ( message == null )
				throw ArgumentExceptions.ObjectNull( "message" );

			AddToMessageQueue( CreateMessage( level.ToString(), message, String.Empty, String.Empty, 0 ) );
		}

		/// <summary>
		/// Writes a string to the console that is based on a given formatting string
		/// </summary>
		/// <param name="level">The diagnostics level associated with the operation
		/// to execute</param>
		/// <param name="format">Formatting string to use to generate string</param>
		/// <param name="arg">Argument-list values to use along with formatting string</param>
		/// <exception cref="ArgumentNullException">Thrown if format parameter is null.</exception>
		public void WriteIf( DiagnosticsLevel level, string format, object arg )
		{
			if ( !Enabled || !IsWritable( level ) )
				return;

			if ( format == null )
				throw ArgumentExceptions.ObjectNull( "format" );

			string stringToWrite = String.Format( CultureInfo.CurrentCulture, format, arg );
			AddToMessageQueue( CreateMessage( level.ToString(), stringToWrite, String.Empty, String.Empty, 0 ) );
		}

		/// <summary>
		/// Writes a string to the console that is based on a given formatting string
		/// </summary>
		/// <param name="level">The diagnostics level associated with the operation
		/// to execute</param>
		/// <param name="format">Formatting string to use to generate string</param>
		/// <param name="args">Argument-list values to use along with formatting string</param>
		/// <exception cref="ArgumentNullException">Thrown if format parameter is null.</exception>
		public void WriteIf( DiagnosticsLevel level, string format, params object[] args )
		{
			if ( !Enabled || !IsWritable( level ) )
				return;

			if ( format == null )
				throw ArgumentExceptions.ObjectNull( "format" );

			if ( args == null )
				throw ArgumentExceptions.ObjectNull( "args" );

			string stringToWrite = String.Format( CultureInfo.CurrentCulture, format, args );
			AddToMessageQueue( CreateMessage( level.ToString(), stringToWrite, string.Empty, string.Empty, 0 ) );
		}

		#endregion Methods

		#region Private Procedures

		/// <summary>
		/// Class, method and line come only from exception stack frames; plain messages pass empty
		/// strings and 0. Session, user and datasource are taken as they stand when the message is
		/// created.
		/// </summary>
		private IMessage CreateMessage( string level, string message, string className, string methodName, int line )
		{
			return new UnityMessage()
			{
				Severity = level,
				MessageText = message,
				Class = className,
				Method = methodName,
				SourceLine = line,
				SessionGuid = this.SessionID,
				User = this.UserName,
				Datasource = this.Datasource
			};
		}

		/// <summary>
		/// The comparison relies on enum order Verbose &lt; Info &lt; Warning &lt; Error. With
		/// Level = Warning, Warning and Error pass, Info and Verbose do not.
		/// </summary>
		private bool IsWritable( DiagnosticsLevel level )
		{
			return ( (Enabled) && (level >= Level) );
		}

		private void Write( string level, Exception exception )
		{
			// Exception has no information on the stack, it must have been 
			// supplied by the client for a more detailed message
			if ( exception.StackTrace == null )
			{
				AddToMessageQueue( CreateMessage( level, exception.Message, String.Empty, String.Empty, 0 ) );
				return;
			}

			// Passing true asks for file line numbers. Without symbol files, GetFileLineNumber
			// returns 0.
			StackTrace trace = new StackTrace( exception, 0, true );

			// One message per frame. Only the first frame carries the exception text, so a 5-frame
			// trace yields 1 message with text and 4 with only class, method and line.
			for ( int i = 0; i < trace.FrameCount; i++ )
			{
				StackFrame frame = trace.GetFrame( i );
				Type sourceType = frame.GetMethod( ).DeclaringType;

				AddToMessageQueue( CreateMessage( 
					level, ( i == 0 ? exception.Message : String.Empty ), 
					sourceType.FullName, 
					frame.GetMethod( ).Name, 
					frame.GetFileLineNumber( ) ) );
			}
		}

		#endregion Private Procedures

		#region Private Methods

		private static void ProcessMessage()
		{
			// Polls every 500 ms, so a message can wait up to about half a second before it is
			// written.
			while ( !_exitThread )
			{
				DispatchMessages( );
				Thread.Sleep( 500 );
			}

			// flush any remaining messages
			DispatchMessages( );
		}

		/// <summary>
		/// Drains everything queued so far into one batch and calls the writer only when the batch
		/// has items. Any failure drops that batch and is not retried.
		/// </summary>
		private static void DispatchMessages()
		{
			try
			{
				 IEnumerable<IMessage> dequeuedMessages = _messageQueue.DequeueAsList();
				 if(dequeuedMessages.Any())
				 {
				  lock ( _writerLock )
				  {
				    _writer.Write(dequeuedMessages);
				  }
				 }
			}
			catch
			{
				// ignore dispatch error, since logging lost is preferable to repeated dispatches
			}
		}

		/// <summary>
		/// Once Stop has run, messages are discarded rather than queued, since nothing would drain
		/// them.
		/// </summary>
		private void AddToMessageQueue( IMessage message )
		{
			if ( !_exitThread )
				_messageQueue.Enqueue( message );
		}

		#endregion Private Methods
	}
}
