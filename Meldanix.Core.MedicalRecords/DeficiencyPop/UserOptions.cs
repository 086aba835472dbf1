/*
 * Holds one user's deficiency list display options, whether the list is collapsed and how wide it
 * is, in a session-bound data object. GetUserOptions loads the current user's stored row, or
 * builds defaults when none exists. Save writes the object back through the data access class.
 */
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
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.DeficiencyPop.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal sealed class UserOptions : CoreDataObjectContainerSessionBased<defpopuseroptions>, IUserOptions
    {
        /// <summary>
        /// Marked Obsolete with the error flag set, so any direct call fails to compile; its
        /// message reserves it for the data layer.
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public UserOptions()
        {
        }

        private UserOptions(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            Session = session;
            // Sets usernum to the session user's ID, which UserID then returns.
            dataObject.usernum = Session.User.ID;
        }

        public bool IsCollapsed
        {
            // Stored as a number: any positive value reads as collapsed, while setting true writes
            // 1 and setting false writes 0.
            get => dataObject.deflistcollapsed > 0;
            set => dataObject.deflistcollapsed = Convert.ToInt64(value);
        }

        public long DeficiencyListWidth
        {
            get => dataObject.deflistwidthpct;
            set => dataObject.deflistwidthpct = value;
        }

        public long UserID => dataObject.usernum;

        private const bool DEFAULT_IS_DEF_POP_LIST_COLLAPSED = true;
        private const int DEFAULT_DEF_POP_LIST_WIDTH_PERCENTAGE = 30;

        private static UserOptions getDefaultOptions(Session session)
        {
            return new UserOptions(session)
            {
                IsCollapsed = DEFAULT_IS_DEF_POP_LIST_COLLAPSED,
                DeficiencyListWidth = DEFAULT_DEF_POP_LIST_WIDTH_PERCENTAGE
            };
        }

        #region DB Connected Methods

        internal static UserOptions GetUserOptions(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            UserOptions userOptions = new UserOptionsDataAccess(session).GetUserOptions(session.User.ID);

            // With no stored row, the defaults (collapsed, width 30) are returned but not stored
            // until Save is called.
            if (userOptions == null)
            {
                userOptions = getDefaultOptions(session);
            }

            return userOptions;
        }

        public void Save()
        {
            new UserOptionsDataAccess(Session).Save(this);
        }

        #endregion DB Connected Methods
    }
}
