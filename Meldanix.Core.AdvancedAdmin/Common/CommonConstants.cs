/*
 * Holds the fixed strings the admin tools share: the literal values a flag argument takes, and the
 * short tags that name command-line or configuration parameters. CommonParameterNames groups tags
 * used across tools: Windows and data source credentials, connection string parts, provider type,
 * input and output files, configuration file settings, verbose logging and a secure parameter
 * file. NTServiceParameterNames holds the tags for installing a Windows service. All members are
 * compile-time constants, so code compiled against them embeds the values.
 */
namespace Meldanix.Core.AdvancedAdmin.Common
{
	/// <summary>
	/// Summary description for CommonConstants.
	/// </summary>
	public static class CommonConstants
	{
		#region Generic Argument Falgs
		/// <summary>
		/// This is the value stored for a flag given by name alone; Utilities.ToStringDictionary
		/// maps each such name to this string.
		/// </summary>
		public const string TRUE_ARG_VALUE		= "true";
		public const string FALSE_ARG_VALUE     = "false";
		#endregion
	}


	/// <summary>
	/// Tags end up as keys in a StringDictionary in Utilities.ToStringDictionary, which stores keys
	/// in lower case, so tags differing only by case would collide.
	/// </summary>
	public static class CommonParameterNames
	{
		#region Windows Username and Password string constants
		public const string WINDOWS_USERNAME_TAG = "u";
		public const string WINDOWS_PASSWORD_TAG = "p";
		#endregion

		#region OnBase Datasource and Username and Password
		public const string ONBASE_DATASOURCE_TAG = "obd";
		public const string ONBASE_USERNAME_TAG = "obu";
		public const string ONBASE_PASSWORD_TAG = "obp";
		public const string ONBASE_INSTITUTION_TAG = "obi";
		public const string ONBASE_IS_SERVICE_ACCOUNT_TAG = "obsa";
		#endregion

		#region Connection String string constants
		public const string CONNECTIONSTRING_TAG = "cs";
		public const string CONNECTIONSTRING_DATASOURCE_TAG  = "csds";
		public const string CONNECTIONSTRING_DATABASE_TAG    = "csdb";
		public const string CONNECTIONSTRING_USERID_TAG      = "csu";
		public const string CONNECTIONSTRING_PASSWORD_TAG    = "csp";
		#endregion

		#region Provider Type string constants
		public const string PROVIDERTYPE_TAG = "pt";
		#endregion

		#region File string constants
		public const string INFILE_TAG = "if";
		public const string OUTFILE_TAG = "of";
		#endregion

		#region Primary Config File string constants
		public const string ONBASE_APPSERVER_URL_TAG = "oburl";
		public const string ONBASE_AUTH_TYPE_TAG = "obt";
		public const string SERVICE_SPECIFIC_CONFIG_FILE_LOCATION_TAG = "cfl";
		#endregion

		#region Verbose Logging string constants
		public const string VERBOSE_TAG	= "v";
		#endregion

		#region SecureParameters File string constants
		public const string SECURE_PARAMETER_FILE_TAG	= "spf";
		#endregion


	}

	public static class NTServiceParameterNames
	{
		#region Service name string constants
		public const string SERVICE_NAME_TAG = "sn";
		#endregion

		#region Service display name string constants
		public const string SERVICE_DISPLAYNAME_TAG = "dn";
		#endregion

		#region Service description string constants
		public const string SERVICE_DESCRIPTION_TAG = "desc";
		#endregion

		#region Service Start Type string constants
		public const string SERVICE_STARTTYPE_TAG = "st";
		#endregion

		#region OnBase TaskGroup string constants
		public const string ONBASE_TASKGROUP_TAG = "obg";
		#endregion
	}
}
