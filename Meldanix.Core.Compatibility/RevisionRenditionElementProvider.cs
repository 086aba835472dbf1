/*
 * Lists every rendition of every revision of a document as a flat list of "RevisionRenditionItem"
 * elements. The ID overload loads the document and delegates; any context other than "document"
 * yields an empty list. The object overload only produces items when the document type is
 * revisable or renditionable, optionally restricting them to the document type's file type based
 * on the caller's versioning privilege. Each item is built field by field rather than through
 * ElementProviderUtility.
 */
using System;
using Meldanix.Keywords;
using Meldanix.Common;

namespace Meldanix.Core.Compatibility
{
	/// <summary>
	/// Provides an ElementProvider implementation to retrieve <see cref="RevisionRenditionItem"/> objects. 
	/// </summary>
	internal class RevisionRenditionElementProvider : ElementProvider
	{
		private static string[] _collections = { "revisionRenditionItem" };
		private static string[] _contexts = { "Document" };

		internal override string[] CollectionTypes
		{
			get { return _collections; }
		}

		internal override string[] ContextTypes
		{
			get { return _contexts; }
		}

		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType,
			long contextID, ElementProviderProperties properties)
		{
			switch (contextType.ToLowerInvariant())
			{
				case "document":
					Document doc = Document.FromID(session, contextID);
					if (doc == null)
					{
						throw new InvalidOperationException("Document does exist with ID: " + contextID.ToString());
					}
					return GetElements<Telement, TelementList>(session, contextType, doc, properties);
			}
			// Context names other than "document" return an empty list instead of throwing.
			return MakeList<TelementList>(session, "RevisionRenditionItem");
		}

		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object
			context, ElementProviderProperties properties)
		{
			TelementList elements = MakeList<TelementList>(session, "RevisionRenditionItem");
			switch (contextType.ToLowerInvariant())
			{
				case "document":
					Document doc = Get<Document>(context);
					DocumentType docType = doc.DocumentType;
					// Document types that are neither revisable nor renditionable contribute
					// nothing, so the list comes back empty.
					if (docType.Options.Revisable || docType.Options.Renditionable)
					{
						// Restriction is off when properties is null; otherwise it is on only when
						// HonorRenditionPrivilege is set and the document's versioning privilege
						// level is None or lower.
						bool honorOriginalFileTypeOnly = false;
						if (properties != null)
						{
							honorOriginalFileTypeOnly = properties.HonorRenditionPrivilege;
							Document.VersionPrivilegeLevel versioningLevel = doc.GetVersioningPrivilegeLevel();
							honorOriginalFileTypeOnly = honorOriginalFileTypeOnly && (versioningLevel <= Document.VersionPrivilegeLevel.None);
						}
						// The override spans the revision and rendition enumeration and the
						// building of every item.
						using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.PvRubric))
						{
							foreach (Revision rev in doc.Revisions)
							{
								foreach (Rendition rend in rev.Renditions)
								{
									// When restricted, only renditions whose file type ID equals
									// the document type's FileTypeID are listed; otherwise all
									// are.
									if (!honorOriginalFileTypeOnly || (rend.FileType.ID == docType.FileTypeID))
									{
										// Telement must have a parameterless constructor here; the
										// element is initialised with the collection name before
										// properties are set.
										Telement elem = new Telement();
										((ICompatibleElement)elem).Initialize(session, "RevisionRenditionItem");
										((ICompatibleElement)elem).SetProperty("date", rend.Date, DateTimeFormat.DateTimeISO);
										elem.Properties.Add("documentID", doc.ID);
										elem.Properties.Add("documentName", doc.Name);
										elem.Properties.Add("documentRevisionID", rev.ID);
										elem.Properties.Add("fileTypeID", rend.FileType.ID);
										// The localized file type name is found by ID among the
										// system's file types and its NameLocalized is read
										// directly from the Find result.
										elem.Properties.Add("fileTypeName", FileType.GetFileTypesForSystem(session).Find(rend.FileType.ID).NameLocalized);
										elem.Properties.Add("noteText", rend.Comment);
										((ICompatibleElement)elem).SetProperty("releaseDate", rend.ReleaseDate, DateTimeFormat.DateTimeISO);
										elem.Properties.Add("releaseName", rend.ReleaseName);
										elem.Properties.Add("releaseUserID", rend.ReleaseUserID);
										elem.Properties.Add("userID", rend.UserID);
										elem.Properties.Add("versionNum", rend.VersionID);
										elements.Add(elem);
									}
								}
							}
						}
					}
					break;
			}

			return elements;
		}
	}
}
