/*
 * Holds one note type read from a service element, converting its id, name, default note text,
 * icon id and display-flag bits into typed properties for building a note-type list.
 */
using System;
using Meldanix.Public;

namespace Meldanix.Applications.Web.Client.NoteSorting
{
    public class NoteType
    {
        public long ID { get; set; }
        public String Name { get; set; }
        public String DefaultText { get; set; }
        public long IconId { get; set; }
        public long DisplayFlags { get; set; }
        
        public NoteType (Meldanix.Types.Element noteTypeElement)
        {
            // Each value goes through Convert, so a value of the wrong form throws here, while the
            // note type is being built.
            ID = Convert.ToInt64(noteTypeElement["id"]);
            Name = Convert.ToString(noteTypeElement["name"]);
            DefaultText = Convert.ToString(noteTypeElement["noteText"]);
            IconId = Convert.ToInt64(noteTypeElement["IconId"]);
            DisplayFlags = Convert.ToInt64(noteTypeElement["displayFlags"]);
        }
    }

    
}
