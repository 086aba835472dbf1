/*
 * Supplies the session's workstation machine ID as a single-quoted literal for the
 * CURRENTUSER_WORKSTATIONID macro.
 */
using System.Collections.Generic;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Core.ReportServices.QueryEngines.Internal.Macros
{
	internal class CurrentUserWorkstationID : SqlReplacementMacro
	{
		public CurrentUserWorkstationID() : base("CURRENTUSER_WORKSTATIONID")
		{
		}

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public override string HelpText
		{
			get { return Strings.GetString("STR_RS_MACRO_CURRENTUSER_WORKSTATIONID_DESCR"); }
		}

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public override string Evaluate(SqlReplacementMacroEvaluationContext context, IEnumerable<KeyValuePair<MacroArgumentType, string>> args)
		{
			// The session is cast to Session to reach Workstation; MachineID is wrapped in quotes
			// as it is, without the quote doubling that the name macros apply.
			return string.Format("'{0}'", ((Session)context.Session).Workstation.MachineID);
		}
	}
}
