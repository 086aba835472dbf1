using System.IO;

namespace Meldanix.Common.Core.Email
{
    /// <summary>
    /// A user's XML settings file as handed to the client: the update status and, when the
    /// status calls for it, the file's content (null otherwise).
    /// </summary>
    public class SettingsFilePackage
    {
        public SettingsFilePackage(XMLUserConfigUpdate updateStatus, Stream fileStream)
        {
            UpdateStatus = updateStatus;
            FileStream = fileStream;
        }

        public XMLUserConfigUpdate UpdateStatus { get; }

        public Stream FileStream { get; }
    }
}
