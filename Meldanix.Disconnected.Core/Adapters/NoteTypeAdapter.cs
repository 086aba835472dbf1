/*
 * Presents a note type data object through the common adapter base, with ID taken from its local
 * ID and the other values read straight through.
 */
using Meldanix.Common.Core.Adapters;

namespace Meldanix.Disconnected.Core.Adapters
{
    internal class NoteTypeAdapter : NoteTypeAdapterBase<NoteTypeDataObject>
    {
        public NoteTypeAdapter( NoteTypeDataObject nt ) : base( nt )
        {
        }

        public override string AutoNameString => DataObject.AutoNameString;

        public override long ID => DataObject.LocalID;

        public override string Name => DataObject.Name;
    }
}
