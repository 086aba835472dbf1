using System;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    /// <summary>
    /// Thrown when a screen without a component template has no views to write; the viewer page
    /// shows its message as the error page.
    /// </summary>
    public class NoViewsConfiguredForScreen : Exception
    {
        public NoViewsConfiguredForScreen(string message)
            : base(message)
        {
        }
    }
}
