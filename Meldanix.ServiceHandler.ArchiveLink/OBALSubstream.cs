using System;
using System.IO;

namespace Meldanix.ServiceHandler.ArchiveLink
{
	/// <summary>
	/// Summary description for OBALSubstream.
	/// </summary>
	public class OBALSubstream : IDisposable
	{
		#region Local Fields
		private Stream _baseStream;
		private int _fromOffset;
		private int _toOffset = -1;
		private int _currentPosition;
		private bool _isDisposed;
		#endregion Local Fields

		#region Constructors
		/// <summary>
		/// A toOffset of -1 means the range runs to the last byte. Larger values are clamped to the
		/// stream length. Convert.ToInt32 throws for streams above 2 GB.
		/// </summary>
		public OBALSubstream(Stream stream, int fromOffset, int toOffset) 
		{
			_baseStream = stream;

			//Need to guard against b/c of errors we were seeing with VERY large files
			if(toOffset == -1) 
			{
				//Special "TO" of EOF code.
				_toOffset = Convert.ToInt32(_baseStream.Length) - 1;
			}//end if
			else 
			{
				_toOffset = toOffset;

				//Guard against overflow
				if(_toOffset >= Convert.ToInt32(_baseStream.Length)) 
				{
					_toOffset = Convert.ToInt32(_baseStream.Length) - 1;	
				}//end if
			}//end else
			
			_fromOffset = fromOffset;
			_baseStream.Seek(fromOffset, SeekOrigin.Begin);
			_currentPosition = fromOffset;
		}//end ()
		#endregion Constructors

		#region Methods
		/// <summary>
		/// Read a certain number of bytes from the base stream
		/// </summary>
		/// <param name="length"></param>
		/// <returns></returns>
		public byte[] Read(int length) 
		{
			//Verify that we do not read past the range that we are allowed to
			if(_currentPosition + length > _toOffset) 
			{
				// Limits the read to the inclusive range. For example, with from=0, to=99,
				// position=64 and length=64, it reads 36 bytes.
				length = _toOffset - _currentPosition + 1;
				_currentPosition = _toOffset; //eof now
			}//end if
			else 
			{
				_currentPosition += length;
			}//end else

			byte[] buffer = new byte[length];
			// Reads repeatedly until the buffer is full or the base stream ends.
			int totalRead = 0;
			while(totalRead < length) 
			{
				int bytesRead = _baseStream.Read(buffer, totalRead, length - totalRead);
				if(bytesRead <= 0) 
				{
					break;
				}//end if
				totalRead += bytesRead;
			}//end while

			return buffer;
		}//end Read()
		#endregion Methods
	
		#region Properties
		public int Size 
		{
			// The bounds are inclusive: from=10 and to=19 gives a Size of 10.
			get { return Math.Abs(_toOffset - _fromOffset) + 1; } //w/ overflow detection   
		}//end Size
		#endregion Properties

		#region Dispose Pattern
		protected virtual void Dispose(bool disposing) 
		{
			if(!this._isDisposed) 
			{
				if(disposing)
				{
					// Closes the underlying stream, so the range owns it.
					_baseStream.Close();
				}//end if
				_isDisposed = true;
			}//end if
		}//end Dispose()


		public void Dispose() 
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}//end Dispose()
		#endregion Dispose Pattern
	}//end class
}//end namespace Meldanix.ServiceHandler.ArchiveLink
