/*
 * Handles the repository command that updates the EIS Gateway message broker settings. It first
 * checks that the data source holds an EIS Gateway license, then turns the command properties into
 * an eismbsettings record and saves it through the EIS Gateway data access. The interval
 * properties are multiplied by 60 and the message size by 1048576 before saving.
 */
using System;
using System.Threading;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using FenteLor;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Types;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Configuration.Repository.Items.EISGateway
{
    [RepositoryCommand(RepositoryCommandType.UpdateEISGatewayMessageBrokerSettings)]
    class EISGlobalHandler : EISGWRepositoryItemBase
    {
        private const string ARICHVECHECKSECS = "archiveCheckSecs";
        private const string DELETEPROCCHECKSECS = "deleteProcCheckSecs";
        private const string BROKERCHECKSECS = "brokerCheckSecs";
        private const string MAXDEQUEUEMSGSIZE = "MaxDequeueMsgSize";
        private const string MAXDEQUEUENUMMSGS = "MaxDequeueNumMsgs";
        private const string DELETEFAULTSAFTERNDAYS = "deleteFaultsAfterNDays";



        public EISGlobalHandler() : base(null) { }

        /// <summary>
        /// Returns whether the session's data source has the EIS Gateway license; when it does not
        /// and throwException is set, it throws instead of returning false.
        /// </summary>
        public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData,
                                   bool throwException)
        {
            bool retval = true;
            bool licensed = WorkflowServerUtils.IsEISGatewayLicensed(session.DataSourceName);
            if (!licensed && throwException)
            {
                throw new System.Exception("EIS Gateway License is missing");
            }
            retval &= licensed;
            return retval;
        }

        /// <summary>
        /// Only the broker settings command does any work; any other command falls through, and
        /// ExecuteCommandResults.None is returned in every case.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command,
                                       SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation,
                                       IProgress<RepositoryProgressInfo> progress)
        {
            switch (command)
            {
                case RepositoryCommandType.UpdateEISGatewayMessageBrokerSettings:
                {
                    this.UpdateBrokerSettings(context, commandData);
                    break;
                }
            }
            return ExecuteCommandResults.None;
        }

        /// <summary>
        /// Reads six numeric properties, scales some of them, and writes all six in one
        /// UpdateMBSettings call on the data access taken from the save context.
        /// </summary>
        private void UpdateBrokerSettings(SaveContext context, RepositoryCommandData commandData)
        {
            EISGWRepositoryDataAccess dataAccess = context.GetDataAccess<EISGWRepositoryDataAccess>();

            // Each property is read with -1 as the default value.
            long archiveCheckSec = commandData.GetProperty(ARICHVECHECKSECS, -1L);
            long deleteProcCheckSec = commandData.GetProperty(DELETEPROCCHECKSECS, -1L);
            long brokerCheckSec = commandData.GetProperty(BROKERCHECKSECS, -1L);

            long MaxDequeueMsgSize = commandData.GetProperty(MAXDEQUEUEMSGSIZE, -1L);
            long MaxDequeueNumMsgs = commandData.GetProperty(MAXDEQUEUENUMMSGS, -1L);
            long DeleteFaultsAfterNDays = commandData.GetProperty(DELETEFAULTSAFTERNDAYS, -1L);

            eismbsettings mbsettings = new eismbsettings();
            // The three check intervals are multiplied by 60, so a value of 5 is stored as 300,
            // and a -1 default is stored as -60.
            mbsettings.archivechecksecs = (int)(archiveCheckSec * 60);
            mbsettings.deleteprocchecksecs = (int)(deleteProcCheckSec * 60);
            mbsettings.brokerchecksecs = (int)(brokerCheckSec * 60);
            // Multiplying by 1048576 (1024 × 1024) means a value of 2 is stored as 2097152, and a
            // -1 default is stored as -1048576.
            mbsettings.maxdequeuemsgsize = (int)(MaxDequeueMsgSize * 1048576);
            // The dequeue count and the fault retention days are stored without any scaling.
            mbsettings.maxdequeuenummsgs = (int)MaxDequeueNumMsgs;
            mbsettings.deletefaultsafterndays = (int)DeleteFaultsAfterNDays;

            dataAccess.UpdateMBSettings(mbsettings);
        }
    }
}
