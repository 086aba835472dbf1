/*
 * Holds a folder's display column list together with the serializer for its Folder elements; both
 * are fixed in the constructor and returned as-is by virtual getters that subclasses may override.
 */
using Meldanix.Types;
using Meldanix.Core;
using Meldanix.Types.Serialization;
using Meldanix.Keywords;

namespace Meldanix.Canvas.Services
{
    public class FolderDisplayColumns
    {
        private ElementList _displayColumns;
        private ElementSerializer<Folder> _serializer;

        public FolderDisplayColumns(ElementList columns, ElementSerializer<Folder> serializer)
        {
            _displayColumns = columns;
            _serializer = serializer;
        }

        public virtual ElementSerializer<Meldanix.Core.Folder> Serializer { get { return _serializer; } }
        public virtual ElementList DisplayColumns { get { return _displayColumns; } }
    }
}
