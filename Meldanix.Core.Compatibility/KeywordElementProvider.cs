/*
 * Lists the keywords held by a document or a folder. The ID overload loads the Document or Folder.
 * It throws InvalidOperationException when that object does not exist or when the context name is
 * neither of the two. The object overload casts the context to its keyword container and adds one
 * element per keyword in KeywordRecords.Keywords. Keyword values are localized according to
 * properties.LocalizeKeywordValue, and localization is off when properties is null.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;
using Meldanix.Public;
using FenteLor;

namespace Meldanix.Core.Compatibility
{
	internal class KeywordElementProvider : ElementProvider
	{
		private static string[] _collections = new string[]{"Keyword"};
		/// <summary>
		/// Names are compared lower-cased, so "Document" and "document" are both accepted.
		/// </summary>
		private static string[] _contexts = new string[]{"Document", "Folder"};

		internal override string[] CollectionTypes
		{
			get
			{
				return KeywordElementProvider._collections;
			}
		}

		internal override string[] ContextTypes
		{
			get
			{
				return KeywordElementProvider._contexts;
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Meldanix.Core.Session session, string contextType, long contextID, ElementProviderProperties properties)
		{
			string lowerInvariant = contextType.ToLowerInvariant();
			if (lowerInvariant != "document")
			{
				if (!(lowerInvariant == "folder"))
				{
					throw new InvalidOperationException("ContextType is not valid: " + contextType);
				}
				Folder folder = Folder.FromID(session, contextID);
				if (folder == null)
				{
					throw new InvalidOperationException("Folder does not exist with ID: " + contextID.ToString());
				}
				return this.GetElements<Telement, TelementList>(session, contextType, folder, properties);
			}
			else
			{
				Document document = Document.FromID(session, contextID);
				if (document == null)
				{
					throw new InvalidOperationException("Document does not exist with ID: " + contextID.ToString());
				}
				return this.GetElements<Telement, TelementList>(session, contextType, document, properties);
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Meldanix.Core.Session session, string contextType, object context, ElementProviderProperties properties)
		{
			// The list is created with Activator and named through Initialize rather than
			// MakeList.
			TelementList result = Activator.CreateInstance<TelementList>();
			((ICompatibleElementList)result).Initialize(session, "Keyword");
			string lowerInvariant = contextType.ToLowerInvariant();
			if (lowerInvariant != "document")
			{
				if (lowerInvariant == "folder")
				{
					// The folder is cast to its keyword container to reach its records; the object
					// passed in must be a Folder or the cast throws.
					foreach (Keyword element in ((KeywordContainerCore<folder>)(Folder)context).KeywordRecords.Keywords)
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, element, result, properties != null && properties.LocalizeKeywordValue);
					}
				}
				else
				{
					throw new InvalidOperationException("ContextType is not valid: " + contextType);
				}
			}
			else
			{
				// Works the same as the folder branch, but on the document's keyword container.
				foreach (Keyword element2 in ((KeywordContainerCore<itemdata>)(Document)context).KeywordRecords.Keywords)
				{
					ElementProviderUtility<Telement, TelementList>.CreateElement(session, element2, result, properties != null && properties.LocalizeKeywordValue);
				}
			}
			return result;
		}
	}
}
