using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Topaz
{
    /// <summary>
    /// The SignatureLocation class contains information about the physical location on the document
    /// </summary>
    [Meldanix.Types.Emit.ElementClass(Meldanix.Types.Emit.ElementSerialization.Compact)]
    public class SignatureLocation : CoreDataObjectContainerDataSourceBased<siglocations>
    {
        /// <summary>
        /// Must not be used outside of the framework
        /// </summary>
        [System.Obsolete("Do not use", true)]
        public SignatureLocation()
        { }

        /// <summary>
        /// Get the signature location (unique identifier)
        /// </summary>
        [Meldanix.Types.Emit.ElementField()]
        public long SignatureLocationNum
        {
            get
            {
                return this.dataObject.siglocationnum;
            }
        }

        /// <summary>
        /// Get the page
        /// </summary>
        [Meldanix.Types.Emit.ElementField()]
        public long DocumentPageNum
        {
            get
            {
                // Page number of the document on which this signature area appears.
                return this.dataObject.itempagenum;
            }
        }

        /// <summary>
        /// Get the left offset of this signature area
        /// </summary>
        [Meldanix.Types.Emit.ElementField()]
        public long Left
        {
            get
            {
                return this.dataObject.sigleft;
            }
        }

        /// <summary>
        /// Get the right offset of this signature area
        /// </summary>
        [Meldanix.Types.Emit.ElementField()]
        public long Right
        {
            get
            {
                return this.dataObject.sigright;
            }
        }

        /// <summary>
        /// Get the top offset of this signature area
        /// </summary>
        [Meldanix.Types.Emit.ElementField()]
        public long Top
        {
            get
            {
                return this.dataObject.sigtop;
            }
        }

        /// <summary>
        /// Get the bottom offset of this signature area
        /// </summary>
        [Meldanix.Types.Emit.ElementField()]
        public long Bottom
        {
            get
            {
                return this.dataObject.sigbottom;
            }
        }

        /// <summary>
        /// Get the region units identifier. This is used to specify how the
        /// offsets are identified.  For instance they could be specified in pixels,
        /// inches, or points. (This is not currently implemented)
        /// </summary>
        [Meldanix.Types.Emit.ElementField()]
        public long RegionUnits
        {
            get
            {
                // Only the raw stored value is returned; no unit conversion of the offsets is
                // applied here.
                return this.dataObject.regionunits;
            }
        }

        /// <summary>
        /// Get the signature flags.  This is a reserved field for OnBase, which can be used by VB scripts for custom directives.
        /// </summary>
        [Meldanix.Types.Emit.ElementField()]
        public long SignatureFlags
        {
            get
            {
                return this.dataObject.sigflags;
            }
        }

        /// <summary>
        /// Get the sequence number of signature within the document.
        /// </summary>
        [Meldanix.Types.Emit.ElementField()]
        public long SequenceNum
        {
            get
            {
                // Gives the order of this signature within the document.
                return this.dataObject.seqnum;
            }
        }
    }

    /// <summary>
    /// The signature location list object is a collection of signature location objects
    /// </summary>
    public class SignatureLocationList : DataObjectList<SignatureLocation>
    {
    }
}
