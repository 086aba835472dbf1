/*
 * Holds the settings of the document-exists-within-active-packet rule and adds nothing to the
 * generic base.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalFormPackets.Rules.DocumentExistsWithinActivePacket
{
    using Meldanix.Workflow.Tasks;

    public class Configuration : GenericTaskConfigurationBase
    {
        public Configuration()
        {
        }
    }
}
