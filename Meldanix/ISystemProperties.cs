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
		AppGroupLevel = 4,
		Default = 5,
		Document = 6,
		Enterprise = 7,
		Global = 8,
		Institution = 9,
		Institutional = 10,
		MultiInstitution = 11,
		Multiple = 12,
		NoInstitution = 13,
		No_Institutions = 14,
		None = 0,
		OnBase = 15,
		OneInstitution = 16,
		OneLevel = 17,
		Single = 18,
		Stacked = 19,
		SuperAndSpecific = 20,
		SuperOnly = 21,
		Undefined = 22,
		WorkView = 23,
		Disabled = 24,
		PartialInstitution = 25,
		// The levels the configuration repository (120) compares a repository's level with; no
		// code or data gives their numbers.
		Strict = 26,
		SubInstitution = 27,
		LifeCycleOnly = 28,
		// The workflow core's name for the first level, above which institutions apply (as the
		// timer's "level above 1").
		SingleInstitution = Level1,
		LifeCycleQueue = 29,
		Partitioned = 30,
		NonInstitutionalQueue = 31,
		// The level 0 (no level) that 120's WVClass compares a repository's level with.
		ZeroL = None,
		NonInstitutional = None,
		// The level that the forms service counts as multi-tenant beside Institutional; no code
		// or data gives its number.
		SecurityAdministration = 32,
		// Level 0, no institutions, as the forms compare it.
		Level0 = None,
		// The level where institutions follow the user's own institution, which the forms count as
		// no institution filtering; no code or data gives its number.
		UserInstitution = 33,
		// The level at which full-text searches keep to the user's institution (025); no code or
		// data gives its number.
		Secured = 34,
		// Level 3, as WorkView names it: the temp-table delete reads it as "isl3Enabled", and the
		// portfolio queue query restricts by institution at it.
		Enabled = Level3,
		Enhanced = Level3,
	    // The level at which the configuration repository's user group handler (017) exports a group's
	    // institution links; no code or data gives its number, so it takes an unused one.
	    OrganizationalUnits = 99,
		// The level beside Enterprise at which the configuration repository's queue handler (017)
		// keeps per-institution default recipients apart; no code or data gives its number.
		Extended = 98,
		// The level the Canvas lock administration counts as institutional beside Institutional,
		// where users authenticate by institution; no code or data gives its number.
		InstitutionalAuthentication = 35,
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
