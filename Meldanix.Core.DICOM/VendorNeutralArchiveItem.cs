using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core.DICOM.Data;
using Meldanix.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.DICOM
{
    /// <summary>
    /// Encapsulates an Vendor Neutral Archive Item.
    /// </summary>
    public class VendorNeutralArchiveItem : IVendorNeutralArchiveItem
    {
        #region fields
        private readonly vendornarchiveitem _vendorarchiveitemDataObject;
        #endregion fields

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="VendorNeutralArchiveItem"/> class.
        /// </summary>
        /// <param name="vendornarchiveitem">The vendornarchiveitem data object</param>
        public VendorNeutralArchiveItem(vendornarchiveitem vendornarchiveitem)
        {
            Guard.VerifyArgumentNotNull(vendornarchiveitem, "vendornarchiveitem");
            _vendorarchiveitemDataObject = vendornarchiveitem;
        }
        #endregion constructor

        #region properties

        /// <summary>
        /// The ID of the VendorNeutralArchiveItem
        /// </summary>
        public long ID
        {
            get
            {
                return _vendorarchiveitemDataObject.itemnum;
            }
        }

        /// <summary>
        /// Gets the StudyUID for the VendorNeutralArchiveItem
        /// </summary>
        public string StudyUID
        {
            get
            {
                return _vendorarchiveitemDataObject.studyinstanceuid;
            }
        }
        #endregion properties

        #region methods

        /// <summary>
        /// Gets a VendorNeutralArchiveItem.
        /// </summary>
        /// <param name="dataSourceName">The datasource name containing the item.</param>
        /// <param name="studyUID">The Study UID for the item.</param>
        /// <returns>The VendorNeutralArchiveItem.</returns>
        public static VendorNeutralArchiveItem GetVendorNeutralArchiveItem(string dataSourceName, string studyUID)
        {
            var dataAccess = new VendorNeutralArchiveItemDataAccess(new DatabaseContext(dataSourceName));
            return dataAccess.GetVendorNeutralArchiveItem(studyUID);
        }

        /// <summary>
        /// Gets the VendorNeutralArchiveItems that appear in the studyInstanceUIDs list
        /// </summary>
        /// <param name="dataSourceName">The datasource name containing the item.</param>
        /// <param name="studyUIDs">A list of study UIDs.</param>
        /// <returns>Collection of VendorNeutralArchiveItems</returns>
        public static IList<VendorNeutralArchiveItem> GetVendorNeutralArchiveItems(string dataSourceName, IEnumerable<string> studyUIDs)
        {
            var dataAccess = new VendorNeutralArchiveItemDataAccess(new DatabaseContext(dataSourceName));
            return dataAccess.GetVendorNeutralArchiveItems(studyUIDs);
        }

        /// <summary>
        /// Deletes a VendorNeutralArchiveItem.
        /// </summary>
        /// <param name="dataSourceName">The datasource name containing the item to delete.</param>
        /// <param name="documentID">The document id of the file to delete</param>
        public static void Delete(string dataSourceName, long documentID)
        {
            var dataAccess = new VendorNeutralArchiveItemDataAccess(new DatabaseContext(dataSourceName));
            dataAccess.Delete(documentID);
        }

        #endregion methods
    }
}
