// Stand-in for DSService.DocuSignWeb.RequestEnvelopeHistoryTokenArg (not served by any registry): a message type
// of the generated client proxy of the DocuSign e-signature web service.
namespace DSService.DocuSignWeb
{
    [System.Xml.Serialization.XmlType(Namespace = "http://www.docusign.net/API/3.0")]
    public class RequestEnvelopeHistoryTokenArg
    {
        /// <summary>The envelope whose history the token opens.</summary>
        public string EnvelopeId { get; set; }

        /// <summary>Where the history page sends the user when it closes.</summary>
        public string ReturnURL { get; set; }
    }
}
