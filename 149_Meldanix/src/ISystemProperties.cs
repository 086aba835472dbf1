using System.Globalization;

namespace Meldanix
{
	/// <summary>
	/// Backed by long so the values match the long InstitutionID fields.
	/// </summary>
	public enum InstitutionLevel : long
	{
		Level1 = 1,
		Level2 = 2,
		Level3 = 3,
	}

	/// <summary>
	/// Server-wide settings, read-only from the client.
	/// </summary>
	public interface ISystemProperties
	{
		bool AddPlusZeroToWFStatusQueries { get; }
		
		string CoreVersion { get; }
		
		string InstallId { get; }
		
		InstitutionLevel InstitutionLevel { get; }
		
		CultureInfo ServerLogLocale { get; }
		
		bool UseDistributionService { get; }
		
		/// <summary>
		/// When set, users are shown by real name instead of login name.
		/// </summary>
		bool UseRealName { get; }
		
		bool UseUnicode { get; }
		
		bool WFUseLegacySecurity { get; }
		
		bool WorkflowConfigurationRights { get; }
	}
}
