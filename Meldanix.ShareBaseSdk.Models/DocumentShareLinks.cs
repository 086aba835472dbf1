/*
 * Immutable set of link strings for a document share, read from JSON; the values are kept as
 * given, not parsed as URIs.
 */
using Newtonsoft.Json;

namespace Meldanix.ShareBaseSdk.Models
{
	public class DocumentShareLinks
	{
		public string WebUri { get; }
		public string Self { get; }
		public string RecipientsUri { get; }

		[JsonConstructor]
		public DocumentShareLinks(string webUri, string self, string recipientsUri)
		{
			this.WebUri = webUri;
			this.Self = self;
			this.RecipientsUri = recipientsUri;
		}
	}
}
