using System;
using System.IO;

namespace Meldanix.ServiceHandler.ArchiveLink
{
	/// <summary>
	/// This class is a content multipart/forms-data specialization of the multipart form.  
	/// This will contain a
	/// collection of parts that make up the multipart from.
	/// </summary>
	public class MultipartForm : MultipartBase
	{
		#region Local Fields
		private MultipartFormPartList _parts;
		private string _boundary;
		#endregion Local Fields
		
		#region Constructors
		public MultipartForm()
		{
			_parts = new MultipartFormPartList();
			// This boundary is used unless Read replaces it with the boundary from the request's
			// content type.
			_boundary = "TkJsdjk3jsSfsdkdljfqwertyQuertyklsdfslkj"; //Default boundary
		}//end ()
		#endregion Constructors

		#region Properties
		public MultipartFormPartList Parts 
		{
			get { return _parts; }
		}//end Parts


		public string Boundary 
		{
			get { return _boundary; }
			set { _boundary = value; }
		}//end Boundary


		public override byte[] Body
		{ 
			get 
			{ 
				// Multipart forms build their body from Parts on every read. Any other form
				// returns the bytes that were written to it.
				if(ContentType.ToUpper().CompareTo("MULTIPART/FORM-DATA") == 0)
					return MultipartFormWriter.GetData(this.Parts, this.Boundary);

				return base.Body;
			} 
			set 
			{
				base.Body = value; 
			}
		}//end Body
        

		#endregion Properties

		#region Methods
		/// <summary>
		/// This method reads in all of the test and multipart filea into the 
		/// Forms collection.  If there is a request from the reader to this
		/// procedure that has been opened on a HttpRequest object then the 
		/// stream position will automatically be where it needs to be.  No
		/// need to call the seek method.
		/// </summary>
		/// <param name="reader"></param>
		public void LoadParts(ref BinaryReader reader) 
		{
			// The parts are replaced, not merged, so a second load drops the earlier parts.
			MultipartFormPartList newParts = MultipartFormReader.ReadParts(ref reader, Boundary);
			_parts = newParts;
		}//end LoadParts()
		#endregion Methods

		#region Embedded Classes
		public class Strings
		{
			public const string MULTIPARTFORMDATA = "MULTIPART/FORM-DATA";
			public const string CONTENTTYPE = "CONTENT-TYPE";
			public const string CONTENTLENGTH = "CONTENT-LENGTH";
			public const string BOUNDARY = "BOUNDARY";
		}//end class
		#endregion Embedded Classes
	}//end class	
}//end namespace Meldanix.ServiceHandler.ArchiveLink
