namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// Houses list of deleted object results
	/// </summary>
	public class DeleteObjectResultList : DataContractList<DeleteObjectResult>
    {

    }
}
