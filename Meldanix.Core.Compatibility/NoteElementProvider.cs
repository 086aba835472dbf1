/*
 * Lists the notes of a document, optionally rescaling note positions and sizes to a page as it is
 * shown in a viewer. The ID overload loads the document, guards it and delegates to the object
 * overload. When properties.Transform is set and the document has notes, the object overload picks
 * a rendition and asks DocumentDataProvider.GetTransform for scale and offset. It then writes the
 * rescaled coordinates back onto the notes before wrapping each note as an element.
 */
using System;
using Meldanix.Common;

namespace Meldanix.Core.Compatibility
{
	/// <summary>
	/// Provides an ElementProvider implementation to retrieve <see cref="Note"/> objects. 
	/// </summary>
	internal class NoteElementProvider : ElementProvider
	{
		/// <summary>
		/// Collection name served by this provider.
		/// </summary>
		private static string[] _collections = { "note" };
		/// <summary>
		/// The only advertised context; the object overload reads the context as a Document
		/// whatever contextType says.
		/// </summary>
		private static string[] _contexts = { "Document" };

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
			Document doc = Document.FromID(session, contextID);
			Guard.VerifyArgumentNotNull(doc, "No Document with ID: " + contextID.ToString());

			return GetElements<Telement, TelementList>(session, contextType, doc, properties);
		}

		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
		{
			// The list is created and initialised with the "Note" collection name directly instead
			// of through MakeList.
			TelementList telements = new TelementList();
			((ICompatibleElementList)telements).Initialize(session, "Note");

			Document document = Get<Document>(context);
			// Stays false when properties is null, so the later reads of properties inside the
			// transform branch are never reached without a properties object.
			bool centerOnViewer = false;
			if (properties != null)
			{
				centerOnViewer = properties.Transform;
			}

			NoteList noteList = document.Notes;
			if (centerOnViewer && noteList.Count > 0)
			{
				// Transform input is the target page ID and its size in the viewer, with overlay
				// type View when properties.Overlay is set and None otherwise.
				TransformProperties transformProperties = new TransformProperties(properties.PageID,
																				  properties.PageWidthInViewer,
																				  properties.PageHeightInViewer,
																				  properties.Overlay ? Meldanix.Core.OverlayType.View : Meldanix.Core.OverlayType.None,
																				  0);

				Revision revision = null;
				Rendition rendition = null;

				// RevisionID is nullable; when present, the rendition comes from that revision,
				// otherwise from the latest revision.
				if (properties.RevisionID != null)
				{
					// The privilege override is scoped by the using block and covers only the
					// revision lookup.
					using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.PvRubric))
					{
						revision = document.Revisions[(long)properties.RevisionID];
					}
					// A revision ID that does not resolve is rejected by the guard before any
					// rendition is read.
					Guard.VerifyArgumentNotNull(revision, "No revision with ID: " + ((long)properties.RevisionID).ToString());
					if (properties.FileTypeID != null)
					{
						// With a file type ID, the rendition of that file type is used and must
						// exist; without one, the revision's default rendition is used.
						rendition = revision.Renditions[(long)properties.FileTypeID];
						Guard.VerifyArgumentNotNull(rendition, "No rendition with file type ID: " + ((long)properties.FileTypeID).ToString());
					}
					else
					{
						rendition = revision.DefaultRendition;
					}
				}
				else
				{
					using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.PvRubric))
					{
						// Same privilege override as above, around reading the latest revision's
						// default rendition.
						rendition = document.DefaultRenditionOfLatestRevision;
					}
				}

				// GetTransform fills XScale, YScale, XOffset and YOffset on transformProperties
				// for the chosen rendition.
				DocumentDataProvider.GetTransform(session, rendition, transformProperties);

				// A scale of 1 and offset of 0 on both axes is the identity, in which case note
				// coordinates are left untouched.
				bool transformRequired = transformProperties.XScale != 1 || transformProperties.YScale != 1 || transformProperties.XOffset != 0 || transformProperties.YOffset != 0;
				foreach (Note note in document.Notes)
				{
					Int64 notePositionX = 0;
					Int64 notePositionY = 0;
					Int64 noteSizeWidth = 0;
					Int64 noteSizeHeight = 0;
					bool showCoordinates = (note.NoteType.NoteTypeDisplayFlag & NoteTypeDisplayFlag.ShowCoordinates) != NoteTypeDisplayFlag.ShowCoordinates;

					if (showCoordinates && transformRequired)
					{
						// The offset is removed in scaled units, equivalent to (position - offset)
						// * scale; for example X = 100, XOffset = 20, XScale = 0.5 gives 100*0.5 -
						// 20*0.5 = 40. Convert.ToInt64 rounds the double to the nearest integer,
						// with halves going to the even neighbour.
						notePositionX = Convert.ToInt64((note.Position.X * transformProperties.XScale) - (transformProperties.XOffset * transformProperties.XScale));
						notePositionY = Convert.ToInt64((note.Position.Y * transformProperties.YScale) - (transformProperties.YOffset * transformProperties.YScale));
						noteSizeWidth = Convert.ToInt64(note.Size.Width * transformProperties.XScale);
						noteSizeHeight = Convert.ToInt64(note.Size.Height * transformProperties.YScale);
						// The new position and size are written onto the Note objects in
						// document.Notes before they are wrapped, so the element sees the viewer
						// coordinates.
						note.Position = new position() { X = notePositionX, Y = notePositionY };
						note.Size = new size() { Width = noteSizeWidth, Height = noteSizeHeight };
					}

					ElementProviderUtility<Telement, TelementList>.CreateElement(session, note, telements);
				}
			}
			return telements;
		}
	}
}
