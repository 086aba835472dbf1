/*
 * Supplies one grouping of logging types that UIManager registers at startup.
 */
namespace Meldanix.Core.OnDemandDiagnostics.UI
{
    internal interface IUIProvider
    {
        UIDiagnosticsGrouping GetGrouping();
    }
}
