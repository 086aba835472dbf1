using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;


namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// Sets the given <see cref="WVMobileApp" /> to <see cref="ApplicationStatusType.Active" />.
    /// </summary>
    public class SetMobileAppActiveCommand : MobileAppStatusCommandBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetMobileAppActiveCommand"/> class.
        /// </summary>
        /// <param name="mobileApp">The mobile application.</param>
        public SetMobileAppActiveCommand(WVMobileApp mobileApp)
            : base(mobileApp, RepositoryCommandType.SetMobileApplicationActive)
        {
        }
    }
}
