/*
 * Builds URL-encoded form bodies from a NameValueCollection and turns the same fields into an
 * ElementList. createPostDataString walks every key and value, URL-encodes each pair and joins the
 * pairs with '&'. It then appends a bare 'name=' for each checkbox found in the HTML whose name
 * never appeared among the keys. CreatePostDataBytes converts that string to bytes with the same
 * encoding, so the URL escapes and the body share one encoding.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;
using Meldanix.Types;

namespace Meldanix.Unity
{
	internal static class PostDataUtility
	{
	    /// <summary>
	    /// GetValues returns null for a key that holds only null, and this array takes its place so
	    /// the value loops run zero times and no pair or element is made.
	    /// </summary>
	    private static readonly string[] EMPTY_STRING_ARRAY = new string[] { };

		/// <summary>
		/// Matches a whole input tag whose attribute text mentions checkbox anywhere, capturing
		/// everything between 'input' and '&gt;'.
		/// </summary>
		private static Regex _checkBoxRegularExpression = new Regex( @"<\s*input(?<TagContents>[^>]*?checkbox[^>]*?)>", RegexOptions.Singleline | RegexOptions.Compiled | RegexOptions.IgnoreCase );
		/// <summary>
		/// Takes the name attribute value whether it is double-quoted, single-quoted or unquoted up
		/// to whitespace.
		/// </summary>
		private static Regex _nameRegularExpression = new Regex( @"name\s*=\s*(?:(?:""(?<Name>.*?)"")|(?:'(?<Name>.*?)')|(?<Name>\S+))", RegexOptions.Singleline | RegexOptions.Compiled | RegexOptions.IgnoreCase );

		internal static byte[] CreatePostDataBytes( this NameValueCollection formFields, string html, Encoding encoding )
		{
			string postData = createPostDataString( formFields, html, encoding );

			return encoding.GetBytes(postData);
		}

		internal static ElementList ToElementList(this NameValueCollection formFields)
		{
		    if (formFields == null) throw new ArgumentNullException("formFields");

		    ElementList elementList = new ElementList("PostData");

		    foreach (string name in formFields.AllKeys)
		    {
		        string[] nameValuePairs = formFields.GetValues( name ) ?? EMPTY_STRING_ARRAY;

		        foreach ( string value in nameValuePairs )
		        {
		            Element element = new Element();
		            // Each value becomes its own Element, so a key with values 1 and 2 gives two
		            // elements that share the name.
		            element.Properties.Add( "name", name );
		            element.Properties.Add( "value", value );

		            elementList.Add( element );
		        }
		    }

		    return elementList;
		}

		private static string createPostDataString( NameValueCollection formFields, string html, Encoding encoding )
		{
			// Initial capacity only presizes the builder and does not cap it; for example, 3 keys
			// reserve 288 characters.
			StringBuilder stringBuilder = new StringBuilder(formFields.AllKeys.Length * 6 * 16);

			StringCollection checkBoxNames = retrieveCheckboxesOfForm(html);

			foreach ( string name in formFields.AllKeys )
			{
				string[] nameValuePairs = formFields.GetValues( name ) ?? EMPTY_STRING_ARRAY;

				foreach ( string value in nameValuePairs )
				{
					// Fields whose names start with OBWeb, in any case, stay out of the body, but
					// their names still clear a matching checkbox below.
					if ( !name.StartsWith( "OBWeb", StringComparison.OrdinalIgnoreCase ) )
					{
						appendToBuilder( stringBuilder, createEncodedNameValuePair( name, value, encoding ) );
					}
				}

				// A checkbox that already has a value is dropped, so only boxes missing from the
				// form are added as "name=". The comparison is with the raw name, as the HTML
				// name is stored raw.
				if ( checkBoxNames.Contains( name ) ) checkBoxNames.Remove( name );
			}

			foreach ( string checkBoxName in checkBoxNames )
			{
				// These names go in as read from the HTML, without URL encoding, and carry an
				// empty value.
				appendToBuilder( stringBuilder, checkBoxName + "=" );
			}

			return stringBuilder.ToString();
		}

		private static void appendToBuilder( StringBuilder builder, string value )
		{
			// The separator is added only once something is present, so 'a=1' followed by 'b=2'
			// gives 'a=1&b=2' with no leading '&'.
			if ( builder.Length > 0 ) builder.Append( "&" );
			builder.Append( value );
		}

		private static StringCollection retrieveCheckboxesOfForm( string html )
		{
			StringCollection checkBoxNames = new StringCollection();

			if ( string.IsNullOrEmpty( html ) == false )
			{
				MatchCollection checkBoxMatches = _checkBoxRegularExpression.Matches( html );

				foreach ( Match checkBoxMatch in checkBoxMatches )
				{
					// Backslash-escaped quotes are swapped for placeholders so the lazy quoted
					// name pattern does not stop at them, and they are put back once the name is
					// taken.
					string tagContents = checkBoxMatch.Groups["TagContents"].Value.Replace( "\\\"", "&quot;" ).Replace( @"\'", "&tick;" );
					Match nameMatch = _nameRegularExpression.Match( tagContents );

					if ( nameMatch.Success )
					{
						string name = nameMatch.Groups["Name"].ToString().Replace( "&quot;", "\\\"" ).Replace( "&tick;", @"\'" );
						checkBoxNames.Add( name );
					}
				}
			}

			return checkBoxNames;
		}

		private static string createEncodedNameValuePair( string name, string value, Encoding encoding )
		{
			return String.Format( "{0}={1}", UrlUtility.UrlEncode( name, encoding ), UrlUtility.UrlEncode( value, encoding ) );
		}
	}
}
