/*
 * Supplies the session's local time as a single-quoted date-time literal for the
 * CURRENTUSER_LOCALTIME macro.
 */
using System.Collections.Generic;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Core.ReportServices.QueryEngines.Internal.Macros
{
	internal class CurrentUserLocalTime : SqlReplacementMacro
	{
		public CurrentUserLocalTime() : base("CURRENTUSER_LOCALTIME")
		{
		}

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public override string HelpText
		{
			get { return Strings.GetString("STR_RS_MACRO_CURRENTUSER_LOCALTIME_DESCR"); }
		}

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public override string Evaluate(SqlReplacementMacroEvaluationContext context, IEnumerable<KeyValuePair<MacroArgumentType, string>> args)
		{
			// The fixed yyyy-MM-dd HH:mm:ss pattern gives a 24-hour value with two-digit fields
			// and no fractional seconds, wrapped in single quotes; the args are not read.
			return string.Format("'{0}'", Module.GetSessionLocalTime(context.Session).ToString("yyyy-MM-dd HH:mm:ss"));
		}
	}
}
