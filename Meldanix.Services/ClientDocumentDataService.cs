using System;
using System.Linq;
using Meldanix.Core;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "DocumentData" requests.
	/// </summary>
	[ServiceClass(typeof(ClientServiceProvider), "DocumentData")]
	public class ClientDocumentDataService : ServiceClassBase
	{
		/// <summary>
		/// The ID of the session's document type of that name (case aside), or 0 when it has none.
		/// </summary>
		[ServiceMethod("GetDocTypeIdByName")]
		[ServiceParameter("docTypeName", true, ServiceParameterDirection.In)]
		[ServiceParameter("docTypeId", true, ServiceParameterDirection.Output)]
		private void GetDocTypeIdByName()
		{
			string name = GetRequestProperty("docTypeName", string.Empty);
			DocumentType type = DocumentType.GetDocumentTypes(Session)
				.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
			SoaResponse.AddParameter("docTypeId", type == null ? 0L : type.ID);
		}
	}
}
