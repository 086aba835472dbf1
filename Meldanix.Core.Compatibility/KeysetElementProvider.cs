/*
 * Supplies keyset elements from the session's data source, either all keysets or one keyset by ID.
 * The ID overload finds the keyset in Keyset.GetKeysets, fails through Guard when it is absent,
 * and delegates to the object overload, which builds the list. The two overloads treat unknown
 * context names differently: the ID overload throws, while the object overload returns an empty
 * list.
 */
using System;
using Meldanix.Common;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Compatibility
{
	internal class KeysetElementProvider : ElementProvider
	{
		private static string[] _collections = new string[]{"keyset"};
		private static string[] _contexts = new string[]{"keyset", "keywordTypes", "none", ""};

		internal override string[] CollectionTypes
		{
			get
			{
				return KeysetElementProvider._collections;
			}
		}

		internal override string[] ContextTypes
		{
			get
			{
				return KeysetElementProvider._contexts;
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Meldanix.Core.Session session, string contextType, long contextID, ElementProviderProperties properties)
		{
			string lowerInvariant = contextType.ToLowerInvariant();
			switch (lowerInvariant)
			{
			case "keyset":
			{
				Keyset keyset = Keyset.GetKeysets(session.DataSourceName).Find(contextID);
				Guard.VerifyArgumentNotNull<Keyset>(keyset, "Keyset not found with ID: " + contextID.ToString());
				return this.GetElements<Telement, TelementList>(session, contextType, keyset, properties);
			}
			case "keywordtypes":
				// keywordTypes is accepted but is always answered with an empty list, and it never
				// reaches the object overload.
				return ElementProvider.MakeList<TelementList>(session, "Keyword");
			case "none":
			case "":
				return this.GetElements<Telement, TelementList>(session, contextType, null, properties);
			default:
				throw new InvalidOperationException("ContextType is not valid: " + contextType);
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Meldanix.Core.Session session, string contextType, object context, ElementProviderProperties properties)
		{
			// The list is named Keyword. It stays empty for keywordtypes or for any other
			// unmatched name passed here.
			TelementList result = ElementProvider.MakeList<TelementList>(session, "Keyword");
			string lowerInvariant = contextType.ToLowerInvariant();
			switch (lowerInvariant)
			{
			case "none":
			case "":
				foreach (Keyset element in Keyset.GetKeysets(session.DataSourceName))
				{
					ElementProviderUtility<Telement, TelementList>.CreateElement(session, element, result);
				}
				break;
			case "keyset":
			{
				Keyset keyset = (Keyset)context;
				ElementProviderUtility<Telement, TelementList>.CreateElement(session, keyset, result);
				break;
			}
			}
			return result;
		}
	}
}
