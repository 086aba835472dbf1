using System.Text;
using System.Web;

namespace Meldanix.Types
{
	/// <summary>
	/// URL encoding of names and values, as HttpUtility does it.
	/// </summary>
	public static class UrlUtility
	{
		public static string UrlEncode(string value)
		{
			return HttpUtility.UrlEncode(value);
		}

		public static string UrlEncode(string value, Encoding encoding)
		{
			return HttpUtility.UrlEncode(value, encoding);
		}

		public static string UrlDecode(string value)
		{
			return HttpUtility.UrlDecode(value);
		}
	}
}
