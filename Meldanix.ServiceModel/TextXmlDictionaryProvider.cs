/*
 * Reads and writes text XML in the given encoding, UTF-8 by default; reading wraps the source in a
 * header and footer written by this provider, so several serialized objects form one document.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace Meldanix.ServiceModel
{
	internal sealed class TextXmlDictionaryProvider : IXmlProvider
	{
		private readonly Encoding _encoding;

		public TextXmlDictionaryProvider(Encoding encoding = null)
		{
			this._encoding = encoding ?? Encoding.UTF8;
		}

		public XmlReader CreateReader(Stream source)
			=> XmlDictionaryReader.CreateTextReader(
				BinaryXmlDictionaryProvider
					.WrapWithFakeRoot(this, source),
				_encoding,
				XmlDictionaryReaderQuotas.Max,
				onClose: null);

		public XmlWriter CreateWriter(Stream target)
			=> XmlDictionaryWriter.CreateTextWriter(target, _encoding);
	}
}
