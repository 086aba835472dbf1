using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Common.Core.Signatures
{
    /// <summary>
    /// A signature definition, held in its signaturedefinition row.
    /// </summary>
    public class SignatureDefinition : DataObjectContainer<signaturedefinition>, ISignatureDefinition2
    {
        /// <summary>The signature definition number (sigdefnum); 0 until it is stored.</summary>
        public long ID
        {
            get { return dataObject.sigdefnum; }
            set { dataObject.sigdefnum = value; }
        }

        public string Name
        {
            get { return dataObject.sigdefinitionname; }
            set { dataObject.sigdefinitionname = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        public long HashType
        {
            get { return dataObject.hashtype; }
            set { dataObject.hashtype = value; }
        }

        public long SignatureType
        {
            get { return dataObject.signaturetypenum; }
            set { dataObject.signaturetypenum = value; }
        }

        /// <summary>The document type the definition belongs to (itemtypenum).</summary>
        public long ItemTypeNum
        {
            get { return dataObject.itemtypenum; }
            set { dataObject.itemtypenum = value; }
        }
    }
}
