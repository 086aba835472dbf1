using Meldanix.Unity.WorkView;

namespace Meldanix.Unity
{
    /// <summary>
    /// The base event arguments for all events that provide document contextual information to the <see cref="Application"/> event launcher.
    /// </summary>
    public abstract class DocumentEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets this event's <see cref="Document"/>.
        /// </summary>
        /// <returns>The <see cref= "Document"/>.</returns>
        public Document Document { get; internal set; }

        internal DocumentEventArgs(Document document)
        {
            Document = document;
        }
    }
}
