using Meldanix.Common.Core.Repository;
using System.Linq;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Specifies configurations specific to the EIS Gateway
    /// </summary>
    public class EISGatewayGlobals
    {
        /// <summary>
        /// The repository is stored for the life of this object, yet no member shown here reads it.
        /// </summary>
        private Repository _repository;
        /// <summary>
        /// This starts true and nothing in this class ever assigns it, so IsWSPEnabled always
        /// returns true. Because of that, IsEisOnRampLicensed is true whatever the message broker
        /// license says.
        /// </summary>
        private bool _wspBool = true;

        /// <summary>
        /// Constructor for the EISGatewayGlobals class
        /// </summary>
        /// <param name="repository"></param>
        public EISGatewayGlobals(Repository repository)
        {
            // No null check is made here, so a null repository is accepted and stored as is.
            _repository = repository;
        }


        /// <summary>
        /// Specifies if the EIS Gateway is licensed
        /// </summary>
        public bool IsEISGatewayLicensed { get; internal set; }

        /// <summary>
        /// Specifies if the EIS Messages broker is licensed
        /// </summary>
        public bool IsEISMessageBrokerLicensed { get; internal set; }

        /// <summary>
        /// Specifies if the EIS gateway is licensed for WSP
        /// </summary>
        /// <remarks>
        /// This is always true because OnBase doesn't have WSP licensing.  It is kept
        /// for backwards compatibility.
        /// </remarks>
        public bool IsWSPEnabled => _wspBool;

        /// <summary>
        /// Specifies if EIS Workflow Messaging (queue, publish, OLF event handler execution) is licensed
        /// </summary>
        public bool IsEISWorkflowMessagingLicensed => IsEISMessageBrokerLicensed;

        /// <summary>
        /// Specifies if the EIS Serialization Option is licensed
        /// </summary>
        public bool IsEISSerializationTypeLicensed => true;

        /// <summary>
        /// Specifies if the Ethos API module is enabled
        /// </summary>
        public bool IsEthosAPILicensed => IsEISMessageBrokerLicensed;

        /// <summary>
        /// Specifies if the EIS Offramp is licensed
        /// </summary>
        public bool IsEisOffRampLicensed => IsEISWorkflowMessagingLicensed;

        /// <summary>
        /// Specifies if the EIS Onramp is licensed
        /// </summary>
        public bool IsEisOnRampLicensed => IsEISWorkflowMessagingLicensed || IsWSPEnabled;

        /// <summary>
        /// Represents the frequency at which to check to archive messages in the
        /// Eis Archiving Subsystem
        /// </summary>
        public long ArchiveCheck { get; internal set; }

        /// <summary>
        /// Represents the frequency at which to check to delete archived messages in the
        /// Eis Archiving Subsystem
        /// </summary>
        public long DeleteCheck { get; internal set; }

        /// <summary>
        /// Represents the frequency at which to check to dequeue messages in the
        /// Eis task processor
        /// </summary>
        public long BrokerCheck { get; internal set; }

        /// <summary>
        /// Represents the maximum size Onbase will dequeue from the ODBC channel 
        /// during a deque. 
        /// </summary>
        public long MaxDequeueSize { get; internal set; }

        /// <summary>
        /// Represents the maximum number of message OnBase will dequeue from the ODBC channel 
        /// during a deque. 
        /// </summary>
        public long MaxDequeueNumMsgs { get; internal set; }

        /// <summary>
        /// Represents the amount of time in days that an Eis Fault
        /// will be persisted before being purged.
        /// </summary>
        public long DeleteFaultsAfterDays { get; internal set; }

        /// <summary>
        /// Indicates if this database is a production database
        /// </summary>
        public bool IsProductionDatabase { get; internal set; }
    }
}
