/*
 * Loads the chart print templates that the session's user may use. The query joins templates to
 * group grants and to the user's group memberships, keeps templates granted to any of the user's
 * groups, and sorts them by name. GetTemplatesForUser reads the user from the stored session, so
 * it needs an instance built with the session constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class PrintTemplateDataAccess : DataAccessBase
    {
        public PrintTemplateDataAccess(string datasourceName) : base(datasourceName) { }

        /// <summary>
        /// Set only by the session constructor and handed to the session state on attach when
        /// present.
        /// </summary>
        private Session __Session;
        public PrintTemplateDataAccess(Session session) : base(session.DataSourceName) => __Session = session;
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (__Session != null)
                obj.SessionObject = __Session;
        }

        /// <summary>
        /// Do not use this method!
        /// </summary>
        [Obsolete("Do not use. Use GetTemplatesForUser", true)]
        public PrintTemplateList All()
        {
            // Returns every template regardless of user. The Obsolete attribute with its error
            // flag set makes any call a compile error.
            return NewDataOperation().SelectList<PrintTemplateList>();
        }

        public PrintTemplateList GetTemplatesForUser()
        {
            // The current user's ID fills the USERNUM placeholder on the group-membership join.
            var result = _getTemplatesForUser.ExecuteList(NewDataOperation(), __Session.User.ID);
            var convertedResult = new PrintTemplateList();
            // Only the chtprinttmpl part of each joined row is kept; the grant and membership
            // columns are discarded.
            convertedResult.AddRange(result.Convert(ado => new PrintTemplate(ado.GetDataObject<chtprinttmpl>())));
            return convertedResult;
        }

        /// <summary>
        /// Distinct is needed because a user in two groups that both grant the same template would
        /// otherwise receive it twice.
        /// </summary>
        private static IQuery _getTemplatesForUser = Select
            .Distinct
            .From<chtprinttmpl>().InnerJoin<usergchtprinttmpl>().On.Column(chtprinttmpl.Columns.CHTPRINTTMPLNUM)
                .Equals.Column(usergchtprinttmpl.Columns.CHTPRINTTMPLNUM)
            .InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergchtprinttmpl.Columns.USERGROUPNUM)
            .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
            .OrderAscendingBy.Column(chtprinttmpl.Columns.CHTPRINTTMPLNAME)
            .EndQuery;
    }
}
