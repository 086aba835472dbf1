/*
 * Holds the settings of the add-document-to-new-packet action and adds nothing to the generic
 * base.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalFormPackets.Actions.AddDocumentToNewPacket
{
    using Meldanix.Workflow.Tasks;

    public class Configuration : GenericTaskConfigurationBase
    {
        public Configuration()
        {
        }
    }
}
