/*
 * Wraps a physician group record that holds the group's number and name. It also carries a
 * separate group-user record whose flags decide how the group covers for others. A new instance
 * starts with an empty group-user record, which code in the same assembly can replace. The static
 * lookup reads a group from the session's data source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords
{
    using Meldanix.Core.MedicalRecords.Data;
    using Meldanix.Data.Legacy;
    using FenteLor;

    public class PhysicianGroup : DataObjectContainer<physmedgroup>, IDataIndexedByName
    {
        #region Fields

        private physmedgroupxuser _physmgxuser;

        #endregion

        #region Constructors


        public PhysicianGroup()
            : base()
        {
            // Created here so that CoverForOthers has a record to read on a freshly constructed
            // group.
            _physmgxuser = new physmedgroupxuser();
        }
        #endregion

        #region Public Properties
                
        public long ID
        {
            get { return this.dataObject.physmedgroupnum; }
            set { this.dataObject.physmedgroupnum = value; }
        }

        public string Name
        {
            get { return this.dataObject.physmedgroupname; }
            set { this.dataObject.physmedgroupname = value; }
        }
        
        internal physmedgroupxuser physmedgroupxuser
        {
            get { return _physmgxuser; }
            set { _physmgxuser = value; }
        }
        
        internal CoverType CoverForOthers
        {
            get
            {
                CoverType result = CoverType.None;
                // The view level counts only when coverforothers is exactly 1. Any other value,
                // including 0, gives CoverType.None, and the stored view value is cast to
                // CoverType without range checking.
                if (_physmgxuser.coverforothers == 1)
                {
                    result = (CoverType)_physmgxuser.viewforothers;
                }
                return result;
            }
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// The int group ID is passed as given; the ID property itself is a long.
        /// </summary>
        public static PhysicianGroup GetPhysicianGroup(Session session, int groupID)
        {
            PhysicianGroupDataAccess da = new PhysicianGroupDataAccess(session.DataSourceName);

            return da.GetPhysicianGroup(groupID);
        }

        #endregion
    }
}
