using System;
using System.Collections;
using System.IO;

namespace Meldanix.ServiceHandler.ArchiveLink
{
	/// <summary>
	/// This is the base class used to house non-multipart form/data and
	/// multipart form/data requests.
	/// </summary>
	public class MultipartBase : IDisposable
	{
		#region Local Fields
		private Headers _headers;
        private MemoryStream _memStream;
		private bool _disposed = false;
		#endregion Local Fields

		#region Constructors
		/// <summary>
		/// ContentLength and ContentType are set here so that both header items always exist. Their
		/// getters cast and dereference them without a null check.
		/// </summary>
		public MultipartBase() 
		{
			_headers = new Headers();
			_memStream = new MemoryStream();
			ContentLength = 0;
			ContentType = "";
		}//end ()
		#endregion Constructors

		#region Properties
		public Hashtable Headers 
		{
			get { return _headers; }
		}//end Headers


		public virtual byte[] Body
		{ 
			get 
			{ 
				_memStream.Flush();
				return _memStream.ToArray(); 
			} 
			set 
			{ 
				// The comparison is exact and case-insensitive, so a type with parameters attached
				// would not block the write. Writes add to the body; they do not replace it.
				if(ContentType.ToUpper().CompareTo("MULTIPART/FORM-DATA") == 0) 
				{
					throw new ArchiveLinkException(ArchiveLinkStatus.INTERNAL_SERVER_ERROR, 
						"Cannot set body data.  Content type is either not set or is a multipart/form.");
				}//end if

				_memStream.Write(value, 0, value.Length);
			} 
		}//end Body


		public int ContentLength
		{
			get 
			{ 
				// Parses the header text as produced by HeaderItem.ToString, for example "512". A
				// header with an "=" part or several values would make this throw.
				return Convert.ToInt32(((HeaderItem)Headers["CONTENT-LENGTH"]).ToString()); 
			}
			set 
			{
				HeaderItem headerItem = (HeaderItem)Headers["CONTENT-LENGTH"];

				// did not find a content-length header, so create one
				if( headerItem == null )
				{
					headerItem = new HeaderItem();
					headerItem.Name = "CONTENT-LENGTH";
					// The number is stored as a value key; see HeaderItem.
					headerItem.Values.Add(value.ToString(), "");
					this.Headers.Add(headerItem.Name, headerItem);
				}
				else
				{
					headerItem.Values.Clear();
					headerItem.Values.Set(value.ToString(), "");
				}//end else
			}
		}//end ContentLength


		public string ContentType
		{ 
			get 
			{ 
				HeaderItem headerItem = (HeaderItem)Headers["CONTENT-TYPE"];
				string ctype = "";

				// An empty header returns "" rather than throwing, so callers can compare without
				// a null check.
				if(headerItem.Values.Keys.Count > 0) 
				{
					ctype = headerItem.Values.Keys[0];
				}//end if
				
				return ctype;
			}//end get
			set 
			{ 
				HeaderItem headerItem = (HeaderItem)Headers["CONTENT-TYPE"];

				// did not find a content-type header, so create one
				if( headerItem == null )
				{
					headerItem = new HeaderItem("CONTENT-TYPE", value.ToString());
					this.Headers.Add(headerItem.Name, headerItem);
				}
				else
				{
					headerItem.Values.Clear();
					headerItem.Values.Set(value.ToString(), "");
				}//end else
			}//end set
		}//end ContentType
		#endregion Properties

		#region Dispose Pattern
		/// <summary>
		/// Implementation of Dispose pattern
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}//end Dispose()


		protected virtual void Dispose(bool disposing)
		{
			// Disposing a second time is ignored; the memory stream is released only once.
			if(!this._disposed)
			{
				if(disposing)
				{
					// Dispose of disposable things here...
					if(_memStream != null)
					{
						_memStream.Dispose();
						_memStream = null;
					}//end if
				}
				_disposed = true;
			}//end if
		}//end Dispose()
		#endregion Dispose Pattern
	}//end class
}//end namespace Meldanix.ServiceHandler.ArchiveLink
