using System;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	/// <summary>
	/// Represents a revision within the document.  Each revision has at least one rendition which refers to the physical representation of that revision in OnBase
	/// </summary>
	public class Revision : IDataIndexedById , ICoreObjectIndexedById, System.IEquatable<Revision>, IRevision
   {
      private Session _session;
      private Document _doc;
      private RenditionList _renditions = new RenditionList();

      /// <summary>Constructs a Revision.</summary>
      /// <param name="session">Session containing Revision</param>
      /// <param name="doc">Document this Revision is for</param>
      /// <param name="revisionId">Revision ID</param>
      /// <param name="fileTypeId">File Type ID</param>
      internal Revision(Session session, Document doc, long revisionId, long fileTypeId)
      {
         _session = session;
         _doc = doc;
         addRendition(new Rendition(_session, this, fileTypeId, doc.ID) { RevisionID = revisionId });
      }
      /// <summary>
      /// Default public constructor removed for Unity 3.12
      /// </summary>
      [Obsolete("Do not use", true)]
      public Revision()
      {
      }

      /// <summary>Instantiates the Revision from session, doc, revisionID, and fileTypeID.</summary>
      /// <param name="session">Session.</param>
      /// <param name="doc">Document.</param>
      /// <param name="revisionID">Revision ID.</param>
      /// <param name="fileTypeID">File Type ID.</param>
      /// <returns>Revision.</returns>
      [Obsolete("Do not use")]
      public static Revision InstantiateRevision(Session session, Document doc, long revisionID, long fileTypeID)
      {
         return new Revision(session, doc, revisionID, fileTypeID);
      }

      /// <summary>Gets the Rendition for the File Type.</summary>
      /// <param name="fileTypeId">File Type ID.</param>
      /// <returns>Rendition.</returns>
      internal Rendition GetRendition(long fileTypeId)
      {
         Rendition rendition = _renditions.Find(fileTypeId);
         if (rendition == null)
         {
            rendition = new Rendition(_session, this, fileTypeId, _doc.ID);
            addRendition(rendition);
         }
         return rendition;
      }

      /// <summary>Adds the Rendition to the Revision.</summary>
      /// <param name="rendition">Rendition.</param>
      private void addRendition(Rendition rendition)
      {
         // Adding goes through WritableContext, which the list requires for modification.
         using (_renditions.WritableContext())
         {
            _renditions.Add(rendition);
         }
      }

      /// <summary>
      /// Gets the parent document of the rendition
      /// </summary>
      public Document Document
      {
         get { return _doc; }
      }
      Meldanix.IDocument IRevision.Document
      {
         get
         {
            return this.Document;
         }
      }

      /// <summary>
      /// Gets the list of the renditions
      /// </summary>
      public RenditionList Renditions
      {
         get { return _renditions; }
      }
      Meldanix.IRenditionList IRevision.Renditions
      {
         get
         {
            return this.Renditions;
         }
      }

      /// <summary>
      /// Gets the default rendition for the revision
      /// </summary>
      public virtual Rendition DefaultRendition
      {
         // When versioning is allowed and the privilege level is at or below
         // ViewOrCreateAndModifyTheirOwnVersions, only a rendition with a non-zero VersionID is
         // returned, and otherwise null. The file-type fallbacks below apply only outside that
         // case.
         get
         {
            bool allowVersioning = this.Document.DocumentType.Options.AllowVersioning;
            bool versioningEnabled = ((byte)this.Document.GetVersioningPrivilegeLevel()) <= ((byte)DocumentVersioningPrivileges.ViewOrCreateAndModifyTheirOwnVersions);
            Rendition rendition;
            if (allowVersioning && versioningEnabled)
            {
               foreach (Rendition test in this.Renditions)
               {
                  if (test.VersionID != 0)
                  {
                     return test;
                  }
               }
               return null;
            }

            long filetypeid = _doc.DocumentType.FileTypeID;
            rendition = this.Renditions[filetypeid];
            if (rendition == null)
            {
               rendition = this.Renditions.Default;
            }

            if (rendition == null)
            {
               return _doc.GetRenditionForRevision(this, _doc.DocumentType.FileTypeID);
            }

            return rendition;
         }
      }
      Meldanix.IRendition IRevision.DefaultRendition
      {
         get
         {
            return this.DefaultRendition;
         }
      }

      public NoteList GetNotesForRevision()
      {
         return getNotesForCurrentRevision(true);
      }

      public NoteList GetAllNotesForRevisionWithoutSecurity()
      {
         return getNotesForCurrentRevision(false);
      }

      private NoteList getNotesForCurrentRevision(bool secure)
      {
         NoteList retNoteList = new NoteList();

         NoteList noteList;
         noteList = Note.GetNotes(this.Document,secure);
         foreach (Note note in noteList)
         {
            // Notes marked DisplayOnAllRevisions are included for every revision, not just the one
            // matching DocumentRevisionID.
            if ((note.DocumentRevisionID == ID) || (note.DisplayOnAllRevisions == true))
            {
               retNoteList.Add(note);
            }
         }

         return retNoteList;
      }

      /// <summary>
      /// Gets the revision ID
      /// </summary>
      public long ID
      {
         get
         {
            // The revision ID is stored on the renditions. The first rendition's value is used,
            // and 0 is returned when there are none.
            if (_renditions.Count == 0) return 0;
            return _renditions.GetAt(0).RevisionID;
         }
      }

      public override string ToString()
      {
         return "Revision: " + ID.ToString();
      }

      #region Equality Members

      /// <summary>
		/// Reflects if the revisions are equal
		/// </summary>
		/// <param name="other">Other object to test equality</param>
		/// <returns>True if equal</returns>
		public bool Equals(Revision other)
      {
         // Two revisions are equal when they share both the document ID and the revision ID. This
         // overload does not handle a null other.
         return _doc.ID == other._doc.ID && ID == other.ID;
      }

		/// <summary>
		/// Gets the hash code of the object
		/// </summary>
		/// <returns>The hash code of the object</returns>
		public override int GetHashCode()
      {
         return _doc.ID.GetHashCode() ^ (ID.GetHashCode() * 29);
      }

      #endregion

   }
}
