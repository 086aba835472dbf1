/*
 * Data contract that carries a folder list as one string, together with the ID of the default
 * folder.
 */
using System.Xml.Serialization;

using Newtonsoft.Json;

using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts;
using Meldanix.Localization;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	public class OnBaseFoldersResult : DataContractBase
	{
		public string FolderList { get; set; }
		public long DefaultFolderId { get; set; }
	}
}
