/*
 * Read-only wrapper over a licenseaffinity data row that exposes its product type, flags, sequence
 * number and user group number as longs; LicenseAffinityList holds a collection of these wrappers.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.License
{
    public class LicenseAffinity : DataObjectContainer<licenseaffinity>
    {
        public long ProductTypeID 
        {
            get { return dataObject.producttype; }
        }
        public long Flags
        {
            get { return dataObject.flags; }
        }

        public long SequenceNumber
        {
            get { return dataObject.seqnum; }
        }

        public long UserGroupID 
        {
            get { return dataObject.usergroupnum; }
        }
    }

    public class LicenseAffinityList : DataObjectList<LicenseAffinity>
    {
        public LicenseAffinityList()
        {
        }
    }
}
