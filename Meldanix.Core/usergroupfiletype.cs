/*
 * Wraps one usergroupxfiletype row, which pairs a user group ID with a file type ID. Both IDs can
 * be read by any caller but set only inside this assembly.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core.Data;

namespace Meldanix.Core
{
    public sealed class UserGroupFileType : CoreDataObjectContainerDataSourceBased<usergroupxfiletype>
    {
        /// <summary>
        /// Marked obsolete as an error, so calling it fails to compile; use the data-source
        /// constructor.
        /// </summary>
        [Obsolete("Do not use", true)]
        public UserGroupFileType()
        {
        }

        public UserGroupFileType(string dataSourceName)
        {
            this.DataSourceName = dataSourceName;
        }

        public long FileTypeID
        {
            get { return ((usergroupxfiletype)dataObject).filetypenum; }
            internal set { ((usergroupxfiletype)dataObject).filetypenum = value; }
        }

        public long UserGroupID
        {
            get { return ((usergroupxfiletype)dataObject).usergroupnum; }
            internal set { ((usergroupxfiletype)dataObject).usergroupnum = value; }
        }
    }
}
