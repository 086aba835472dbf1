namespace Meldanix.Common.Core
{
    /// <summary>
    /// Numbers of the system's built-in file types, as a file type list finds them.
    /// </summary>
    public static class SystemFileTypes
    {
        public const long PlainText = (long)OnBaseStudio.FileTypes.Text;
    }
}
