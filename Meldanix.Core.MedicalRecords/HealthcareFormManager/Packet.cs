/*
 * Holds one packet row together with the category list it was loaded with. ID, Name and Enabled
 * read and write the underlying row directly, and Enabled turns the stored disabled flag into a
 * yes or no value. The static lookup creates a data access object for the given data source and
 * passes the user number straight to it.
 */
using Schema = FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    /// <summary>
    /// A packet row with its categories attached, filled in by the authorized packet query.
    /// </summary>
    public class Packet : CoreDataObjectContainerDataSourceBased<Schema.prfpacket>
    {
        public Packet() :
            base()
        { }

        public Packet(prfpacket dataObject, CategoryList categoryList)
        {
            base.dataObject = dataObject;
            // The list is kept by reference and is not checked, so null is accepted.
            CategoryList = categoryList;
        }

        public CategoryList CategoryList { get; set; }

        public long ID
        {
            get { return dataObject.prfpacketnum; }
            set { dataObject.prfpacketnum = value; }
        }

        public string Name
        {
            get { return dataObject.prfpacketname; }
            set { dataObject.prfpacketname = value; }
        }

        /// <summary>
        /// Stored as a disabled flag: 0 means enabled, and any nonzero value reads as disabled.
        /// </summary>
        public bool Enabled
        {
            get { return dataObject.prfpacketisdisabled == 0; }
            // Only 0 or 1 is written. For example, a stored 5 reads as disabled, and setting false
            // then stores 1.
            set {
                if (value)
                {
                    dataObject.prfpacketisdisabled = 0;
                }
                else
                {
                    dataObject.prfpacketisdisabled = 1;
                }
            }
        }

        public static PacketList GetAuthorizedCategoriesAndPackets(string dataSourceName, long userID)
        {
            // A new data access object is created for each call.
            PacketDataAccess dataAccess = new PacketDataAccess(dataSourceName);
            return dataAccess.GetAuthorizedCategoriesAndPackets(userID);
        }
    }

    public class PacketList : DataObjectList<Packet>
    {
        public PacketList() { }
    }
}
