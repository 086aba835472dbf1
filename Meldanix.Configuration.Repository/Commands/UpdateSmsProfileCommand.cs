namespace Meldanix.Configuration.Repository.Commands
{
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;
    using Meldanix.Configuration.Repository.Items.SMS;

    /// <summary>
    /// Command to produce or update an SMS Profile.
    /// </summary>
    public class UpdateSmsProfileCommand : UpdateCommandBase<SmsProfile>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="UpdateSmsProfileCommand"/> command.
        /// </summary>
        /// <param name="smsProfile">The <see cref="SmsProfile"/> to update.</param>
        public UpdateSmsProfileCommand(SmsProfile smsProfile)
            : base(RepositoryCommandType.UpdateSmsProfile, smsProfile, serializeCreatedItemDataObjects: true)
        { }
    }
}
