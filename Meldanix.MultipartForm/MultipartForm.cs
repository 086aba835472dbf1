/*
 * Models a whole multipart form: a list of parts and the boundary string that separates them, on
 * top of the base header table.
 */
using System.Web;

namespace Meldanix.MultipartForm
{
	/// <summary>
	/// Summary description for MultipartForm.
	/// </summary>
	public class MultipartForm : MultipartBase
	{
		private MultipartFormPartList _parts;
		private string _boundary;

		public MultipartForm()
			:base()
		{
			_parts = new MultipartFormPartList();
			// Fixed default boundary, used until Boundary is assigned.
			_boundary = "TkJsdjk3jsSfsdkdljfqwertyQuertyklsdfslkj";
		}

		public MultipartFormPartList Parts
		{
			get
			{
				return _parts;
			}
		}

		public void AddPart(MultipartFormPart part)
		{
			_parts.Add(part);
		}

		public string Boundary
		{
			get
			{
				return _boundary;
			}
			set
			{
				_boundary = value;
			}
		}

		/// <summary>
		/// The names are upper-case, yet they still find mixed-case keys such as "Content-Type",
		/// because Headers ignores case.
		/// </summary>
		public class Strings
		{
			// constants for string comparisons
			public const string MULTIPARTFORMDATA = "MULTIPART/FORM-DATA";
			public const string CONTENTTYPE = "CONTENT-TYPE";
			public const string CONTENTLENGTH = "CONTENT-LENGTH";
			public const string BOUNDARY = "BOUNDARY";
			public const string CHARSET = "CHARSET";
			public const string VERSION = "VERSION";
		}
	}
}
