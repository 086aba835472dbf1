/*
 * Identifies one object by its class ID, object ID and composite key, all held as strings.
 * SimpleObjectList is a data contract list of these.
 */
using System.Xml.Serialization;

using Newtonsoft.Json;

using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	public class SimpleObject : DataContractBase
	{
		public string ClassId { get; set; }
		public string ObjectId { get; set; }
		public string CompositeKey { get; set; }
	}

	public class SimpleObjectList : DataContractList<SimpleObject>
	{
	}
}
