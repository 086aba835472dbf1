/*
 * Lists all security keywords of every type through User.GetSecurityKeywords. Only the "none" and
 * empty contexts are recognised, so the ID overload ignores contextID and passes null to the
 * object overload, which wraps each keyword as an element. Any other context name returns an empty
 * list.
 */
using System;

namespace Meldanix.Core.Compatibility
{
	/// <summary>
	/// Provides an ElementProvider implementation to retrieve <see cref="SecurityKeyword"/> objects. 
	/// </summary>
	internal class SecurityKeywordElementProvider : ElementProvider
	{
		/// <summary>
		/// Both the singular and the plural collection name resolve to this provider.
		/// </summary>
		private static string[] _collections = { "securityKeyword", "securityKeywords" };
		private static string[] _contexts = { "none", "" };

		internal override string[] CollectionTypes
		{
			get { return _collections; }
		}

		internal override string[] ContextTypes
		{
			get { return _contexts; }
		}

		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
		{
			// No context object is ever needed, so the ID is not used.
			return GetElements<Telement, TelementList>(session, contextType, null, properties);
		}

		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
		{
			// Initialised with the "SecurityKeyword" collection name before the switch, so
			// unmatched contexts still return a valid empty list.
			TelementList elements = new TelementList();
			((ICompatibleElementList)elements).Initialize(session, "SecurityKeyword");
			switch (contextType.ToLowerInvariant())
			{
				case "":
				case "none":
					// SecurityKeywordType.All requests keywords of every type.
					foreach (SecurityKeyword securityKeyword in User.GetSecurityKeywords(session, Meldanix.Keywords.SecurityKeywordType.All))
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, securityKeyword, elements);
					}
					break;
			}
			return elements;
		}
	}
}
