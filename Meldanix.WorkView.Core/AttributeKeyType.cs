/*
 * Wraps one rmattributekeytype row as a read-only object indexed by its attrkeytypeid. Each
 * property reads its column straight from the wrapped row on every call, so values follow that
 * row, and only code in the same assembly can create one.
 */
using FenteLor;

namespace Meldanix.WorkView.Core
{
    internal class AttributeKeyType : BasicDataObjectContainer<rmattributekeytype>, IAttributeKeyType, ICoreObjectIndexedById
    {
        internal AttributeKeyType(rmattributekeytype dataObject)
            : base(dataObject)
        {
        }

        public long ID
        {
            get { return DataObject.attrkeytypeid; }
        }

        public long KeyTypeNum
        {
            get { return DataObject.keytypenum; }
        }

        public string DataAddress
        {
            get { return DataObject.dataaddress; }
        }

        public long KeyMapID
        {
            get { return DataObject.keymapid; }
        }

        public long Operator
        {
            get { return DataObject.rmoperator; }
        }

        public string UseValue
        {
            get { return DataObject.usevalue; }
        }

        public long Flags
        {
            get { return DataObject.flags; }
        }

        public long SequenceID
        {
            get { return DataObject.sequenceid; }
        }
    }
}
