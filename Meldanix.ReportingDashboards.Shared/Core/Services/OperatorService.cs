namespace Meldanix.ReportingDashboards.Shared.Core.Services
{
	using System;
	using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
	using Meldanix.ReportingDashboards.Shared.Enumerations;
	using Meldanix.Common;
	using Meldanix.ReportingDashboards.Shared.Services;

	public class OperatorService : IOperatorService
	{
		private ICoreAbsStrings _coreAbsStrings;

		public OperatorService(ICoreAbsStrings coreAbsStrings)
		{
			Guard.VerifyArgumentNotNull(coreAbsStrings, "coreAbsStrings");
			_coreAbsStrings = coreAbsStrings;
		}

		/// <summary>
		/// Gets the actual operator sign for use in a filter string.
		/// </summary>
		/// <param name="op"> The Logical Operator.</param>
		/// <returns>The corresponding operator sign opposite.</returns>
		public string GetOperatorSign(LogicalOperator op)
		{
			switch (op)
			{
				case LogicalOperator.Equal:
					// Signs come from the string resources, so the text sent in a filter follows
					// those resources.
					return _coreAbsStrings.GetString("STR_RS_LOGICAL_OP_EQ");
				case LogicalOperator.GreaterThan:
					return _coreAbsStrings.GetString("STR_RS_LOGICAL_OP_GT");
				case LogicalOperator.GreaterThanOrEqual:
					return _coreAbsStrings.GetString("STR_RS_LOGICAL_OP_GTE");
				case LogicalOperator.LessThan:
					return _coreAbsStrings.GetString("STR_RS_LOGICAL_OP_LT");
				case LogicalOperator.LessThanOrEqual:
					return _coreAbsStrings.GetString("STR_RS_LOGICAL_OP_LTE");
				case LogicalOperator.NotEqual:
					return _coreAbsStrings.GetString("STR_RS_LOGICAL_OP_NEQ");
				case LogicalOperator.In:
					return _coreAbsStrings.GetString("STR_RS_LOGICAL_OP_IN");
				case LogicalOperator.NotIn:
					return _coreAbsStrings.GetString("STR_RS_LOGICAL_OP_NOT_IN");
				case LogicalOperator.Contains:
					return _coreAbsStrings.GetString("STR_RS_LOGICAL_OP_CONTAINS");
				case LogicalOperator.BeginsWith:
					return _coreAbsStrings.GetString("STR_RS_LOGICAL_OP_BEGINS_WITH");
				case LogicalOperator.EndsWith:
					return _coreAbsStrings.GetString("STR_RS_LOGICAL_OP_ENDS_WITH");
				default:
					// An enum value with no case throws rather than yielding an empty sign.
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Gets the actual binary operator sign for use in a filter string i.e BinaryOperatorAnd should return "AND".
		/// </summary>
		/// <param name="op"> Binary OPerator.</param>
		/// <returns>The corresponding binary operator sign opposite.</returns>
		public string GetOperatorSign(BinaryOperator op)
		{
			switch (op)
			{
				case BinaryOperator.And:
					return _coreAbsStrings.GetString("STR_RS_BOOL_OP_AND");
				case BinaryOperator.Or:
					return _coreAbsStrings.GetString("STR_RS_BOOL_OP_OR");				
				default:
					throw new ArgumentException();
			}
		}

	}

}
