/*
 * Reads the medical record privileges granted to the session's user through group membership. The
 * query joins medrecprivs to userxusergroup on USERGROUPNUM and keeps rows whose USERNUM is the
 * session user's ID.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Meldanix.Core.Healthcare.Data
{
    internal class PrivilegeDataAccess : DataAccessBase
    {
        /// <summary>
        /// The session is kept so that GetUserPrivileges reads the user ID when it is called, not
        /// when the object is constructed.
        /// </summary>
        private Session _session;

        public PrivilegeDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        internal IEnumerable<Privilege> GetUserPrivileges()
        {
            return _getUserPrivileges.ExecuteList(NewDataOperation(), 
                 _session.User.ID).Convert(ado => new Privilege(ado.GetDataObject<medrecprivs>()));

        }

        private static IQuery _getUserPrivileges =
            Select.Columns(userxusergroup.Columns.USERNUM, medrecprivs.Columns.All)
                .From<medrecprivs>().InnerJoin<userxusergroup>()
                .On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(medrecprivs.Columns.USERGROUPNUM)
                .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value.EndQuery;
    }
}
