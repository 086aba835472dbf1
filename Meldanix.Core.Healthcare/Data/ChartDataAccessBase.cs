/*
 * Runs two chart lookups on the named data source: a count of a patient's charts tied to a
 * physician, and the mpinumber of the chart linked to a document through chartxitemdata.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
    /// <summary>
    /// Data Access Layer class that can only deal with chart objects (no inheritances to other Patient-centric medical concepts)
    /// </summary>
    internal class ChartDataAccessBase
		: DataAccessBase
    {
		public ChartDataAccessBase(string datasourceName)
			: base(datasourceName)
		{
        }

        /// <summary>
        /// The user number is passed twice because the query has one placeholder for ADMITPHYSNUM
        /// and one for ATTENDPHYSNUM. The scope makes the OR bind before the AND on MPINUM, so a
        /// chart is counted when either role matches and the MPI number matches too.
        /// </summary>
        internal long GetAdmittingOrAttendingPhysicianChartCount(long physicianUserNumber, long mpiNumber)
        {
			return _getAdmittingOrAttendingPhysicianChartCount.Execute(
				NewDataOperation(), 
				physicianUserNumber,
				physicianUserNumber,
				mpiNumber)
				.GetSqlCount(chart.Columns.CHTNUM)
				.Value;
		}

		/// <summary>
		/// Returns String.Empty when the query returns no row.
		/// </summary>
		internal string GetMasterPatientIndexNumber(long documentID)
		{
			var aggregateDataObject = _getMasterPatientIndexNumber.Execute(NewDataOperation(), documentID);
			return aggregateDataObject != null ? aggregateDataObject.GetDataObject<chart>().mpinumber : String.Empty;
		}

		private static IQuery _getAdmittingOrAttendingPhysicianChartCount =
			Select
				.Columns(FunctionExtensions.SQLCountOf(chart.Columns.CHTNUM))
				.From<chart>()
				.Where
					.BeginScope
						.Column(chart.Columns.ADMITPHYSNUM).Equals.Value
							.Or.Column(chart.Columns.ATTENDPHYSNUM).Equals.Value
					.EndScope
				.And.Column(chart.Columns.MPINUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Joins each chart to its chartxitemdata rows on CHTNUM and filters by item number.
		/// </summary>
		private static IQuery _getMasterPatientIndexNumber =
			Select.Columns(chart.Columns.MPINUMBER).From<chart>()
				.InnerJoin<chartxitemdata>()
				.On.Column(chartxitemdata.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
				.Where.Column(chartxitemdata.Columns.ITEMNUM).Equals.Value
				.EndQuery;
	}
}
