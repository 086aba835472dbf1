/*
 * Wraps a packet category data row. Its ID, name and flags properties read and write straight
 * through to that row, and two categories compare by ID alone.
 */
using Schema = FenteLor;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;



namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    public class Category : CoreDataObjectContainerDataSourceBased<FenteLor.prfpacketcategory>, IEquatable<Category>
    {
        public Category()
        { }

        public Category(Schema.prfpacketcategory dataObject)
        {
            this.dataObject = dataObject;
        }

        public long ID
        {
            get { return dataObject.prfpacketcatnum; }
            set { dataObject.prfpacketcatnum = value; }
        }

        public String Name
        {
            get { return dataObject.prfpacketcatname; }
            set { dataObject.prfpacketcatname = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        /// <summary>
        /// Equal when the IDs match, even if the name or flags differ. other must not be null,
        /// because its ID is read without a check.
        /// </summary>
        public bool Equals(Category other)
        {
            return ID.Equals(other.ID);
        }
    }
}
