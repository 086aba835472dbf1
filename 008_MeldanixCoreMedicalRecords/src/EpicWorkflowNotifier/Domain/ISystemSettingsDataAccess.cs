namespace Meldanix.Core.MedicalRecords.EpicWorkflowNotifier.Domain
{
	/// <summary>
	/// System settings that configure the binary change monitor.
	/// </summary>
	public interface ISystemSettingsDataAccess
	{
		string GetBinaryChangeMonitorDocumentTypeGroupId();
		string GetBinaryChangeMonitorLifeCycle();
	}
}
