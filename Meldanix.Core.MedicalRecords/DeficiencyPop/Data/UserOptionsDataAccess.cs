/*
 * Reads and writes one user's deficiency-list options row, keyed by user number. UserOptions uses
 * GetUserOptions to load the row and Save to store it. The session held here is handed to attached
 * session state through OnSessionAttach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop.Data
{
    internal sealed class UserOptionsDataAccess : DataAccessBase
    {
        private readonly Session _session;

        /// <summary>
        /// session.DataSourceName is read before the base constructor runs, so a null session fails
        /// here and not in a guard.
        /// </summary>
        internal UserOptionsDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            obj.SessionObject = _session;
        }

        /// <summary>
        /// One static query serves every instance; the user number is supplied as the parameter
        /// value on each call.
        /// </summary>
        private static readonly IQuery _getUserOptions = Select.From<defpopuseroptions>()
                    .Where.Column(defpopuseroptions.Columns.USERNUM).Equals.Value
                    .EndQuery;

        internal UserOptions GetUserOptions(long userID)
        {
            // UserOptions.GetUserOptions treats a null result as no saved row and falls back to
            // defaults.
            return _getUserOptions.ExecuteAs<UserOptions>(NewDataOperation(), userID);
        }

        internal void Save(UserOptions userOptions)
        {
            // A new object is inserted, and an existing one is updated only when dirty; a clean
            // existing object writes nothing.
            if (userOptions.IsNew)
            {
                Insert(userOptions);
            }
            else if (userOptions.IsDirty)
            {
                // Updates by user number, so only this user's row changes.
                NewDataOperation().Update(userOptions, new WhereClause(defpopuseroptions.Columns.USERNUM, userOptions.UserID));
            }
        }
    }
}
