/*
 * Wraps a response stream together with the WebClient that opened it. Reads, writes, seeks and
 * properties go straight to the inner stream, and disposing the wrapper disposes both objects and
 * clears both fields.
 */
using System.Net;
using System.IO;

namespace Meldanix.Core.Media.Twistage
{
	public class WebClientStream : Stream
	{
		private Stream _stream;
		private WebClient _webClient;

		public WebClientStream(WebClient webclient, Stream stream) {
			_webClient = webclient;
			_stream = stream;
		}
		public override bool CanRead {
			get { return _stream.CanRead; }
		}
		public override bool CanSeek {
			get { return _stream.CanSeek; }
		}
		public override bool CanWrite {
			get { return _stream.CanWrite; }
		}
		public override long Length {
			get { return _stream.Length; }
		}
		public override long Position {
			get { return _stream.Position; }
			// Setting Position on a stream that cannot seek is silently ignored.
			set { 
				if (_stream.CanSeek)
					_stream.Position = value; 
			}
		}
		public override void Flush() {
			_stream.Flush();
		}

		public override int Read(byte[] buffer, int offset, int count) {
			return _stream.Read(buffer, offset, count);
		}
		public override long Seek(long offset, SeekOrigin origin) {
			return _stream.Seek(offset, origin);
		}
		public override void SetLength(long value) {
			_stream.SetLength(value);
		}
		public override void Write(byte[] buffer, int offset, int count) {
			_stream.Write(buffer, offset, count);
		}
		public override void Close() {
			// base.Close calls Dispose(true), which clears _stream, so a second Close does
			// nothing.
			if (_stream != null) {
				_stream.Close();
				base.Close();
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (_stream != null) {
					_stream.Dispose();
					_stream = null;
				}
				if (_webClient != null) {
					_webClient.Dispose();
					_webClient = null;
				}
			}
			base.Dispose(disposing);
		}
	}
}
