/*
 * Writes the start and end markers as nested XML elements through one XmlWriter, which
 * InitializeFormatterStream must create before any write call.
 */
using System;
using System.IO;
using System.Xml;

namespace Meldanix.Integrations.Server
{
    public class XmlFormatWriter : IFormatWriter, IDisposable
    {
        private XmlWriter _xmlWriter = null;
        private XmlWriterSettings _settings;

        /// <summary>
        /// Creates the XmlFormatWriter Object
        /// </summary>
        public XmlFormatWriter()
        {
            _settings = new XmlWriterSettings();
            // Output is indented and has no XML declaration.
            _settings.Indent = true;
            _settings.OmitXmlDeclaration = true;
        }

        /// <inheritdoc/>
        public void InitializeFormatterStream(Stream stream)
        {
            // Re-initializing disposes the previous writer first, so one instance can serve
            // several streams in turn.
            _xmlWriter?.Dispose();
            _xmlWriter = XmlWriter.Create(stream, _settings);
        }

        /// <inheritdoc/>
        public void WriteStartIndicator(FormatWriterTagType type, string name, string ns = "")
        {
            if (type == FormatWriterTagType.Array)
            {
                // Arrays get a wrapper element with "_Collection" appended to the name.
                name = name + "_Collection";
            }

            // A null or empty namespace writes the element without a namespace.
            if (string.IsNullOrEmpty(ns))
            {
                _xmlWriter.WriteStartElement(name);
            }
            else
            {
                _xmlWriter.WriteStartElement(name, ns);
            }
        }

        /// <inheritdoc/>
        public void WriteString(string text)
        {
            _xmlWriter.WriteString(text);
        }

        /// <inheritdoc/>
        public void WriteRaw(string text)
        {
            _xmlWriter.WriteRaw(text);
        }

        /// <inheritdoc/>
        public void WriteEndIndicator(FormatWriterTagType type)
        {
            // The tag type is ignored: this closes the innermost open element, so end calls must
            // mirror start calls in reverse order.
            _xmlWriter.WriteEndElement();
        }



        private bool _disposed = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls return early.
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                // Releases and clears the XmlWriter.
                _xmlWriter?.Dispose();
                _xmlWriter = null;
            }
            _disposed = true;
        }
    }
}
