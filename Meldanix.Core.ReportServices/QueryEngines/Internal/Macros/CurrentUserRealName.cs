/*
 * Supplies the session user's real name as a single-quoted SQL string literal for the
 * CURRENTUSER_REALNAME macro.
 */
using System;
using System.Collections.Generic;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Core.ReportServices.QueryEngines.Internal.Macros
{
	internal class CurrentUserRealName : SqlReplacementMacro
	{
		public CurrentUserRealName() : base("CURRENTUSER_REALNAME")
		{
		}

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public override string HelpText
		{
			get { return Strings.GetString("STR_RS_MACRO_CURRENTUSER_REALNAME_DESCR"); }
		}

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public override string Evaluate(SqlReplacementMacroEvaluationContext context, IEnumerable<KeyValuePair<MacroArgumentType, string>> args)
		{
			// As in the name macro, each single quote is doubled, so x'y becomes 'x''y' and the
			// literal stays whole; the args are not read.
			return string.Format("'{0}'", context.Session.User.RealName.Replace("'", "''"));
		}
	}
}
