using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Meldanix.ServiceModel.Streaming;

namespace Meldanix.ServiceModel
{
	internal sealed class BinaryXmlDictionaryProvider : IXmlProvider
	{
		public XmlReader CreateReader(Stream source)
			=> XmlDictionaryReader.CreateBinaryReader(
				BinaryXmlDictionaryProvider
					.WrapWithFakeRoot(this, source),
				XmlDictionaryReaderQuotas.Max);

		public XmlWriter CreateWriter(Stream target)
			=> XmlDictionaryWriter.CreateBinaryWriter(target);

		/// <summary>
		/// This produces the bytes of the provider's own document start and root start tag,
		/// followed by the caller's data, followed by the document end. The caller's source is left
		/// open, while the header and footer streams are closed with the result.
		/// </summary>
		internal static Stream WrapWithFakeRoot(IXmlProvider provider, Stream source)
		{
			RContract.RequiresNotNull(provider, nameof(provider));
			RContract.RequiresNotNull(source, nameof(source));

			// Create a stream containing the start of the document and a tag with some random
			// name.
			MemoryStream headerStream = new MemoryStream();

			// Create a stream containing only the end of the document.

			MemoryStream footerStream = new MemoryStream();

			try
			{
				// Just create an XML document within a MemoryStream. That will be used to extract
				// the bracketing bits - header and footer.

				using (MemoryStream scratch = new MemoryStream())
				using (XmlWriter writer = provider.CreateWriter(scratch))
				{
					writer.WriteStartDocument();
					// A random name keeps the root from clashing with any element in the payload,
					// such as TypeName.
					writer.WriteStartElement(
						FString.Format($"fakeroot-{Guid.NewGuid()}", CultureInfo.InvariantCulture));
					writer.Flush();
					// The position after the flush marks where the header ends. The end of the
					// document then adds only the footer bytes.
					int headerLength = Convert.ToInt32(scratch.Position);

					writer.WriteEndDocument();
					writer.Flush();
					int footerLength = Convert.ToInt32(scratch.Position - headerLength);

					scratch.Position = 0;

					// Extract the header bytes from the scratch stream and place them in a suitable
					// location.

					byte[] headerBytes = new byte[headerLength];
					int headerRead = scratch.Read(headerBytes, 0, headerBytes.Length);
					RContract.Assert<InvalidOperationException>(
						() => headerRead == headerLength);
					headerStream.Write(headerBytes, 0, headerLength);

					// Extract the footer bytes from the scratch stream and place them in a suitable
					// location.

					byte[] footerBytes = new byte[footerLength];
					int footerRead = scratch.Read(footerBytes, 0, footerBytes.Length);
					RContract.Assert<InvalidOperationException>(
						() => footerRead == footerLength);
					footerStream.Write(footerBytes, 0, footerLength);
				}

				// Set up the two decorating streams for reading.

				headerStream.Position = 0;
				footerStream.Position = 0;
			}
			catch
			{
				// To avoid a resource leak...

				headerStream?.Dispose();
				footerStream?.Dispose();

				// On failure, the two streams are disposed here because no ConcatenatingReadStream
				// has taken ownership of them yet.
				throw;
			}

			return new ConcatenatingReadStream(
				new Stream[]
				{
					headerStream,
					new WrappingStream(
						source,
						new WrappingStreamOptions
						{
							CloseWrappedStream = false
						}),
					footerStream
				},
				new WrappingStreamOptions
				{
					CloseWrappedStream = true
				});
		}
	}
}
