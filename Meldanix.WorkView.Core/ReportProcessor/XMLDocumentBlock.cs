using Meldanix;
using System.Xml;

namespace Meldanix.WorkView.Core.ReportProcessor
{
	/// <summary>
	/// XMLDocumentBlock is a subset of RP-1.0's filters element.  An XMLDocument filter
	/// is created via
	/// 
	/// {% beginxmldocument filename.xml %} .. {% endxmldocument %}
	/// 
	/// </summary>
	internal class XMLDocumentBlock : TemplateBlock
	{
		private XmlDocument _document;

		internal XMLDocumentBlock( TemplateBlock parent, string filterSpec )
			: base( parent, MacroType.Filter, filterSpec )
		{

		}

		protected internal override void Execute( object sourceObject )
		{
			_document = new XmlDocument();
			_document.XmlResolver = null;
			SecureXmlDocument.SecureLoad(_document, _blockDetail);
			executeComponents( _document );
		}

	}
}
