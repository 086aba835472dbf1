namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// Does not derive from DataContractBase, so it has no ToJSON of its own.
	/// </summary>
	public class ComponentData
    {
		//this is defined just so it can be serialized into the blob and used client side it has no use server side 
		public string Source { get; set; }
	}
}
