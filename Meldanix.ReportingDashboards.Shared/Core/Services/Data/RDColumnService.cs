/*
 * Validates column names and data type codes before they are used, throwing ArgumentException when
 * they fail. A type code counts as valid only when IReportDataTypeCodeService maps it to a .NET
 * type.
 */
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Services.Data;

namespace Meldanix.ReportingDashboards.Shared.Core.Services.Data
{
	public class RDColumnService : IRDColumnService
	{
		private readonly ICoreAbsStrings _coreAbsStrings;

		private readonly IReportDataTypeCodeService _reportDataTypeCodeService;

		public RDColumnService(ICoreAbsStrings coreAbsStrings, IReportDataTypeCodeService reportDataTypeCodeService)
		{
			Guard.VerifyArgumentNotNull(coreAbsStrings, "coreAbsStrings", null, new object[0]);
			Guard.VerifyArgumentNotNull(reportDataTypeCodeService, "reportDataTypeCodeService", null, new object[0]);
			_coreAbsStrings = coreAbsStrings;
			_reportDataTypeCodeService = reportDataTypeCodeService;
		}

		/// <summary>
		/// Rejects null, empty, or a trailing whitespace character; leading and inner spaces pass.
		/// For example, "Amount " fails and " Amount" passes. The name is returned so calls can be
		/// chained.
		/// </summary>
		public string GuardVerifyName(string name)
		{
			if (string.IsNullOrEmpty(name) || char.IsWhiteSpace(name.Last()))
			{
				throw new ArgumentException(_coreAbsStrings.GetString("STR_RS_INVALID_WHITESPACE_COLUMN_ID", name));
			}
			return name;
		}

		/// <summary>
		/// With the ReportDataTypeCodeService in this document, Empty maps to null and is rejected
		/// here. An unknown value makes GetType throw its own "Unknown data type code" before this
		/// check runs.
		/// </summary>
		public ReportDataTypeCode GuardVerifyTypeCode(ReportDataTypeCode dataTypeCode)
		{
			if (_reportDataTypeCodeService.GetType(dataTypeCode) == null)
			{
				throw new ArgumentException($"Type code '{dataTypeCode}' is not valid");
			}
			return dataTypeCode;
		}
	}
}
