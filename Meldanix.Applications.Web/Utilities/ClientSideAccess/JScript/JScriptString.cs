using System;
using System.Text;

namespace Meldanix.Applications.Web.Utilities.ClientSideAccess.JScript
{
	/// <summary>
	/// Represents a JScript equivalent of the .NET Framework primitive String
	/// type.
	/// </summary>
	public class JScriptString
	{
		private string m_value;

		/// <summary>
		/// Convenience Method for converting a raw .NET string
		/// into a JScript escaped string ready for output to client-side
		/// code.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string Encode(string value)
		{
			// Output is wrapped in double quotes, and CR, LF, tab, quote and backslash are
			// escaped. Any other character, including '<' and a single quote, is copied as it is.
			// A null value throws.
			StringBuilder encoded = new StringBuilder("\"");
			foreach (char character in value)
			{
				string replChar = null;
				switch (character)
				{
					case '\r':
						replChar = "\\r";
						break;
					case '\n':
						replChar = "\\n";
						break;
					case '\t':
						replChar = "\\t";
						break;
					case '"':
						replChar = "\\\"";
						break;
					case '\\':
						replChar = "\\\\";
						break;
					default:
						replChar = character.ToString();
						break;
				}
				encoded.Append(replChar);
			}
			encoded.Append("\"");
			return encoded.ToString();
		}

		/// <summary>
		/// Initializes a JScriptString from a normal .NET "String"
		/// </summary>
		/// <param name="value"></param>
		public JScriptString(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Converts this string to JScript marked up output
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return Encode(m_value);
		}
	}
}
