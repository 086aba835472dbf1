/*
 * Declares a disposable writer that sends typed start and end markers, string content and raw text
 * to a stream.
 */
using System;
using System.IO;

namespace Meldanix.Integrations.Server {
    public interface IFormatWriter : IDisposable{
        void InitializeFormatterStream(Stream stream);

        void WriteStartIndicator(FormatWriterTagType type, String name, String ns = "");
        void WriteString(String text);
        void WriteEndIndicator(FormatWriterTagType type);

        void WriteRaw(String text);
    }
}
