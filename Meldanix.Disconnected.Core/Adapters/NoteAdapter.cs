/*
 * Presents a note data object through the common note adapter base and reads each value from the
 * wrapped object. ID is the note's local ID, and NoteType builds a new NoteTypeAdapter on every
 * read.
 */
using System;

using Meldanix.Common.Core.Adapters;

namespace Meldanix.Disconnected.Core.Adapters
{
    internal class NoteAdapter : NoteAdapterBase<NoteDataObject>
    {
        public NoteAdapter( NoteDataObject nt ) : base( nt )
        {
        }

        public override DateTime CreationDateTime => DataObject.CreationDateTime;

        public override long ID => DataObject.LocalID;

        public override INoteTypeAdapter NoteType => new NoteTypeAdapter( DataObject.NoteType );

        public override string Text => DataObject.Text;

        /// <remarks>Not implemented.</remarks>
        public override long UserId => throw new NotImplementedException();
    }
}
