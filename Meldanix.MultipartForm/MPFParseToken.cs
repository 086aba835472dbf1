using System;
using System.Collections.Specialized;
using System.IO;

namespace Meldanix.MultipartForm
{
	/// <summary>
	/// Summary description for MultipartParserHolder.
	/// </summary>
	public class MPFParseToken : IDisposable
	{
		// constructor
		public MPFParseToken(NameValueCollection Headers)
		{
			foreach(string key in Headers.Keys)
			{
				HeaderItem parsedItem = ParseHeader(key, Headers[key]);

				if(parsedItem.Name.ToUpper().CompareTo(MultipartForm.Strings.CONTENTTYPE) == 0)
				{
					this.Form.ContentType = parsedItem.Values.Keys[0];				
					string boundary = parsedItem.Values[MultipartForm.Strings.BOUNDARY];
					this.Form.Boundary = boundary == null ? null : boundary.Trim('"');
				}
				else if(parsedItem.Name.ToUpper().CompareTo(MultipartForm.Strings.CONTENTLENGTH) == 0)
				{
					this.Form.ContentLength = Convert.ToInt32(parsedItem.Values.Keys[0]);
				}
				else
				{
					this.Form.Headers.Add(parsedItem.Name,parsedItem);
				}
			}
            //All parsing from here on will be for the MIME payload and not the headers.
			_currentState = ReaderState.LookingForBoundary;
		}
		#region Properties
		public ReaderState State
		{
			get
			{
				return _currentState;
			}
			set
			{
				_currentState = value;
			}
		}

		public MultipartForm Form
		{
			get
			{
				return _currentForm;
			}
			set
			{
				_currentForm = value;
			}
		}

		public MultipartFormPart CurrentPart
		{
			get
			{
				return _currentPart;
			}
			set
			{
				_currentPart = value;
			}
		}

		public string CurrentLine
		{
			get
			{
				return _currentLine;
			}
			set
			{
				_currentLine = value;
			}
		}
        #endregion
        #region public methods
        public void NewWriter()
        {
            CloseCurrentWriter();
            this._remainingBytes = _currentPart.ContentLength;
            _currentStream = File.Open(CurrentPart.CachedFileLocation, FileMode.Create);
            _currentWriter = new BinaryWriter(_currentStream);
        }

		// All the real work is done here.
		// Call this function to write a byte array to the current writer.  If this function call finishes a file,
		// then a byte array will be returned for the next writer to write to.
		public byte[] WriteData(byte[] data)
		{
			// return this data so it can be used for the next writer.
			byte[] returnVal = new byte[0];

			// how much to we need in order to complete writing the file
			int bytesRead = this._remainingBytes;

			// how much can we write between data.Length and _remainingBytes
			// always subtract since a negative number here would mean we're not finished reading
			this._remainingBytes -= data.Length;

			if(this._remainingBytes > 0) // so this is data for the file, just write to stream now
			{
				_currentWriter.Write(data);
			}
			else // this single array could have multiple requests in it.  handle it here
			{
				// New scope to make sure this object is removed
				using(MemoryStream currentStream = new MemoryStream(data))
				{
					//new scope to make sure this object is removed
					using(BinaryReader reader = new BinaryReader(currentStream))
					{
                        //need to read and write the remaining bytes to finish off the current part
                        _currentWriter.Write(reader.ReadBytes(bytesRead));
						// this will return the remaining component of the byte array to be handled by the next chuck recipient
                        returnVal = reader.ReadBytes(data.Length - bytesRead);
					}
				}
            }

			return returnVal;
		}

        #endregion

        #region IDisposable Member
        public void Dispose()
        {
            // Call the Dispose method of this class.
            // This will Dispose all resources currently held by this class.
            Dispose(true);
            // Notify the garbage collector not to
            // call the finalize method since
            // any necessary cleanup has already been done.
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Member

        // from the MSDN doc.  Allows you to start using "using"
        protected virtual void Dispose(bool disposing)
        {
            CloseCurrentWriter();
            _currentForm.Dispose();
        }

        #region Private methods
        void CloseCurrentWriter()
		{
			if(_currentWriter != null)
			{
				_currentWriter.Dispose();
				this._currentWriter = null;
				this._currentStream = null;
			}
		}

		private static HeaderItem ParseHeader(string keyname, string data)
		{
			HeaderItem item = new HeaderItem();
			item.Name = keyname;

			string[] parts = data.Split(semicolonDelimiter);

			foreach(string part in parts)
			{
				string[] nameVal = part.Split(equalDelimiter, 2);
				string name = "";
				string val = "";

				if(nameVal.Length > 0)
				{
					name = nameVal[0];

					if(nameVal.Length > 1)
					{
						val += nameVal[1];
					}
				}

				item.Values.Add(name.Trim(), val.Trim());
			}

			return item;
		}
		#endregion

		#region Inner classes
        //Switch between the following cases
		public enum ReaderState
		{
            InDocumentHeader, InDocumentBody, InPartHeader, InPartBody, LookingForBoundary, Complete
        }
		#endregion Inner classes

		#region Privacy
		private ReaderState _currentState = ReaderState.InDocumentHeader;
		private MultipartForm _currentForm = new MultipartForm();
		private MultipartFormPart _currentPart = null;
		private FileStream _currentStream = null;
		private BinaryWriter _currentWriter = null;
		private int _remainingBytes = 0;

		private string _currentLine="";

		private static Char[] semicolonDelimiter = {';'};
		private static Char[] equalDelimiter = {'='};
		#endregion
	}
}
