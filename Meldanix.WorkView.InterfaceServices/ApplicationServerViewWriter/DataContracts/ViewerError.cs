/*
 * Data contract that holds a single error message string for the viewer.
 */
using System.Xml.Serialization;

using Newtonsoft.Json;

using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	public class ViewerError : DataContractBase
	{
        public string ErrorMessage { get; set; }
	}
}
