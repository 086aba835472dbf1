namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Work carried out inside a transaction.
	/// </summary>
	public interface ITransactionOperation
	{
		void BeginTransaction(ITransactionDataAccess transaction);
		void OnRollback();
	}
}
