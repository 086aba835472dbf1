/*
 * Exposes a workflow document's content as parsed XML for XPath queries. The first XPath call
 * loads and parses the document, and the resulting XmlDocument and namespace manager are cached in
 * fields for later calls. If loading yields no XmlDocument, XPath returns null rather than an
 * empty node list.
 */
using System.Xml;
using Meldanix;
using Meldanix.Core;
using Meldanix.Expressions;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Expressions
{
  /// <summary>
  /// Implementation of <see cref="IXmlContent"/> that wraps an Onbase Document.
  /// </summary>
  internal class XmlContentDocumentAdapter : IXmlContent
  {
    private readonly ISession _session;
    private readonly IDocument _document;
    /// <summary>
    /// Kept separate from a null check on _xmlDocument so that a load that returned null is cached
    /// too and not retried; it is set only after the load call returns.
    /// </summary>
    private bool _retrievedXmlDocument;
    private XmlNamespaceManager _xmlnsManager;
    private XmlDocument _xmlDocument;

    public XmlContentDocumentAdapter(ISession session, IDocument document)
    {
      Guard.VerifyArgumentNotNull(session, "session");
      Guard.VerifyArgumentNotNull(document, "document");

      _session = session;
      _document = document;
    }

    public XmlNodeList XPath(string xpath)
    {
      Guard.StringIsNotNullOrWhitespace(xpath, "xpath");
      var xmlDocument = GetXmlDocument();
      if (xmlDocument == null)
      {
        return null;
      }
      // Passes the namespace manager filled during loading, so prefixed names in the expression
      // can resolve.
      return xmlDocument.SelectNodes(xpath, _xmlnsManager);
    }

    private XmlDocument GetXmlDocument()
    {
      if (_retrievedXmlDocument)
      {
        return _xmlDocument;
      }

      FileType fileType;
      long pageTypeNum;

      WorkflowUtils.LoadDocumentIntoXmlParser(_session, _document, out _xmlDocument, out _xmlnsManager, out fileType,
        out pageTypeNum);

      _retrievedXmlDocument = true;

      return _xmlDocument;
    }
  }
}
