/*
 * Supplies the session user's name as a single-quoted SQL string literal for the CURRENTUSER_NAME
 * macro.
 */
using System;
using System.Collections.Generic;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Core.ReportServices.QueryEngines.Internal.Macros
{
	internal class CurrentUserName : SqlReplacementMacro
	{
		public CurrentUserName() : base("CURRENTUSER_NAME")
		{
		}

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public override string HelpText
		{
			get { return Strings.GetString("STR_RS_MACRO_CURRENTUSER_NAME_DESCR"); }
		}

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public override string Evaluate(SqlReplacementMacroEvaluationContext context, IEnumerable<KeyValuePair<MacroArgumentType, string>> args)
		{
			// Each single quote is doubled before wrapping, so a'b becomes 'a''b' and cannot end
			// the literal early; the args are not read.
			return string.Format("'{0}'", context.Session.User.Name.Replace("'", "''"));
		}
	}
}
