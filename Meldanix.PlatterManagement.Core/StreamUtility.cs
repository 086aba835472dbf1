using System.IO;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Stream helpers for the platter urls.
    /// </summary>
    internal static class StreamUtility
    {
        /// <summary>
        /// Copies the source from its current position to its end into a new file at filePath;
        /// an existing file there is replaced.
        /// </summary>
        internal static void CopyStreamToFile(IPMSessionContext context, Stream source, string filePath)
        {
            using (FileStream destination = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                source.CopyTo(destination);
                destination.Flush();
            }

            if (context.Logger.ShouldLogFileIODetails)
            {
                context.Logger.SetData(filePath, true);
                context.Logger.LogMessage("Copied stream to temporary file");
            }
        }
    }
}
