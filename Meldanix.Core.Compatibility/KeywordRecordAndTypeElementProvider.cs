/*
 * Combines keyword group information and keyword record information for the same context into one
 * list. Each overload creates fresh KeywordRecordTypeElementProvider and
 * KeywordRecordElementProvider instances. It asks each of them for its list using the caller's
 * arguments and copies their elements in through IElementList.Add. Group elements always come
 * before record elements. Checks and errors come from the two inner providers, so a context that
 * either one rejects fails the whole call.
 */
using System;
using System.Collections;
using Meldanix.Public;

namespace Meldanix.Core.Compatibility
{
	internal class KeywordRecordAndTypeElementProvider : ElementProvider
	{
		private static string[] _collections = new string[]{"keywordGroupAndRecordInformation"};
		private static string[] _contexts = new string[]{"Document", "Folder"};

		internal override string[] CollectionTypes
		{
			get
			{
				return KeywordRecordAndTypeElementProvider._collections;
			}
		}

		internal override string[] ContextTypes
		{
			get
			{
				return KeywordRecordAndTypeElementProvider._contexts;
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Meldanix.Core.Session session, string contextType, long contextID, ElementProviderProperties properties)
		{
			KeywordRecordElementProvider keywordRecordElementProvider = new KeywordRecordElementProvider();
			KeywordRecordTypeElementProvider keywordRecordTypeElementProvider = new KeywordRecordTypeElementProvider();
			// The combined list is created with Activator only; it is not passed through MakeList
			// or Initialize as the inner lists are.
			TelementList telementList = Activator.CreateInstance<TelementList>();
			// Record types are read first; the order of these two loops sets the order of the
			// result.
			foreach (Telement current in (IEnumerable)keywordRecordTypeElementProvider.GetElements<Telement, TelementList>(session, contextType, contextID, properties))
			{
				((IElementList)telementList).Add((IElement)current);
			}
			foreach (Telement current2 in (IEnumerable)keywordRecordElementProvider.GetElements<Telement, TelementList>(session, contextType, contextID, properties))
			{
				((IElementList)telementList).Add((IElement)current2);
			}
			return telementList;
		}

		internal override TelementList GetElements<Telement, TelementList>(Meldanix.Core.Session session, string contextType, object context, ElementProviderProperties properties)
		{
			KeywordRecordElementProvider keywordRecordElementProvider = new KeywordRecordElementProvider();
			KeywordRecordTypeElementProvider keywordRecordTypeElementProvider = new KeywordRecordTypeElementProvider();
			TelementList telementList = Activator.CreateInstance<TelementList>();
			// Uses the same order as the ID overload, but passes the already loaded context object
			// to both providers.
			foreach (Telement current in (IEnumerable)keywordRecordTypeElementProvider.GetElements<Telement, TelementList>(session, contextType, context, properties))
			{
				((IElementList)telementList).Add((IElement)current);
			}
			foreach (Telement current2 in (IEnumerable)keywordRecordElementProvider.GetElements<Telement, TelementList>(session, contextType, context, properties))
			{
				((IElementList)telementList).Add((IElement)current2);
			}
			return telementList;
		}
	}
}
