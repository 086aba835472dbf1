/*
 * Implements IFormatWriter over Newtonsoft.Json, turning start and end indicators into indented
 * JSON objects, arrays and properties. InitializeFormatterStream creates the JSON writer, so it
 * must run before any write. Each start call needs its matching end call, and Dispose releases
 * both writers.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace Meldanix.Integrations.Server
{
    class JsonFormatWriter : IFormatWriter
    {
        #region private data members
        StreamWriter _streamWriter;
        JsonTextWriter _jsonWriter;
        bool _disposed = false;
        #endregion

        #region IFormatWriter implementation
        public void InitializeFormatterStream(Stream stream)
        {
            if (_streamWriter != null)
                _streamWriter.Dispose();
            // leaveOpen is true, so disposing these writers leaves the caller's stream open; 512
            // is the buffer size.
            _streamWriter = new StreamWriter(stream, Encoding.UTF8, 512, true);
            _jsonWriter = new JsonTextWriter(_streamWriter);
            _jsonWriter.Formatting = Formatting.Indented;
            _jsonWriter.Indentation = 4;
        }

        public void WriteStartIndicator(FormatWriterTagType type, string name, string ns = "")
        {
            switch (type)
            {
                // Opens an outer object holding one property, giving { name: { ... } }; the
                // matching end call closes both objects.
                case FormatWriterTagType.OverallSerialization:
                    _jsonWriter.WriteStartObject();
                    _jsonWriter.WritePropertyName(name);
                    _jsonWriter.WriteStartObject();
                    break;
                case FormatWriterTagType.Object:
                    _jsonWriter.WritePropertyName(name);
                    _jsonWriter.WriteStartObject();
                    break;
                case FormatWriterTagType.Array:
                    // A child named Amount is therefore written as Amount_Collection.
                    name += "_Collection";
                    _jsonWriter.WritePropertyName(name);
                    _jsonWriter.WriteStartArray();
                    break;
                case FormatWriterTagType.ObjectWithinArray:
                    _jsonWriter.WriteStartObject();
                    break;
                case FormatWriterTagType.Element:
                    // Inside an array only the value is written, since array elements carry no
                    // names.
                    if (_jsonWriter.WriteState != WriteState.Array)
                        _jsonWriter.WritePropertyName(name);
                    break;
                default:
                    break;
            }
        }

        public void WriteString(string text)
        {
            _jsonWriter.WriteValue(text);
        }

        void IFormatWriter.WriteRaw(string text)
        {
            _jsonWriter.WriteValue(text);
        }

        public void WriteEndIndicator(FormatWriterTagType type)
        {
            // Element has no end case: the value written after its name completes the property.
            switch (type)
            {
                case FormatWriterTagType.OverallSerialization:
                    _jsonWriter.WriteEndObject();
                    _jsonWriter.WriteEndObject();
                    break;
                case FormatWriterTagType.Object:
                case FormatWriterTagType.ObjectWithinArray:
                    _jsonWriter.WriteEndObject();
                    break;
                case FormatWriterTagType.Array:
                    _jsonWriter.WriteEndArray();
                    break;
                default:
                    break;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose call returns here and does nothing.
            if (_disposed) return;
            if (disposing)
            {
                // get rid of managed data
                _streamWriter.Dispose();
                _streamWriter = null;
                _jsonWriter.Close();
                _jsonWriter = null;
            }
            _disposed = true;
        }

        #endregion
    }
}
