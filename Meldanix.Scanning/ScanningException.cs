using System;
using System.Runtime.Serialization;

namespace Meldanix.Scanning
{
	/// <summary>
	/// Represents errors that occur during scanning.
    /// Special subclasses are <see cref="FeederNotLoadedException"/>,
    /// <see cref="PaperJamException"/> and
    /// <see cref="ScannerNotFoundException"/>.
	/// </summary>
	[Serializable]
	// ReSharper disable once RedundantNameQualifier
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class ScanningException : Exception
	{
        /// <summary>
        /// Base for scan failures; subclasses only add default messages.
        /// </summary>
        public ScanningException()
        {
        }

        public ScanningException(string message) : base(message)
		{
		}

		public ScanningException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanningException"/> class.
		/// This constructor is called during deserialization to reconstitute the
		/// exception object transmitted over a stream.
		/// </summary>
		protected ScanningException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	/// <summary>
	/// Indicates the reason the scan job was terminated.
	/// </summary>
	[Serializable]
	public class FeederNotLoadedException : ScanningException
    {
        /// <summary>
        /// Default message for an empty feeder or scanning area.
        /// </summary>
        public FeederNotLoadedException() : this("The document feeder or scanning area is empty.")
        {
        }

        public FeederNotLoadedException(string message) : base(message)
        {
        }

        /// <summary>
        /// Protected, so outside callers wrap an inner exception only through the base class.
        /// </summary>
        protected FeederNotLoadedException(string message, Exception inner) : base (message, inner)
        {
        }

		/// <summary>
		/// Needed so the exception survives binary serialization across boundaries.
		/// </summary>
		protected FeederNotLoadedException(SerializationInfo info,
			StreamingContext context) : base(info, context)
			{
			}
		}

	/// <summary>
	/// Indicates the reason the scan job was terminated.
	/// </summary>
	[Serializable]
	public class PaperJamException : ScanningException
    {
        /// <summary>
        /// Shared by the parameterless and inner-exception constructors.
        /// </summary>
        private const string DefaultMessage = "A paper jam occurred.";

        public PaperJamException() : this(DefaultMessage)
        {
        }

        public PaperJamException(Exception inner) : base(DefaultMessage, inner)
        {
        }

        /// <summary>
        /// Custom messages are only available to subclasses.
        /// </summary>
        protected PaperJamException(string message) : base(message)
        {
        }

        protected PaperJamException(string message, Exception inner) : base (message, inner)
        {
        }

        /// <summary>
        /// Needed so the exception survives binary serialization across boundaries.
        /// </summary>
        protected PaperJamException(SerializationInfo info,
			StreamingContext context) : base(info, context)
			{
			}
		}

	/// <summary>
	/// A specific <see cref="ScanningException" />.
	/// </summary>
    [Serializable]
	public class ScannerNotFoundException : ScanningException
	{
        /// <summary>
        /// Used whenever a constructor receives no message.
        /// </summary>
        private const string DefaultMessage = "The requested scanner was not found.";

		/// <summary>
		/// Initializes a new instance of the <see cref="ScannerNotFoundException"/> class.
		/// </summary>
		public ScannerNotFoundException() : base(DefaultMessage)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScannerNotFoundException"/> class.
		/// </summary>
		/// <param name="inner">The exception that caused this notification to be thrown.</param>
		public ScannerNotFoundException(Exception inner) : base(DefaultMessage, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScannerNotFoundException"/> class.
		/// </summary>
		/// <param name="message">The message for the exception.</param>
		public ScannerNotFoundException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScannerNotFoundException"/> class.
		/// </summary>
		/// <param name="message">The message for the exception.</param>
		/// <param name="inner">The exception that caused this notification to be thrown.</param>
		public ScannerNotFoundException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScannerNotFoundException"/> class.
		/// This constructor is called during deserialization to reconstitute the
		/// exception object transmitted over a stream.
		/// </summary>
		protected ScannerNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
