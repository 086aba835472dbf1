using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentPacket.Actions.GenerateDocumentPacket
{
    /// <summary>
    /// Strongly-typed configuration of the "Generate Document Packet" action task type.
    /// </summary>
    public class Configuration : GenericTaskConfigurationBase
    {
        #region Constructor(s)

        public Configuration()
        {
        }
        #endregion
    }
}
