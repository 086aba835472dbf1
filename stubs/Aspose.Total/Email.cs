// Stand-in for Aspose.Email's MHTML save options: which parts to write and the header templates by name.
using System;
using System.Collections.Generic;

namespace Aspose.Email
{
    [Flags]
    public enum MhtFormatOptions
    {
        None = 0,
        WriteHeader = 1
    }

    public class MhtSaveOptions
    {
        public MhtFormatOptions MhtFormatOptions { get; set; }

        /// <summary>
        /// The header line templates, by header name; a name that has none throws on read.
        /// </summary>
        public IDictionary<string, string> FormatTemplates { get; } = new Dictionary<string, string>
        {
            { "Subject", "Subject: {0}" },
            { "To", "To: {0}" },
            { "Cc", "Cc: {0}" },
            { "Bcc", "Bcc: {0}" },
            { "From", "From: {0}" },
            { "Sent", "Sent: {0}" },
            { "DateTime", "{0}" }
        };
    }
}

namespace Aspose.Email.Mapi
{
    /// <summary>
    /// Holds nothing: ConversionHelpers imports the namespace.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
