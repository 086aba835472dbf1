/*
 * Supplies the institution ID of the session's user as the replacement text of the
 * CURRENTUSER_INSTITUTIONID macro.
 */
using System.Collections.Generic;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Core.ReportServices.QueryEngines.Internal.Macros
{
	internal class CurrentUserInstitutionID : SqlReplacementMacro
	{
		public CurrentUserInstitutionID() : base("CURRENTUSER_INSTITUTIONID")
		{
		}

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public override string HelpText
		{
			get { return Strings.GetString("STR_RS_MACRO_CURRENTUSER_INSTITUTIONID_DESCR"); }
		}

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public override string Evaluate(SqlReplacementMacroEvaluationContext context, IEnumerable<KeyValuePair<MacroArgumentType, string>> args)
		{
			// context.Session is cast to Session to reach User.InstitutionID; the value is
			// returned without quotes, and the args are not read.
			return ((Session)context.Session).User.InstitutionID.ToString();
		}
	}
}
