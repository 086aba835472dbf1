// Stand-in for Aspose.Email's MHTML save options: which parts to write and the header templates by name;
// and for its mail message and load options. No message can be read or written here: the stand-in
// does no conversion, and those calls throw.
using System;
using System.Collections.Generic;
using System.IO;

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

    public abstract class LoadOptions
    {
    }

    public class EmlLoadOptions : LoadOptions
    {
    }

    public class MsgLoadOptions : LoadOptions
    {
    }

    public class MailMessage : IDisposable
    {
        private const string NoConversion = "The Aspose.Email stand-in does no conversion: it cannot read or write a message.";

        public TimeSpan TimeZoneOffset { get; set; }

        public static MailMessage Load(Stream stream, LoadOptions loadOptions)
        {
            throw new NotSupportedException(NoConversion);
        }

        public void Save(Stream stream, MhtSaveOptions saveOptions)
        {
            throw new NotSupportedException(NoConversion);
        }

        public void Dispose()
        {
        }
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
