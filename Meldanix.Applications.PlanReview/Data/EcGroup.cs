/*
 * Wraps an ecgroup record as EcGroup, whose four properties read and write the record's fields
 * directly. EcGroupList holds these groups and has only a default constructor. Both classes carry
 * the same ElementClass setting.
 */
using System;
using System.ServiceModel;
using Meldanix.Types;
using Meldanix.Public;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Types.Emit;
using Meldanix.Public.Generic;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Each property below is marked ElementField and maps straight onto one ecgroup field.
    /// </summary>
    [ElementClass( ElementSerialization.Suppressed )]
    public class EcGroup : DataObjectContainer<ecgroup>
    {
        #region data object properties
        public ecgroup DataObject
        {
            get { return dataObject; }
        }

        [ElementField]
        public long ID
        {
            get { return dataObject.ecgroupnum; }
            set { dataObject.ecgroupnum = value; }
        }

        [ElementField]
        public string Name
        {
            get { return dataObject.ecgroupname; }
            set { dataObject.ecgroupname = value; }
        }

        [ElementField]
        public long OwnerID
        {
            // Maps to ecownernum, the number of the group's owner.
            get { return dataObject.ecownernum; }
            set { dataObject.ecownernum = value; }
        }

        [ElementField]
        public DateTime DateCreated
        {
            get { return dataObject.datecreated; }
            set { dataObject.datecreated = value; }
        }
        #endregion
    }

    [ElementClass( ElementSerialization.Suppressed )]
    public class EcGroupList : DataObjectList<EcGroup>
    {
        #region constructors
        /// <summary>
        /// Adds nothing to the base list's own constructor.
        /// </summary>
        public EcGroupList()
            : base()
        {
            return;
        }
        #endregion
    }
}
