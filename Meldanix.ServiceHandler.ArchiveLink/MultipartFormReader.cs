using System;
using System.IO;
using System.Text;
using System.Collections.Specialized;

namespace Meldanix.ServiceHandler.ArchiveLink
{
	/// <summary>
	/// This class is used to handle the multipart form posts from clients to 
	/// the ArchiveLink Service Handler.
	/// </summary>
	public class MultipartFormReader
	{
		#region Constants
		/// <summary>
		/// The value ReadChar returns as a char when PeekChar gives -1 after a cast.
		/// </summary>
		private const char EOF_CHAR = (char)0xFFFF;
		#endregion Constants

		#region Embedded Object Definitions
		/// <summary>
		/// Used to track which part of the form is being processed when using the ReadParts() method.
		/// </summary>
		private enum ReaderState
		{ 
			InDocumentHeader, 
			InDocumentBody, 
			InPartHeader, 
			InPartBody, 
			LookingForBoundary, 
			Complete 
		};
		#endregion Embedded Object Definitions

		#region "shared data"
		private static char[] colonDelimiter = { ':' };
		private static char[] semicolonDelimiter = { ';' };
		private static char[] equalDelimiter = { '=' };
		#endregion "shared data"

		#region Constructor
		public MultipartFormReader()
		{
		}//end MultipartFormReader()
		#endregion Constructor

		#region "private methods"
		/// <summary>
		/// This method parses the header from the incoming message.
		/// </summary>
		/// <param name="line"></param>
		/// <returns></returns>
		private static HeaderItem ParseHeaderLine(string line)
		{
			// An empty line returns null. Callers reach this only for non-empty lines.
			HeaderItem hItem = null;

			if( line.Length > 0 )
			{
				// Splits on the first colon only, so a value that contains ':' is kept whole.
				string[] tokens = line.Split(colonDelimiter, 2);

				if( tokens.Length < 1 )
					throw new System.Exception("Malformed header line.");

				hItem = new HeaderItem();
				hItem.Name = tokens[0];

				// Is there a value attribute for this header key?
				if( tokens.Length > 1 )
				{
					string[] vals = tokens[1].Split(semicolonDelimiter);

					foreach( string val in vals )
					{
						string[] pair = val.Split(equalDelimiter);

						string strKey = "";
						string strVal = "";

						if( pair.Length != 0 )
						{
							//then must have been an '='
							strKey = pair[0];
							if( pair.Length > 1)
								strVal = pair[1];
						}
						// Duplicate keys are merged by NameValueCollection into a comma-separated
						// value.
						hItem.Values.Add(strKey.Trim(), strVal.Trim());
					}
				}
			}
			return hItem;
		}//end ParseHeaderLine()


		/// <summary>
		/// Parses a request header value given separately from its name, for example
		/// "multipart/form-data; boundary=abc" gives the keys "multipart/form-data" and
		/// "boundary"="abc".
		/// </summary>
		private static HeaderItem ParseHeader(string keyname, string data)
		{
			HeaderItem hItem = new HeaderItem();
			hItem.Name = keyname;

			string[] vals = data.Split(semicolonDelimiter);
			foreach( string val in vals )
			{
				string[] pair = val.Split(equalDelimiter);

				string strKey = "";
				string strVal = "";

				if( pair.Length != 0 )
				{
					//then must have been an '='
					strKey = pair[0];
					if( pair.Length > 1 )
						strVal = pair[1];
				}
				hItem.Values.Add(strKey.Trim(), strVal.Trim());
			}
			return hItem;
		}//end ParseHeader()


		/// <summary>
		/// Reads the parts of an incoming multipart form post from the reader.
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="boundary"></param>
		/// <returns></returns>
		public static MultipartFormPartList ReadParts(ref BinaryReader reader, string boundary)
		{
			// The parser starts by scanning for the first boundary, so any preamble text is
			// skipped.
			ReaderState state = ReaderState.LookingForBoundary;
			MultipartFormPartList parts = new MultipartFormPartList();
			MultipartFormPart part = null;
			string line = null;

			while(state != ReaderState.Complete)
			{
				switch(state)
				{
					//--------------------------------------------------------------
					case ReaderState.LookingForBoundary:
						//--------------------------------------------------------------
					
						//See if this is the boundary
						bool foundBoundary = false;

						// Lines that are not boundaries are thrown away until a boundary or the
						// end of the stream is found.
						while((line = getNextLine(reader)) != null)
						
						{
							//Reset each time for abnormal values such as empty body w/ length 0
							part = new MultipartFormPart();

							// Matches both plain and closing boundaries by prefix. A boundary at
							// the very end of the stream completes the parse.
							if(line.StartsWith("--" + boundary))
							{
								//Is there anymore content from the reader?
								if(reader.PeekChar() == -1) 
								{
									state = ReaderState.Complete;
									break;
								}//end if
								else 
								{
									state = ReaderState.InPartHeader;
									foundBoundary = true;
									break;
								}//end else
							}
						}//end while

						//NOTE: This has to occur outside the while loop above.  If it's inside
						//the while loop when it wraps around it resets the parts for the form
						//which causes the response to have no parts.
						if(!foundBoundary)
						{
							//Abort, no more data or no boundary.
							state = ReaderState.Complete; 
						}//end if
						
						break;

					//--------------------------------------------------------------
					case ReaderState.InPartHeader:
						//--------------------------------------------------------------
						//Process the header in this new part according to
						//http://www.faqs.org/rfcs/rfc1867.html
						//Essentially, Part 1 of a data stream is as follows:
						//--[dfsklj934SDGFsdlkngA]
						//content-disposition: form-data; name="file1"; filename="test1.xml"

						line = getNextLine(reader);

						// Header lines continue until the blank line. Reaching the end of the
						// stream here gives null and would throw.
						while(line.Length != 0)
						{
							//Get the line and parse it.
							HeaderItem hItem = ParseHeaderLine(line);

							//Look for the ContentType
							if(hItem.Name.ToUpper().CompareTo("CONTENT-TYPE") == 0) 
							{
								// Content type and length are stored through the typed properties;
								// all other headers are stored by name.
								part.ContentType = hItem.Values.Keys[0];
							}//end if
							else if (hItem.Name.ToUpper().CompareTo("CONTENT-LENGTH") == 0) 
							{
								part.ContentLength = Convert.ToInt32(hItem.Values.Keys[0]);

							} 
							else 
							{
								//Add each line to the header list
								part.Headers.Add(hItem.Name, hItem);
							}//end else

							//Continue to run through the rest of the lines at the top
							line = getNextLine(reader);
						}//end while

						//Move on to the part body
						state = ReaderState.InPartBody;

						break;

					//--------------------------------------------------------------
					case ReaderState.InPartBody:
						//--------------------------------------------------------------
						//Empty line.  Now we are in the Content Body for this Multipart form part
						int actualLength = Convert.ToInt32(((HeaderItem)part.Headers["CONTENT-LENGTH"]).ToString());

						// Rejects negative lengths and, when the stream can seek, lengths longer
						// than the remaining bytes, before any buffer is allocated.
						if(actualLength < 0 
							|| (reader.BaseStream.CanSeek 
								&& actualLength > reader.BaseStream.Length - reader.BaseStream.Position))
							throw new ArchiveLinkException(ArchiveLinkStatus.BAD_REQUEST, 
								"Content does not match content length.");

						byte[] bytes = new byte[actualLength];
				
						// A single Read may return fewer bytes than asked; a short read is treated
						// as a malformed request.
						int byteCnt = reader.Read(bytes, 0, bytes.Length);

						if(byteCnt < actualLength)
							throw new ArchiveLinkException(ArchiveLinkStatus.BAD_REQUEST, 
								"Content does not match content length.");

						part.Body = bytes;

						//Add the part to the collection
						parts.Add(part);

						//Move on to looking for the next boundary value from the input stream
						state = ReaderState.LookingForBoundary;

						break;
				}//end switch
			}//end while

			return parts;
		}//end ReadParts()


		/// <summary>
		/// This method will retrieve the next text line from the data stream. 
		/// Data stream is handled as an array of bytes.
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		private static string getNextLine(BinaryReader reader)
		{
			StringBuilder sb = new StringBuilder(32);
			bool FStreamEnded = false;

			try 
			{
				while(true)
				{
					// ReadChar decodes characters with the reader's encoding. Lengths counted in
					// bytes only match when each character takes one byte.
					char ch = reader.ReadChar();
					// Only CR followed by LF ends a line. A CR on its own is kept in the text.
					if(ch == '\r' && (UInt16)reader.PeekChar() == 0x0A)
					{
						reader.ReadChar();
						break;
					}//end if

					sb.Append(ch);
				}//end while
			}//end try
			catch(EndOfStreamException) 
			{
				FStreamEnded = true;
			}//end catch

			// An empty buffer at the end of the stream means there are no more lines (null);
			// otherwise it is a blank line ("").
			if(sb.Length == 0) 
			{
				if(FStreamEnded) 
				{
					return null; //EOF
				}//end if

				return ""; //Empty line
			}//end if

			return sb.ToString();
		}//end getNextLine()
		#endregion "private methods"

		#region "public methods"
		/// <summary>
		/// Reads the multi-part/form data from the request into the MultipartForm object
		/// Read should be called for the original post from the Terminal to get the boundary value
		/// from the post header.
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="Headers"></param>
		/// <returns></returns>
		public static MultipartForm Read(ref BinaryReader reader, NameValueCollection Headers)
		{	
			MultipartForm ret = null;
			MultipartForm form = null;
			try
			{
				//Create the object
				form = new MultipartForm();

				// The content type and content length go into the typed properties, which also set
				// the boundary. Every other request header is copied as-is.
				foreach(string key in Headers.Keys) 
				{
					HeaderItem hItem = ParseHeader(key, Headers[key]);

					//Look for the ContentType
					if(hItem.Name.ToUpper().CompareTo("CONTENT-TYPE") == 0) 
					{
						form.ContentType = hItem.Values.Keys[0];
						// This is null if there is no boundary parameter, so the part scan would
						// look for lines starting with "--".
						form.Boundary = hItem.Values[MultipartForm.Strings.BOUNDARY];
					}//end if
					else if (hItem.Name.ToUpper().CompareTo("CONTENT-LENGTH") == 0) 
					{
						form.ContentLength = Convert.ToInt32(hItem.Values.Keys[0]); 
					}//end if
					else 
					{
						//Add each line to the header list
						form.Headers.Add(hItem.Name, hItem);
					}//end else
				}//end foreach

				//Get the Content-Length and Content-Type from the header 
				int contentLength = Convert.ToInt32(((HeaderItem)form.Headers["CONTENT-LENGTH"]).ToString());
				
				if(form.ContentType.ToUpper().CompareTo("MULTIPART/FORM-DATA") == 0) 
				{
					form.LoadParts(ref reader);
				}
				else 
				{
					// Reads the whole base stream from the start of the buffer. This assumes the
					// reader is at position 0 and the length fits in an int.
					int length = (int)reader.BaseStream.Length;
					byte[] bytes = new byte[length];
					reader.Read(bytes, 0, length);
					form.Body = bytes;
				}//end else

				//All's well.  Return the newly created form
				ret = form;
				
				//Force this not to dispose of "form" when finally
				//block executes
				form = null;
			}//end try
			finally 
			{
				// The form is only non-null here when an exception was thrown, so a failed read
				// never leaks the memory stream.
				if(form != null) 
				{
					form.Dispose();
				}//end if
			}//end finally

			return ret;
		}//end Read()

		#endregion "public methods"

	}//end MultipartFormReaderclass
}//end namespace Meldanix.ServiceHandler.ArchiveLink
