using System;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "DocumentImport" requests of its upload controls.
	/// </summary>
	[ServiceClass(typeof(ClientServiceProvider), "DocumentImport")]
	public class ClientDocumentImportService : ServiceClassBase
	{
		/// <summary>
		/// The file types that the session's user may import (ID, Name, Extension, DisplayType).
		/// </summary>
		[ServiceMethod("GetFileTypes")]
		[ServiceParameter("fileTypeElementList", true, ServiceParameterDirection.Output)]
		private void GetFileTypes()
		{
			var fileTypes = new ElementList("FileType");
			foreach (FileType fileType in FileType.GetFileTypesForImport(Session))
			{
				var element = new Element("FileType");
				element["ID"] = fileType.ID;
				element["Name"] = fileType.NameLocalized;
				element["Extension"] = fileType.Extension;
				element["DisplayType"] = Convert.ToInt64(fileType.DisplayType);
				fileTypes.Add(element);
			}
			SoaResponse.AddParameter("fileTypeElementList", fileTypes);
		}

		/// <summary>
		/// Whether the session's data source holds the EDM licence.
		/// </summary>
		[ServiceMethod("IsEDMPresent")]
		[ServiceParameter("IsEDMPresent", true, ServiceParameterDirection.Output)]
		private void IsEDMPresent()
		{
			SoaResponse.AddParameter("IsEDMPresent", LicenseManager.GetLicenseManager(Session.DataSourceName).IsProductLicensed(ServerProductCode.EDM));
		}
	}
}
