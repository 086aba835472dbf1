/*
 * Finds the page holding the other half of a staple by following a note to its stapled document
 * and then to the matching note there. It also reports whether a note's type is medical records.
 */
using Meldanix.Core;
using Meldanix.Core.Canvas;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class NoteProvider : INoteProvider
    {
        public long GetStapledPageId(INote note)
        {
            Guard.VerifyArgumentNotNull(note, nameof(note));

            Meldanix.Core.Note meldanixNote = (Meldanix.Core.Note)note;
            // Each missing link in the chain returns 0 instead of throwing: no stapled document
            // ID, no document, no rendition, or no partner note.
            if (meldanixNote.StapledDocumentID <= 0)
            {
                return 0;
            }

            var stapledDocument = DocumentHelper.GetDocument(
                meldanixNote.Session,
                note.StapledDocumentID);

            if (stapledDocument == null)
            {
                return 0;
            }

            //Prevent thick client errors about document type privileges or acls.
            ISecurityOverride securityOverride = meldanixNote.Session.Security;
            var privsToOveride = new List<DocumentPrivilege>
            {
                DocumentPrivilege.View,
                DocumentPrivilege.StaplingBlankReferenceDocuments
            };

            Rendition rendition;
            // The override is disposed right after the rendition is read, so only that lookup
            // bypasses the View and stapling privilege checks.
            using (securityOverride.OverrideDocumentTypePrivilegeChecks(privsToOveride))
            {
                rendition = stapledDocument.DefaultRenditionOfLatestRevision;
            }

            if (rendition == null)
            {
                return 0;
            }

            // The partner note is the one in the stapled rendition whose ID equals this note's
            // OtherStapleID.
            var stapledToNote = rendition.Notes.FirstOrDefault(n => n.ID == note.OtherStapleID);

            if (stapledToNote == null)
            {
                return 0;
            }

            return stapledToNote.Page;
        }

        public bool IsMedicalRecords(INote note)
        {
            // There is no null guard, so a null note fails at the member access and a non-core
            // note fails at the cast.
            var meldanixNote = (Meldanix.Core.Note)note;
            return meldanixNote.NoteType.IsMedicalRecords;
        }
    }
}
