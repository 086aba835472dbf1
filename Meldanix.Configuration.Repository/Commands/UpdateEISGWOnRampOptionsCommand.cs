using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Defines a repository command to update (via its update properties) an EIS OnRamp Options.
    /// </summary>
    public class UpdateEISGWOnRampOptionsCommand : UpdateCommandBase<EISGWOnRampOptions>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateEISGWOnRampOptionsCommand" /> class.
        /// </summary>
        public UpdateEISGWOnRampOptionsCommand(EISGWOnRampOptions options)
            : base(RepositoryCommandType.UpdateEISGWOnRampOptionsCommand, options, true)
        {
        }
    }
}
