using System.IO;
using System.Xml;

namespace Meldanix.Types
{
	/// <summary>
	/// The text reader that service objects are read with. With secure processing on, a document
	/// type definition is refused and no external resource is resolved.
	/// </summary>
	public class XmlTextReaderEx : XmlTextReader
	{
		public XmlTextReaderEx(TextReader input, bool secureProcessing)
			: base(input)
		{
			if (secureProcessing)
			{
				DtdProcessing = DtdProcessing.Prohibit;
				XmlResolver = null;
			}
		}
	}
}
