using System;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    /// <summary>
    /// Thrown when a view or screen cannot be written because its editor version (classic views,
    /// an unknown version, a screen that is not a version 3 screen) has no writer.
    /// </summary>
    public class UnsupportedViewVersionException : Exception
    {
        public UnsupportedViewVersionException(string message)
            : base(message)
        {
        }

        public UnsupportedViewVersionException(long screenId, long editorVersion)
            : this(string.Format("Unable to create a ViewWriter for Screen ({0}) using Editor Version {1}", screenId, editorVersion))
        {
        }
    }
}
