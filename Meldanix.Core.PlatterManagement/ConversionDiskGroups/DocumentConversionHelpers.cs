/*
 * Extension helpers for storing converted output. One copies note data onto a rendition, and the
 * other redirects storage properties to a do-not-store conversion disk group.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using System.Collections.Generic;
using System.Linq;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.ThirdPartyConversionFramework.Common;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal static class DocumentConversionHelpers
    {
        public static void AddNotes(this Rendition @this, Session session, IReadOnlyList<INoteData> newNotes, ITPCFLogger logger)
        {
            // An empty list returns before any note types are fetched.
            if (newNotes.Any())
            {
                var noteTypes = NoteType.GetNoteTypes(session);
                foreach (var newNoteInfo in newNotes)
                {
                    // The note type is chosen by each note's NoteTypeID. Each note is created with
                    // display flags None and tied to this rendition's revision.
                    var noteToAdd = noteTypes
                        .Find(newNoteInfo.NoteTypeID)
                        .CreateNote(session, false, NoteDisplayFlags.None);
                    noteToAdd.Text = newNoteInfo.Text;
                    noteToAdd.Title = newNoteInfo.Title;
                    noteToAdd.DocumentRevisionID = @this.RevisionID;
                    noteToAdd.Page = newNoteInfo.Page;
                    noteToAdd.Size = new size(newNoteInfo.Size.Width, newNoteInfo.Size.Height);
                    noteToAdd.Position = new position(newNoteInfo.Position.X, newNoteInfo.Position.Y);

                    @this.AddNote(noteToAdd);

                    logger.LogInformation($"Added note to Page {newNoteInfo.Page} of Rendition {@this.FileTypeID} (Revision {@this.RevisionID}) for document {@this.DocumentID}");
                }
            }
        }

        public static void SetupDestinationDiskGroup(this DocumentStorageProperties @this, Diskgroup diskgroup)
        {
            // Only a do-not-store disk group changes the properties: storage is pinned to that
            // group and the document is not committed. Any other group leaves them untouched.
            if (diskgroup.ConversionDiskGroupDoNotStore)
            {
                @this.SystemProperties.DiskgroupID = diskgroup.ID;
                @this.DocumentProperties.CommitDocument = false;
            }
        }
    }
}
