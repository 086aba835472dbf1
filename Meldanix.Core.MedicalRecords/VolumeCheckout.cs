using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;

using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;

using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Represents the checkout information of a physical volume.
    /// </summary>
    [VirtualColumn("unitname", DataType.NullableString, 50, Property = "_currentLocation")]
    public class VolumeCheckout : CoreDataObjectContainerSessionBased<volumecheckout>
    {
        public VolumeCheckout()
            : base()
        {
        }

        /// <summary>
        /// Filled from the "unitname" virtual column, which is read up to 50 characters; null and
        /// empty both end up as "n/a".
        /// </summary>
        private string _currentLocation = String.Empty;

        /// <summary>
        /// Gets the current location of the physical volume.
        /// </summary>
        public string CurrentLocation
        {
            get
            {
                if (String.IsNullOrEmpty(_currentLocation))
                {
                    // The fallback is stored back in the field, so after the first read this
                    // property never returns an empty string.
                    _currentLocation = "n/a";
                }
                return _currentLocation;
            }
        }

        /// <summary>
        /// Gets the checkout status of the physical volume.
        /// </summary>
        public VolumeCheckoutStatus CheckoutStatus
        {
            // The stored number is cast directly; a value with no matching VolumeCheckoutStatus
            // member still comes back as an undefined enum value.
            get { return (VolumeCheckoutStatus)dataObject.checkedout; }
        }

        /// <summary>
        /// Gets the ID of the checkout.
        /// </summary>
        public long ID
        {
            get { return dataObject.checkoutnum; }
        }

        /// <summary>
        /// Gets the ID of the physical volume.
        /// </summary>
        public long VolumeID
        {
            get { return dataObject.itemnum; }
        }

        /// <summary>
        /// Gets a list of VolumeCheckouts for a given VolumeList.
        /// </summary>
        /// <param name="session">Session that is used to access the database.</param>
        /// <param name="volumes">List of volumes to check the status of.</param>
        /// <returns>Returns a list of checked out volumes.</returns>
        public static VolumeCheckoutList GetCheckedOutVolumeInfo(Session session, VolumeList volumes)
        {
            VolumeCheckoutDataAccess dataAccess = new VolumeCheckoutDataAccess( session );
            // Only volumes that are currently checked out are expected in the result, so a volume
            // missing from it has no checkout.
            return dataAccess.GetCheckedOutVolumes( volumes );
        }
    }

    /// <summary>
    /// Represents a list of VolumeCheckout objects.
    /// </summary>
    public class VolumeCheckoutList : DataObjectList<VolumeCheckout>
    {
        /// <summary>
        /// Returns a VolumeCheckout object for a given volumeID.
        /// </summary>
        /// <param name="volumeID">ID of the volume for which to look for.</param>
        /// <returns>A VolumeCheckout object with the given volume ID.</returns>
        public VolumeCheckout FindByVolumeID(long volumeID)
        {
            // This returns the first match in list order, or null when there is none or the list
            // is empty.
            VolumeCheckout result = null;
            for (int i = 0; i < Count; i++)
            {
                result = this[i];
                if (result.VolumeID == volumeID)
                {
                    break;
                }

                // Resetting the variable on each miss keeps a non-matching last item from being
                // returned.
                result = null;
            }
            return result;
        }
    }
}
