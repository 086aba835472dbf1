namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces
{
	/// <summary>
	/// File type ID paired with its name.
	/// </summary>
	public interface IFileTypeWrapper
	{
		long ID { get; }
		string Name { get; }
	}
}
