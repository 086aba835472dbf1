using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Meldanix.Applications.Web.UI;
using Meldanix.Localization;

namespace Meldanix.Applications.Web.Utilities
{
	/// <summary>
	/// Provides strings manager functionality to all pages that need it.
	/// </summary>
	/// <remarks>
	/// Only <see cref="IVisitablePage"/> pages can use this resource as visitors are required
	/// to restrict usage. This class should never be used directly; it is only a helper class
	/// to the <see cref="ClientStringsVisitor"/> class.
	/// </remarks>
	public class ClientStringsManager : PageVisitor
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="p"/> is <see langword="null"/>.</exception>
		protected ClientStringsManager(IVisitablePage p) : base(p)
		{
			// Subscribes for the page lifetime; OnUnload removes this handler.
			Page.PreRender += new EventHandler(Page_PreRender);
		}

		/// <summary>
		/// <para>Gets or creates a <see cref="ClientStringsManager"/> to be used by the specified
		/// page.</para>
		/// </summary>
		/// <param name="p">Page that needs a <see cref="ClientStringsManager"/>.</param>
		/// <returns>A <see cref="ClientStringsManager"/> for the specified page.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="p"/> is <see langword="null"/>.</exception>
		public static ClientStringsManager Get(IVisitablePage p)
		{
			// One manager per page: GetInstance returns the one already attached to the page, if
			// any.
			ClientStringsManager csm = GetInstance(p, typeof(ClientStringsManager)) as ClientStringsManager;

			if( csm == null )
			{
				csm = new ClientStringsManager(p);
			}

			return csm;
		}

		/// <summary>
		/// Ensures that the specified string is available on the client.
		/// </summary>
		/// <param name="key"></param>
		/// <exception cref="ArgumentNullException"><paramref name="key"/> is <see langword="null"/>.</exception>
		public void Ensure(string key)
		{
			Ensure(key, 0);
		}

		/// <summary>
		/// Ensures that the specified string is available on the client.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="parameterCount">The number of parameters that the client should expect to be provided for formatting.</param>
		/// <exception cref="ArgumentNullException"><paramref name="key"/> is <see langword="null"/>.</exception>
		public void Ensure(string key, int parameterCount)
		{
			// The first registration of a key wins, so a later call with a different
			// parameterCount is ignored.
			if( !ClientStrings.Contains(key) )
			{
				ClientStrings[key] = parameterCount;
			}
		}

		/// <summary>
		/// Named event handler used to clean up working references to prevent memory leaks.
		/// </summary>
		/// <param name="sender"><see cref="Page_PreRender"/> parameter.</param>
		/// <param name="e"><see cref="Page_PreRender"/> parameter.</param>
		protected override void OnUnload(object sender, System.EventArgs e)
		{
			// make sure we remove the prerender event handler
			Page.PreRender -= new EventHandler(Page_PreRender);

			// forward on to parent
			base.OnUnload (sender, e);
		}

		/// <summary>
		/// The id of the xml tag which will contain the scripts xml document.
		/// </summary>
		private const string XmlClientID = "ClientStringsXml";

		/// <summary>
		/// Gets the strings set which are required by the client.
		/// </summary>
		protected virtual Hashtable ClientStrings
		{
			get
			{
				if( m_clientStrings == null )
				{
					m_clientStrings = new Hashtable();
				}

				return m_clientStrings;
			}
		}

		/// <summary>
		/// Returns the list of parameters as expected by the actual <see cref="Strings.GetString(string, object[])"/> function.
		/// </summary>
		/// <param name="count"></param>
		/// <returns></returns>
		private string[] GetParameters(long count)
		{
			// Count 3 gives {"%1","%2","%3"}, so the localized text keeps placeholders for the
			// client-side format() to fill in.
			string[] parameters = new string[count];

			for( int x = 1; x <= count; ++x )
			{
				parameters[ x - 1 ] = "%" + x;
			}

			return parameters;
		}

		/// <summary>
		/// Register for all of our client side script support.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_PreRender(object sender, EventArgs e)
		{
			// make sure we write out all the strings we want to use on the client side
			RegisterStringsClientBlock();
		}

		/// <summary>
		/// Registers the string file with the client.
		/// </summary>
		private void RegisterStringsClientBlock()
		{
			StringBuilder clientStringsXml = new StringBuilder(1500);

			// The XML island has to come before the script, because getString reads it by id at
			// call time.
			WriteStringsXml(clientStringsXml);
			WriteStringsScript(clientStringsXml);

			string key = typeof(ClientStringsManager).ToString();
			string script = clientStringsXml.ToString();

			// The key is fixed per type, so each page gets exactly one strings block.
			RegistrationManager.Get(Page).RegisterClientValue(key, script);
		}

		private void WriteStringsScript(StringBuilder clientStringsXml)
		{
			// Each format() call replaces only the first occurrence of each %n. getString returns
			// null for empty text and falls back to the key itself when no matching node exists.
			clientStringsXml.AppendFormat(@"
<script type=""text/javascript"">
    //<![CDATA[
	var strings = (function()
	{{
		function createFormatter(strValue)
		{{
			return function()
			{{
				var strResult = strValue.toString();
				for (var nArgIndex = 0; nArgIndex < arguments.length; nArgIndex++)
				{{
					var strRegexText = ""%"" + (nArgIndex + 1).toString();
					var strArgValue = arguments[nArgIndex];

					strResult = strResult.replace(new RegExp(strRegexText), strArgValue);
				}}

				return strResult;
			}}
		}}

		function createString(strValue)
		{{
			var strObject = null;
			if (strValue)
			{{
				strObject = new String(strValue);
				strObject.format = createFormatter(strObject);
			}}

			return strObject;
		}}

		function getString(strKey)
		{{
			var oXml = $OB.getXmlDocument(document.getElementById(""{0}"").innerHTML);
			var oStringNode = oXml.selectSingleNode(""strings/string[@key='"" + strKey + ""']"");
			var strValue = oStringNode ? oStringNode.text : strKey;
			return createString(strValue);
		}}

		return {{ getString : getString }};
	}})();
    //]]>
</script>
", XmlClientID);
		}

		private void WriteStringsXml(StringBuilder clientStringsXml)
		{
			// create the xml writer
			using (var strWriter = new StringWriter(clientStringsXml))
			using (var xtWriter = new XmlTextWriter(strWriter))
			{
				xtWriter.Formatting = Formatting.Indented;
				xtWriter.WriteStartElement("xml");
				xtWriter.WriteAttributeString("id", XmlClientID);
				// A hidden element whose innerHTML is parsed again on every getString call.
				xtWriter.WriteAttributeString("style", "display:none");

				// add the localized strings with their parameter placeholders
				xtWriter.WriteStartElement("strings");
				foreach( string key in ClientStrings.Keys )
				{
					// Stored counts are ints, and they are widened to long for GetParameters.
					string[] parameters = GetParameters( Convert.ToInt64(ClientStrings[ key ], CultureInfo.InvariantCulture) );

					xtWriter.WriteStartElement("string");
					xtWriter.WriteAttributeString("key", key);
					xtWriter.WriteString(Strings.GetString(key, parameters));
					xtWriter.WriteEndElement();
				}
				xtWriter.WriteEndElement();
				xtWriter.WriteEndElement();
			}
		}

		/// <summary>
		/// Hash of all the client strings which are mapped to their expected parameter count.
		/// </summary>
		private Hashtable m_clientStrings = null;
	}
}
