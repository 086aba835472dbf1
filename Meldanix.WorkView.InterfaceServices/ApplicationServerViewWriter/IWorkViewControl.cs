/*
 * Control contract with a write-only Settings property for handing in settings.
 */
namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    internal interface IWorkViewControl
    {
        IWorkViewControlSettings Settings { set; }
    }
}
