/*
 * Serves the "Notes" service: reading a document's notes, applying a batch of added, edited and
 * removed notes, checking note-type privileges, and updating one note. Plain notes in "AddedNotes"
 * may not use the two staple types. Staple notes arrive only in "AddedStapleNotes", where each
 * "staple to" element must pair with a "stapled" element that points back at it. ChangeNotes
 * applies added notes first, then staples, then removals, and returns the document's notes at the
 * end.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core.Unity.ServiceModelLayer;
using Meldanix.Unity;
using Meldanix.Services;

namespace Meldanix.Core.Unity.Services
{
  [Meldanix.Services.ServiceClass(typeof(UnityProvider), "Notes")]
  class Notes : Meldanix.Services.ServiceClassBase
  {
    /// <summary>
    /// These two type IDs mark the two halves of a staple pair. ChangeNotes rejects them in
    /// "AddedNotes", and AddBackStapleNotesToDocument sorts staple elements by them.
    /// </summary>
    private const long StapleToNoteTypeId = 10;
    private const long StapledToNoteTypeId = 11;

    /// <summary>
    /// The value is read and converted from the request on every access, so a non-numeric DocId
    /// throws wherever it is first used.
    /// </summary>
    private long DocId { get { return Convert.ToInt64(SoaRequest.Parameters.Values["DocId"]); } }

    [ServiceMethod("GetNotesForDocument")]
    [ServiceParameter("DocId", true)]
    [ServiceParameter("Notes", true, ServiceParameterDirection.Out)]
    private void GetNotes()
    {
      ServiceUtility.RequireSession(Session);
      Document d = ServiceUtility.GetDocument(Session, DocId);
      SoaResponse.AddParameter("Notes", UnitySerializer.Serialize(d.Notes, d, true));
    }

    [ServiceMethod("ChangeNotes")]
    [ServiceParameter("DocId", true)]
    [ServiceParameter("AddedNotes", true)]
    [ServiceParameter("AddedStapleNotes", false)]
    [ServiceParameter("RemovedNotes", true)]
    [ServiceParameter("Notes", true, Meldanix.Services.ServiceParameterDirection.Out)]
    private void ChangeNotes()
    {
      ServiceUtility.RequireSession(Session);

      Document d = ServiceUtility.GetDocumentByIDWithDeletedCheck(Session, DocId);

      NoteList notes = d.Notes;
      NoteTypeList noteTypes = NoteType.GetNoteTypes(Session);
      foreach (Meldanix.Types.Element newNote in GetRequestElementList("AddedNotes"))
      {
        long noteId = Convert.ToInt64(newNote["ID"]);
        Note n = null;
        // An ID of 0 means a new note of the given TypeID. Any other ID must name a note already
        // on the document, or the call throws.
        if (noteId == 0)
        {
          long noteTypeId = Convert.ToInt64(newNote["TypeID"]);
          n = (noteTypes.Find(noteTypeId)).CreateNote(Session);
        }
        else
        {
          n = d.Notes.Find(noteId);
          if (n == null)
          {
            throw new InvalidOperationException("The note# " + noteId + " was not found on the document# " + d.ID);
          }
        }

        // The staple check covers both new and existing notes, so an existing staple note cannot
        // be edited here either.
        if (n.NoteType.ID == StapleToNoteTypeId || n.NoteType.ID == StapledToNoteTypeId)
        {
          throw new InvalidOperationException(String.Format("Cannot add Staple note type #{0}. Use StapleNoteProperties if trying to staple two documents.", n.NoteType.ID));
        }
        UpdateNoteProperties(n, newNote);

        // Only new notes are attached, to the default rendition of the revision given by
        // DocumentRevisionID. That step runs with RevisionCreate checks overridden. Every note is
        // then saved.
        if (noteId == 0)
        {
          long revId = Convert.ToInt64(newNote["DocumentRevisionID"]);
          using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RevisionCreate))
          {
            d.Revisions[revId].DefaultRendition.AddNote(n);
          }
        }
        n.Save(d);
      }

      // Staples are optional and are applied after the plain notes and before the removals.
      Meldanix.Types.ElementList newStaples = SoaRequest.Parameters.AccessList("AddedStapleNotes") as Meldanix.Types.ElementList;
      if (newStaples != null && newStaples.Count > 0)
      {
        AddBackStapleNotesToDocument(d, newStaples);
      }

      // The lookup uses the list captured before the additions. IDs that are not found are skipped
      // without error.
      foreach (Meldanix.Types.Element remove in SoaRequest.Parameters.AccessList("RemovedNotes") as Meldanix.Types.ElementList)
      {
        long noteID = Convert.ToInt64(remove["id"]);
        Note existing = notes.Find(noteID);
        if (existing != null)
        {
          d.RemoveNote(existing);
        }
      }

      SoaResponse.AddParameter("Notes", UnitySerializer.Serialize(d.Notes, null, false));
    }

    /// <summary>
    /// Copies a request element onto a note. Text changes only if present, but size, position and
    /// page are always overwritten.
    /// </summary>
    private void UpdateNoteProperties(Note note, Meldanix.Types.Element noteElement)
    {
      if (noteElement.ContainsProperty("Text"))
      {
        note.Text = Convert.ToString(noteElement["Text"]);
      }

      note.Size = new size(noteElement["Width"], noteElement["Height"]);
      note.Position = new position(noteElement["XPosition"], noteElement["YPosition"]);

      long page = Convert.ToInt64(noteElement["PageNumber"]);
      // The incoming page is 1-based and the note's page is 0-based. PageNumber 3 becomes 2, and
      // both 1 and 0 become 0.
      note.Page = (page != 0) ? page - 1 : 0;
    }

    /// <summary>
    /// Pairs elements by cross-reference. A stapled element {ID 5, DocumentID 100,
    /// StapledDocumentID 200, OtherStapleID 7} matches a staple-to element {ID 7, OtherStapleID 5,
    /// DocumentID 200, StapledDocumentID 100}. Here 100 must be the back document. A type other
    /// than the two staple types throws.
    /// </summary>
    private void AddBackStapleNotesToDocument(Document backStapleDocument, Meldanix.Types.ElementList newStapleNoteElements)
    {
      NoteType stapleToType = NoteType.GetNoteTypes(Session.DataSourceName).Find(StapleToNoteTypeId);
      NoteType stapleType = NoteType.GetNoteTypes(Session.DataSourceName).Find(StapledToNoteTypeId);
      string stapleMessage = Localization.Strings.GetString("STR_RC_STAPLEDTO");

      // The capacity of half the count per list is only a starting size. The lists still grow if
      // the split is uneven.
      List<Meldanix.Types.Element> stapleToNotes = new List<Meldanix.Types.Element>(newStapleNoteElements.Count / 2);
      List<Meldanix.Types.Element> stapledNotes = new List<Meldanix.Types.Element>(newStapleNoteElements.Count / 2);
      foreach (Meldanix.Types.Element newStapleNote in newStapleNoteElements)
      {
        long typeId = Convert.ToInt64(newStapleNote["TypeID"]);
        if (typeId == stapleToType.ID)
        {
          stapleToNotes.Add(newStapleNote);
        }
        else if (typeId == stapleType.ID)
        {
          stapledNotes.Add(newStapleNote);
        }
        else
        {
          NoteType noteType = NoteType.GetNoteTypes(Session.DataSourceName).Find(typeId);
          string name = noteType != null ? noteType.Name : string.Empty;
          throw new InvalidOperationException(String.Format("NoteType {0} ({1}) is not a valid staple NoteType.", name, typeId.ToString()));
        }
      }

      foreach (Meldanix.Types.Element newStapled in stapledNotes)
      {
        long noteId = 0, otherStapleId = 0, docId = 0, stapledDocId = 0;

        noteId = Convert.ToInt64(newStapled["ID"]);
        docId = Convert.ToInt64(newStapled["DocumentID"]);
        stapledDocId = Convert.ToInt64(newStapled["StapledDocumentID"]);
        // Every stapled element must belong to the document the request is about.
        if (backStapleDocument.ID != docId)
        {
          throw new InvalidOperationException(String.Format("DocumentID {0} does not match the back Document {1} being back stapled.", docId.ToString(), backStapleDocument.ID));
        }
        long stapledRevId = Convert.ToInt64(newStapled["DocumentRevisionID"]);
        Revision stapledRev;
        using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RevisionCreate))
        {
          stapledRev = backStapleDocument.Revisions[stapledRevId];
        }
        if (stapledRev == null)
        {
          throw new InvalidOperationException(String.Format("Revision {0} was not found for Document {1} being stapled.", stapledRevId.ToString(), docId.ToString()));
        }
        long stapleNoteID = Convert.ToInt64(newStapled["OtherStapleID"]);
        Meldanix.Types.Element newStaple = stapleToNotes.Find(e => Convert.ToInt64(e["ID"]) == stapleNoteID);
        if (newStaple == null || noteId != Convert.ToInt64(newStaple["OtherStapleID"]) || docId != Convert.ToInt64(newStaple["StapledDocumentID"]) || stapledDocId != Convert.ToInt64(newStaple["DocumentID"]))
        {
          throw new InvalidOperationException(String.Format("A back staple for Document {0} could not be matched to a staple.", docId.ToString()));
        }
        // A matched staple-to element is removed, so it cannot pair twice. Any left over throws at
        // the end.
        stapleToNotes.Remove(newStaple);

        long stapleDocId = Convert.ToInt64(newStaple["DocumentID"]);
        // A pair whose two sides name the same document is rejected.
        if (stapleDocId == docId)
        {
          throw new InvalidOperationException(String.Format("Document {0} cannot be stapled to itself", docId.ToString()));
        }
        Document stapleDocument = ServiceUtility.GetDocumentByIDWithDeletedCheck(Session, stapleDocId);
        if (stapleDocument == null)
        {
          throw new InvalidOperationException(String.Format("The staple Document {0} could not be found for back staple Document {1}", stapleDocId.ToString(), docId.ToString()));
        }

        long stapleRevId = Convert.ToInt64(newStaple["DocumentRevisionID"]);
        Revision stapleRev = null;
        using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RevisionCreate))
        {
          stapleRev = stapleDocument.Revisions[stapleRevId];
        }
        if (stapleRev == null)
        {
          throw new InvalidOperationException(String.Format("Rendition {0} was not found for Document {1} being stapled.", stapleRevId.ToString(), stapleDocId.ToString()));
        }

        // The two new notes point at each other through OtherStapleID and at each other's document
        // through StapledDocumentID. Each note's text reads its own document, then the staple
        // message, then the other document.
        Note stapleToNote = stapleToType.CreateNote(Session);
        Note stapledNote = stapleType.CreateNote(Session, false);
        UpdateNoteProperties(stapleToNote, newStaple);
        stapleToNote.Text = string.Format("{0} {1} {2}", stapleDocument.Name, stapleMessage, backStapleDocument.Name);
        stapleToNote.StapledDocumentID = docId;
        stapleToNote.OtherStapleID = stapledNote.ID;

        UpdateNoteProperties(stapledNote, newStapled);
        stapledNote.Text = string.Format("{0} {1} {2}", backStapleDocument.Name, stapleMessage, stapleDocument.Name);
        stapledNote.StapledDocumentID = stapleDocId;
        stapledNote.OtherStapleID = stapleToNote.ID;

        stapleRev.DefaultRendition.AddNote(stapleToNote);
        // Only the note on the back document is added with the Add note-type privilege check
        // overridden. The note on the other document is added without that override.
        using (Session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.Add))
        {
          stapledRev.DefaultRendition.AddNote(stapledNote);
        }
      }
      // Staple-to elements that no stapled element claimed mean the request was unbalanced.
      if (stapleToNotes.Count != 0)
      {
        throw new InvalidOperationException(String.Format("There are {0} unpaired staples for back staple Document {1}", stapleToNotes.Count.ToString(), backStapleDocument.ID.ToString()));
      }
    }

    /// <summary>
    /// Reports whether the session holds the requested privileges on a note type. An unknown type
    /// ID throws, and missing parameters default to 0.
    /// </summary>
    [ServiceMethod("CanI")]
    [ServiceParameter("NoteTypeID", true)]
    [ServiceParameter("Privileges", true)]
    [ServiceParameter("IsAllowed", true, Meldanix.Services.ServiceParameterDirection.Out)]
    private void CanI()
    {
      ServiceUtility.RequireSession(Session);
      long noteTypeId = GetRequestProperty("NoteTypeID", (long)0);
      NoteTypePrivilege requestedPrivileges = (NoteTypePrivilege)GetRequestProperty("Privileges", (long)0);

      NoteType type = NoteType.GetNoteTypes(Session).Find(noteTypeId);
      if (type == null)
      {
        throw new InvalidOperationException("Unable to find note type for the given note type ID:" + noteTypeId);
      }
      SoaResponse.AddParameter("IsAllowed", type.CanI(Session, requestedPrivileges));
    }

    [ServiceMethod("UpdateNote")]
    [ServiceParameter("DocId", true)]
    [ServiceParameter("NoteId", true)]
    [ServiceParameter("Title", false)]
    [ServiceParameter("Text", false)]
    [ServiceParameter("Height", false)]
    [ServiceParameter("Width", false)]
    [ServiceParameter("X", false)]
    [ServiceParameter("Y", false)]
    private void update()
    {
      // Each optional property falls back to the note's current value. An unknown NoteId does
      // nothing and raises no error.
      ServiceUtility.RequireSession(Session);
      Document d = ServiceUtility.GetDocumentByIDWithDeletedCheck(Session, GetRequestProperty("DocId", (long)0));
      Note n = d.Notes.Find(GetRequestProperty("NoteId", (long)0));
      if (n != null)
      {
        n.Title = GetRequestProperty("Title", n.Title);
        n.Text = GetRequestProperty("Text", n.Text);

        // Size and position are read, changed field by field and assigned back whole, so an
        // omitted dimension keeps its old value.
        size s = n.Size;
        s.Height = GetRequestProperty("Height", s.Height);
        s.Width = GetRequestProperty("Width", s.Width);
        n.Size = s;

        position p = n.Position;
        p.X = GetRequestProperty("X", p.X);
        p.Y = GetRequestProperty("Y", p.Y);
        n.Position = p;
        n.Save(d);
      }
    }
  }
}
