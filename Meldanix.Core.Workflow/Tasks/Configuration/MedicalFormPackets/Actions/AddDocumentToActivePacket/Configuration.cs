/*
 * Configuration for the add-to-active-packet action. It stores nothing beyond what the base class
 * provides.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalFormPackets.Actions.AddDocumentToActivePacket
{
    public class Configuration : GenericTaskConfigurationBase
    {
        public Configuration() { }
    }
}
