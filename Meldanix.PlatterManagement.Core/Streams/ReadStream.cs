namespace Meldanix.PlatterManagement.Core.Streams
{
    using System;
    using System.IO;

	/// <summary>
	/// Specialized class for readonly streams
	/// </summary>
	internal abstract class ReadStream : Stream
	{
		/// <summary>
		/// Abstract base for read-only streams; subclasses supply reading and seeking, and every
		/// write entry point here throws NotSupportedException.
		/// </summary>
		protected ReadStream()
		{
		}

		/// <summary>
		/// Always false
		/// </summary>
		public override bool CanWrite
		{
			get { return false; }
		}

		//
		// The following methods generate exceptions for write operations
		//

		/// <summary>
		/// Explicit not supported getter
		/// </summary>
		public override int WriteTimeout
		{
			get
			{
				// The getter throws before returning, so the return below only satisfies the
				// compiler's need for a value.
				NotSupported("WriteTimeout");
				return 0;
			}
			set { NotSupported("WriteTimeout"); }
		}

		/// <summary>
		/// Explicit not supported
		/// </summary>
		public override IAsyncResult BeginWrite(
			byte[] buffer,
			int offset,
			int count,
			AsyncCallback callback,
			object state)
		{
			NotSupported("BeginWrite");
			return null;
		}

		/// <summary>
		/// Explicit not supported
		/// </summary>
		public override void EndWrite(IAsyncResult asyncResult)
		{
			NotSupported("EndWrite");
		}

		/// <summary>
		/// Explicit not supported
		/// </summary>
		public override void SetLength(long value)
		{
			NotSupported("SetLength");
		}

		/// <summary>
		/// Explicit not supported
		/// </summary>
		public override void Write(byte[] buffer, int offset, int count)
		{
			NotSupported("Write");
		}

		/// <summary>
		/// Explicit not supported
		/// </summary>
		public override void WriteByte(byte value)
		{
			NotSupported("WriteByte");
		}

		/// <summary>
		/// Writing is not supported, all calls go here
		/// </summary>
		private void NotSupported(string callName)
		{
			// The message names the concrete subclass, e.g. "SubRangeReadStream.Write is not
			// supported on Read only streams".
			throw new NotSupportedException(this.GetType().Name + "." + callName
			                                + " is not supported on Read only streams");
		}
	}
}
