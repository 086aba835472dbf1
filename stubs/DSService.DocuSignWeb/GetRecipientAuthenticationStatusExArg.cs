// Stand-in for DSService.DocuSignWeb.GetRecipientAuthenticationStatusExArg (not served by any registry): a message type
// of the generated client proxy of the DocuSign e-signature web service.
namespace DSService.DocuSignWeb
{
    [System.Xml.Serialization.XmlType(Namespace = "http://www.docusign.net/API/3.0")]
    public class GetRecipientAuthenticationStatusExArg
    {
    }
}
