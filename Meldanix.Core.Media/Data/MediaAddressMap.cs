/*
 * Wraps one address-map row and binds it to a data source by name rather than to a session. Each
 * column is a read-write property that goes straight to the underlying data object. Two derived
 * properties append fixed path suffixes to the distribution address. A static helper loads the
 * address-map list through whichever media data access factory is registered.
 */
using FenteLor;
using Meldanix.Types.Emit;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Media.Data
{
    [ElementClass()]
    public class MediaAddressMap :
        CoreDataObjectContainerDataSourceBased<mpaddressmap>
    {
        public MediaAddressMap()
            : base()
        {
        }

        /// <summary>
        /// Sets DataSourceName after the base constructor has run, which ties the object to the
        /// named source.
        /// </summary>
        public MediaAddressMap(string dataSourceName)
            : base()
        {
            DataSourceName = dataSourceName;
        }


        public long ID
        {
            get { return dataObject.mpaddressmapnum; }
            set { dataObject.mpaddressmapnum = value; }
        }

        public string AddressMapName
        {
            get { return dataObject.mpaddressmapname; }
            set { dataObject.mpaddressmapname = value; }
        }

        public long AddressType
        {
            get { return dataObject.addresstype; }
            set { dataObject.addresstype = value; }
        }

        public string NetworkAddress
        {
            get { return dataObject.mpnetworkaddress; }
            set { dataObject.mpnetworkaddress = value; }
        }

        public string NetworkAddressMask
        {
            get { return dataObject.mpnetworkaddressmask; }
            set { dataObject.mpnetworkaddressmask = value; }
        }

        public string DistAddress
        {
            get { return dataObject.mpdistaddress; }
            set { dataObject.mpdistaddress = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        /// <summary>
        /// Gets the Distribution IP address + /live
        /// </summary>
        public string LiveDistributionAddress
        {
            get
            {
                return DistAddress + "/live";
            }
        }

        /// <summary>
        /// Gets the Distribution IP address + /mcvod
        /// </summary>
        public string VodDistributionAddress
        {
            get
            {
                return DistAddress + "/mcvod";
            }
        }

        public static MediaAddressMapList GetMediaAddressMaps(string dataSourceName)
        {
            // Resolves the factory on every call, so a factory installed later through
            // InitializeFactory takes effect here.
            return MediaDataAccessRegistry.Instance.GetService()
                .Create(dataSourceName).GetMediaAddressMapList();
        }
    }
}
