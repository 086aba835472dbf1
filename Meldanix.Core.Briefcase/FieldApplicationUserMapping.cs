using System;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Briefcase
{
    /// <summary>
    /// This class defines a mapping between users in the Field Application & users in OnBase
    /// </summary>
    public class FieldApplicationUserMapping : DataObjectContainer<fappusermapping>
    {
        /// <summary>
        /// Initializes a new instance of a Field Application User Mapping
        /// </summary>
        public FieldApplicationUserMapping()
        {
        }

        /// <summary>
        /// Gets or sets the Field Application ID
        /// </summary>
        public long FieldAppID
        {
            get { return dataObject.fieldappid; }
            set { dataObject.fieldappid = value; }
        }

        /// <summary>
        /// Gtes or sets External User Name
        /// </summary>
        public String ExternalUserName
        {
            get { return dataObject.extusername; }
            set { dataObject.extusername = value; }
        }

        /// <summary>
        /// Gets or sets the OnBase User ID
        /// </summary>
        public long OnBaseUserID
        {
            // This is the system user number that GetMappedUserName resolves to a name.
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }
    }

    /// <summary>
    /// Represents a list of <seealso cref="FieldApplicationUserMapping"/>
    /// </summary>
    public class FieldApplicationUserMappingList : DataObjectList<FieldApplicationUserMapping>
    {
    }
}
