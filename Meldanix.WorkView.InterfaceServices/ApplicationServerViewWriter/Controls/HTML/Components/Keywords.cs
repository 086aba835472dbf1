namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    /// <summary>
    /// The minimum session logging levels the components write their diagnostics at. A missing
    /// image or snippet resource is an error, so it shows at the lowest level (1, Minimal).
    /// </summary>
    internal static class Keywords
    {
        public const long WebServices = 1;
    }
}
