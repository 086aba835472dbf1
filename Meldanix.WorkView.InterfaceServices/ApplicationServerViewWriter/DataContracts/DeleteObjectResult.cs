using System.Xml.Serialization;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// A simple object that holds a deleted objects result
	/// </summary>
	public class DeleteObjectResult : SimpleObject
	{
		/// <summary>
		/// Carries a per-object message alongside the SimpleObject fields.
		/// </summary>
		public string Message { get; set; }
	}
}
