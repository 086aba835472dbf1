using MeldanixCoreApplicationQueue = Meldanix.Core.ApplicationQueue;

namespace Meldanix.Core.ApplicationQueue
{
    /// <summary>
    /// Wraps one blaqapplication row; each property reads or writes the wrapped data object
    /// directly, so changes stay in memory until a data operation saves the row.
    /// </summary>
    public class BlaqApplication : global::Meldanix.Data.Legacy.DataObjectContainer<global::FenteLor.blaqapplication>
    {
        /// <summary>
        /// Get or set value for BlaqAppNum.
        /// </summary>
        public long BlaqAppNum
        {
            get {
                return dataObject.blaqappnum;
            }
            set {
                dataObject.blaqappnum = value;
            }
        }
        
        /// <summary>
        /// Get or set value for BlaqAppName.
        /// </summary>
        public string BlaqAppName
        {
            get {
                return dataObject.blaqappname;
            }
            set {
                dataObject.blaqappname = value;
            }
        }

        /// <summary>
        /// Get or set value for Flags.
        /// </summary>
        public long Flags
        {
            get {
                return dataObject.flags;
            }
            set {
                dataObject.flags = value;
            }
        }
    }

    /// <summary>
    /// This class represents a list of FenteLor.blaqapplication 
    /// </summary>
    public class BlaqApplicationList : global::Meldanix.Data.Legacy.DataObjectList<BlaqApplication>
    {
    }
}
