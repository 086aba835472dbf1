/*
 * Maps a row of the aliased fieldappxusergroup schema table to a typed object that links a field
 * application ID to a user group number with a flags value, and provides a list type for
 * collections of these rows.
 */
using Schema = FenteLor;
using System;

using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Briefcase
{
    public class FieldAppByUserGroupList : DataObjectList<FielpAppByUserGroup>
    {
    }

    public class FielpAppByUserGroup : DataObjectContainer<Schema.fieldappxusergroup>
    {
        public FielpAppByUserGroup()
        {
        }

        /// <summary>
        /// The properties write straight into the wrapped data object, so the new row holds both
        /// IDs as soon as it is built.
        /// </summary>
        public FielpAppByUserGroup(long fieldAppId, long userGroupId)
        {
            FieldAppId = fieldAppId;
            UserGroupId = userGroupId;
        }

        public long FieldAppId
        {
            get => dataObject.fieldappid;

            set => dataObject.fieldappid = value;
        }

        public long UserGroupId
        {
            get => dataObject.usergroupnum;

            set => dataObject.usergroupnum = value;
        }

        public long Flags
        {
            get => dataObject.flags;

            set => dataObject.flags = value;
        }
    }
}
