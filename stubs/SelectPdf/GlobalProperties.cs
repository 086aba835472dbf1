// Stand-in for SelectPdf.GlobalProperties: the licence key the application assigns, kept as given.
namespace SelectPdf
{
    public static class GlobalProperties
    {
        public static string LicenseKey { get; set; }
    }
}
