/*
 * Supplies the current session's user ID as the replacement text of the CURRENTUSER_ID macro, with
 * localized help text.
 */
using System.Collections.Generic;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Core.ReportServices.QueryEngines.Internal.Macros
{
	internal class CurrentUserID : SqlReplacementMacro
	{
		public CurrentUserID() : base("CURRENTUSER_ID")
		{
		}

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public override string HelpText
		{
			get { return Strings.GetString("STR_RS_MACRO_CURRENTUSER_ID_DESCR"); }
		}

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public override string Evaluate(SqlReplacementMacroEvaluationContext context, IEnumerable<KeyValuePair<MacroArgumentType, string>> args)
		{
			// The ID is returned without quotes, unlike the text-valued macros, and the args are
			// not read.
			return context.Session.UserID.ToString();
		}
	}
}
