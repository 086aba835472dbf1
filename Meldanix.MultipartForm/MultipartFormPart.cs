/*
 * Models one part of a multipart body. It adds the path of a file that caches the part's content,
 * and reads Charset and Version from its headers.
 */
using System;

namespace Meldanix.MultipartForm
{
	/// <summary>
	/// Summary description for MultipartForm.
	/// </summary>
	public class MultipartFormPart : MultipartBase
	{
		public MultipartFormPart()
			:base()
		{	
			// GetTempFileName creates an empty file on disk, so every part that is built leaves
			// one file.
			_cachedFilePath = System.IO.Path.GetTempFileName();
		}

		public string CachedFileLocation
		{
			get
			{
				return _cachedFilePath;
			}
			set
			{
				_cachedFilePath = value;
			}
		}

		public string Charset
		{
			get
			{
				HeaderItem val = (HeaderItem)this.Headers[Strings.CHARSET];

				string s = "";
				// Returns "" when the header is absent or empty. The first key is the value,
				// because HeaderItem stores its tokens as keys.
				if(val != null && val.Values.Keys.Count > 0)
				{
					s = val.Values.Keys[0];
				}
				
				return s;
			}
		}

		public string Version
		{
			get
			{
				HeaderItem val = (HeaderItem)this.Headers[Strings.VERSION];

				string s = "";
				if(val != null && val.Values.Keys.Count > 0)
				{
					s = val.Values.Keys[0];
				}

				return s;
			}
		}

		public class Strings
		{
			// constants for string comparisons
			public const string CHARSET = "CHARSET";
			public const string VERSION = "VERSION";
		}

		/// <summary>
		/// This initializer runs before the constructor body, so the temp path replaces "".
		/// </summary>
		private string _cachedFilePath="";
	}
}
