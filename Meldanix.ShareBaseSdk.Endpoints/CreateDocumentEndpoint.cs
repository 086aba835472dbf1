/*
 * Creates a document in a folder by upload, adding a metadata part whose JSON names the document
 * after the file.
 */
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;

namespace Meldanix.ShareBaseSdk.Endpoints
{
	class CreateDocumentEndpoint : BaseUploadDocumentEndpoint
	{
		public override string UriTemplate => "api/folders/{0}/documents";
		public override bool IdempotencySupported => true;

		internal override void AddMetadataToContent(string fileName, MultipartFormDataContent createDocumentContent)
		{
			// For "report.pdf" the part holds {"DocumentName":"report.pdf"}.
			var fileContent = new StringContent(JsonConvert.SerializeObject(new Dictionary<string, string>()
			{
				{"DocumentName", fileName}
			}));
			createDocumentContent.Add(fileContent, "metadata");
		}
	}
}
