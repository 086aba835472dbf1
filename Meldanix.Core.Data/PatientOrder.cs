/*
 * Holds one patient order as plain strings; OrderDate is a string as well, so no date parsing or
 * validation happens here.
 */
namespace Meldanix.Core.Data
{
	class PatientOrder
	{
		#region Properties

		public string Code { get; set; }

		public string Description { get; set; }

		public string OrderNumber { get; set; }

		public string OrderDate { get; set; }

		public string OrderType { get; set; }

		public string Provider { get; set; }

		public string Status { get; set; }

		#endregion
	}
}
