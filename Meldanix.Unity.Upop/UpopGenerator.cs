using System.IO;
using System.Xml.Serialization;

namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Provides action file and link generation for Unity Client actions.
    /// </summary>
    public class UpopGenerator
    {
        private const string UpopExtension = "upop";

        internal UpopGenerator()
        {
        }

        /// <summary>
        /// Used to generate a UPOP file.
        /// </summary>
        /// <param name="action">The action to use when generating the file.</param>
        /// <returns>An in-memory UPOP file.</returns>
        protected virtual PageData CreateUpopFile(
            Meldanix.Canvas.Automation.UpopAction action)
        {
            // Serialises the whole automation file wrapper, not the bare action.
            var serializer = new XmlSerializer(
                typeof(Meldanix.Canvas.Automation.UpopAutomationFile));

            MemoryStream memoryStream = null;
            try
            {
                memoryStream = new MemoryStream();
                serializer.Serialize(
                    memoryStream,
                    GetSignedAutomationFile(action));
                // Rewound so whoever reads the PageData starts at the first byte instead of at the
                // end of the stream.
                memoryStream.Position = 0;

                // On success the stream is not disposed here; it passes to the returned PageData.
                return new PageData(memoryStream, UpopExtension);
            }
            catch
            {
                // Disposed only on failure, then rethrown with the original stack trace.
                memoryStream?.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Used to create a UPOP link.
        /// </summary>
        /// <param name="action">The action to use when generating the link.</param>
        protected virtual string CreateUpopLink(
            Meldanix.Canvas.Automation.ISupportUriSharing action)
        {
            // Links are not signed; only the file form goes through GetSignedAutomationFile.
            return action.ResolveUri();
        }

        private static Meldanix.Canvas.Automation.UpopAutomationFile GetSignedAutomationFile(
            Meldanix.Canvas.Automation.UpopAction action)
        {
            var file = new Meldanix.Canvas.Automation.UpopAutomationFile();
            file.AddAction(action);
            // Signing follows AddAction so the signature covers the action it contains.
            file.UpdateSignature();
            return file;
        }
    }
}
