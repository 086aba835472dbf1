namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// A simple object to jsonize an empty result
	/// </summary>
	public class EmptyResult : DataContractBase
    {
		/// <summary>
		/// Always serializes as {"Success":true}.
		/// </summary>
		public bool Success { get { return true; } }
	}
}
