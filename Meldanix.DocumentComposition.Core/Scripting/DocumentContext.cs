/*
 * Copies a stored document's ID, name, type, file type, latest revision, keywords, dates and user
 * into an Element once, at construction. Scripts read the values back through a string indexer and
 * typed read-only properties. The internal indexer setter and ToElement work on that same Element.
 */
using Meldanix.Services;
using Meldanix.Types;
using System;
using System.Runtime.InteropServices;
using Meldanix.DocumentComposition.Scripting;

namespace Meldanix.DocumentComposition.Core.Scripting
{
	[ComVisible(true)]
	public class DocumentContext : IDocumentContext
	{
		private Element _element;

		/// <summary>
		/// The properties below read with the same literal keys the constructor writes ("ID" in
		/// upper case, the rest in camel case), so renaming a key means changing both places.
		/// </summary>
		public object this[string name]
		{
			get => this._element[name];
			internal set => this._element[name] = value;
		}

		/// <summary>
		/// The numeric values go through Convert.ToInt64. The string properties use "as", which
		/// gives null when the stored value is not a string.
		/// </summary>
		public long ID => Convert.ToInt64(this["ID"]);
		public string Name => this["name"] as string;
		public long DocTypeID => Convert.ToInt64(this["docTypeID"]);
		public string DocTypeName => this["docTypeName"] as string;
		public string FileTypeName => this["fileTypeName"] as string;
		public long RevisionID => Convert.ToInt64(this["revisionID"]);
		/// <summary>
		/// Typed as object, but it holds the ElementList of keyword Elements, each with name, ID
		/// and value entries.
		/// </summary>
		public object Keywords => this["keywords"] as ElementList;
		public string DocumentDate => this["documentDate"] as string;
		public string DateStored => this["dateStored"] as string;
		public string UserID => this["userID"] as string;

		internal DocumentContext(long docID, ISession session)
		{
			Meldanix.Core.Document doc = ItemCacher.GetDocument((Meldanix.Core.Session)session, docID);
			// RefreshKeywords runs before KeywordRecords is enumerated below, so this order is
			// kept.
			doc.RefreshKeywords();

			this._element = new Element();
			this["ID"] = doc.ID;
			this["name"] = doc.Name;
			this["docTypeID"] = doc.DocumentTypeID;
			this["docTypeName"] = doc.DocumentType.Name;
			this["fileTypeName"] = doc.DefaultFileType.Name;
			this["revisionID"] = doc.LatestRevisionID;
			ElementList kws = new ElementList("keyword");
			foreach (Meldanix.Common.Core.Keywords.Keyword kw in doc.KeywordRecords.Keywords)
			{
				Element element = new Element("keyword");
				element["name"] = kw.KeywordType.Name;
				element["ID"] = kw.KeywordType.ID;
				element["value"] = kw.GetLocalizedString();
				kws.Add(element);
			}
			this["keywords"] = kws;
			// Dates are kept as ToString output to match the string-typed DocumentDate and
			// DateStored properties.
			this["documentDate"] = doc.DocumentDate.ToString();
			this["dateStored"] = doc.DateStored.ToString();
			this["userID"] = doc.UserID;
		}

		internal Element ToElement()
		{
			return this._element;
		}
	}
}
