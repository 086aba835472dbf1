/*
 * Gives the internal (non-routed) kind of chart message its own type, its list and its entry
 * points for reading and sending. GetMessages loads every message to the session user and keeps
 * those flagged IsInternal, each wrapped through the ChartMessage constructor. The session
 * constructor fixes the routing type to Internal, and the static Send helper builds on it. Sending
 * defers to the base class first and only then writes a messaging entry to the deficiency
 * transaction log.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;

using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords
{
    public class InternalChartMessage : ChartMessage
    {
        #region Constructors
        /// <summary>
        /// The true argument makes any call to this constructor a compile error, so instances come
        /// only from the two constructors below.
        /// </summary>
        [Obsolete("Do not use", true)]
        public InternalChartMessage() : base() { }

        public InternalChartMessage(Session session) : base(session)
        {
            SetRoutingType(RoutingType.Internal);
        }

        public InternalChartMessage(ChartMessage cm) : base(cm) { }
        #endregion


        #region Static Methods
        /// <summary>
        /// Because this hides the base GetMessages with new, a call made through the ChartMessage
        /// type still runs the base version and not this internal-only filter.
        /// </summary>
        public new static InternalChartMessageList GetMessages(Session session)
        {
            var messageAccess = new ChartMessageDataAccess(session);

            return FilterInternal(messageAccess.GetChartMessagesToUser(session.User.ID));
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// The result holds fresh InternalChartMessage wrappers, not the input objects, and keeps
        /// the input order; an empty input gives an empty list.
        /// </summary>
        private static InternalChartMessageList FilterInternal(IEnumerable<ChartMessage> messages)
        {
            var imList = new InternalChartMessageList();

            foreach (ChartMessage m in messages)
            {
                if (m.IsInternal)
                {
                    imList.Add(new InternalChartMessage(m));
                }
            }

            return imList;
        }
        #endregion

        #region Public Methods
        public override void Send()
        {
            base.Send();

            // The log entry is written only after base.Send returns, so a send that throws leaves
            // no messaging entry.
            LogSend(DeficiencyTransactionLogAction.Messaging);
        }
        #endregion

        protected override ChartMessage CreateReply()
        {
            return new InternalChartMessage(this.Session);
        }

        #region Internal Methods
        internal static new void Send(Session session, long chartID, string message, long senderUserID, long recipientUserID)
        {
            // Both the sender and the recipient must hold the Messaging privilege. If either lacks
            // it, nothing is sent and nothing tells the caller.
            if (Privilege.CheckPrivilege(session, senderUserID, MedicalRecordsPrivilegeType.Messaging)
                && Privilege.CheckPrivilege(session, recipientUserID, MedicalRecordsPrivilegeType.Messaging))
            {
                var cm = new InternalChartMessage(session);
                cm.ChartID = chartID;
                cm.Text = message;
                cm.FromUserID = senderUserID;
                cm.ToUserID = recipientUserID;

                cm.Send();
            }
        }
        #endregion
    }
}
