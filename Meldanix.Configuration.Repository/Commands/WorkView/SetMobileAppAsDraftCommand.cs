using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// Sets the given <see cref="WVMobileApp" /> to being a Draft application.
    /// </summary>
    public class SetMobileAppAsDraftCommand : MobileAppStatusCommandBase
    {
        /// <summary>
        /// The following is the property name for the expected draft ID.
        /// </summary>
        public const string ExpectedDraftIDPropName = "ExpectedDraftID";

        private readonly long _expectedDraftID;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetMobileAppAsDraftCommand"/> class.
        /// </summary>
        /// <param name="mobileApp">The mobile application.</param>
        /// <param name="expectedDraftID">
        /// The expected draft ID that the application was checked out from.
        /// </param>
        public SetMobileAppAsDraftCommand(WVMobileApp mobileApp, long expectedDraftID)
            : base(mobileApp, RepositoryCommandType.SetMobileApplicationDraft)
        {
            // The server checks this value against the draft the app was checked out from.
            _expectedDraftID = expectedDraftID;
        }

        /// <inheritdoc />
        public override async Task<ClientRepositoryCommandData> SerializeAsync(
            CancellationToken cancellation)
        {
            // The base class fills in the common status data first; the expected draft ID is added
            // on top of it.
            ClientRepositoryCommandData command = await base.SerializeAsync(
                cancellation);
            // Under the public key name, which other code can read back from the data.
            command.SetProperty(ExpectedDraftIDPropName, _expectedDraftID);
            return command;
        }
    }
}
