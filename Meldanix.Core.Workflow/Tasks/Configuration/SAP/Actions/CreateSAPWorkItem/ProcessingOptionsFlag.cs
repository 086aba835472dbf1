/*
 * Holds one option bit; zero, the default value, has no name here.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.SAP.Actions.CreateSAPWorkItem
{
    public enum ProcessingOptionsFlag
    {
        UseAutoNameString = 0x00000001,

    }
}
