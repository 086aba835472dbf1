/*
 * Supplies font elements: either every font known to the session's data source, or the one font
 * whose settings are fetched by ID. Both overloads go through FontUtility with
 * session.DataSourceName. The ID overload loads the FontSettings and passes them on as context.
 * Unknown context names give an empty list named Font.
 */
using System;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using Meldanix.Drawing;

namespace Meldanix.Core.Compatibility
{
	internal class FontElementProvider : ElementProvider
	{
		private static string[] _collections = new string[]{"font"};
		private static string[] _contexts = new string[]{"font", "none", ""};

		internal override string[] CollectionTypes
		{
			get
			{
				return FontElementProvider._collections;
			}
		}

		internal override string[] ContextTypes
		{
			get
			{
				return FontElementProvider._contexts;
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Meldanix.Core.Session session, string contextType, long contextID, ElementProviderProperties properties)
		{
			string lowerInvariant = contextType.ToLowerInvariant();
			switch (lowerInvariant)
			{
			case "none":
			case "":
				return this.GetElements<Telement, TelementList>(session, contextType, null, properties);
			case "font":
			{
				// The settings are looked up by data source name and ID and become the context of
				// the object overload.
				FontSettings fontInfo = FontUtility.GetFontInfo(session.DataSourceName, contextID);
				return this.GetElements<Telement, TelementList>(session, contextType, fontInfo, properties);
			}
			default:
				return ElementProvider.MakeList<TelementList>(session, "Font");
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Meldanix.Core.Session session, string contextType, object context, ElementProviderProperties properties)
		{
			TelementList result = ElementProvider.MakeList<TelementList>(session, "Font");
			string lowerInvariant = contextType.ToLowerInvariant();
			switch (lowerInvariant)
			{
			case "none":
			case "":
				// The overload of GetFontInfo that takes no ID returns a sequence of settings, and
				// one element is added per font.
				foreach (FontSettings element in FontUtility.GetFontInfo(session.DataSourceName))
				{
					ElementProviderUtility<Telement, TelementList>.CreateElement(session, element, result);
				}
				break;
			case "font":
			{
				FontSettings fontSettings = (FontSettings)context;
				ElementProviderUtility<Telement, TelementList>.CreateElement(session, fontSettings, result);
				break;
			}
			}
			return result;
		}
	}
}
