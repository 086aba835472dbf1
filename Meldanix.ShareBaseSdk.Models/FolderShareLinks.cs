/*
 * Immutable pair of link strings for a folder share, read from JSON.
 */
using Newtonsoft.Json;

namespace Meldanix.ShareBaseSdk.Models
{
	public class FolderShareLinks
	{
		public string WebUri { get; }
		public string Self { get; }

		[JsonConstructor]
		public FolderShareLinks(string webUri, string self)
		{
			this.WebUri = webUri;
			this.Self = self;
		}
	}
}
