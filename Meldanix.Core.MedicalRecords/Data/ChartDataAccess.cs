/*
 * Loads hospital chart records as Chart objects or ChartList collections, either through prebuilt
 * static queries or through joins and where-clauses built at run time. Most methods open a data
 * operation per query with NewDataOperation, pass chart IDs, MPI or medical record numbers,
 * account numbers, names or an SSN, and map the rows to charts. Where a query joins the chart
 * extension, medical service, payor or coding-flow tables, those columns are copied onto each
 * chart. The session from the second constructor is shared state: it supplies the current user for
 * VIP access checks, the data source for system settings, and the SessionObject attached to
 * returned charts. Large ID or facility sets are split into in-clause slices that are queried one
 * by one and concatenated.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
	public partial class ChartDataAccess : DataAccessBase
	{
		/// <summary>
		/// Stays null when the instance is built from a data source name, so any member that reads
		/// _session.User or _session.DataSourceName needs the Session constructor.
		/// </summary>
		private Session _session;
		/// <summary>
		/// Filled on the first read of SystemSettings and reused after that.
		/// </summary>
		private Healthcare.MedicalSystemSettings _systemSettings;
		private DocumentListOrderByClauseHelper _docListOrderByHelper;

		public ChartDataAccess(string datasourceName) : base(datasourceName) { }

		/// <summary>
		/// Keeps the session so later queries can filter by its user, attach it to returned charts
		/// and read settings for its data source.
		/// </summary>
		public ChartDataAccess(Session session) : base(session.DataSourceName)
		{
			_session = session;
		}

		#region Protected Properties

		/// <summary>
		/// Loads the settings once per instance from the session's data source and returns the
		/// cached object on every later read.
		/// </summary>
		private Meldanix.Core.Healthcare.MedicalSystemSettings SystemSettings
		{
			get
			{
				if (_systemSettings == null)
				{
					_systemSettings = Healthcare.MedicalSystemSettings.GetMedicalSystemSettings(_session.DataSourceName);
				}
				return _systemSettings;
			}
		}

		private DocumentListOrderByClauseHelper DocListOrderByHelper
		{
			get
			{
				if (_docListOrderByHelper == null)
				{
					_docListOrderByHelper = new DocumentListOrderByClauseHelper(SystemSettings.DocumentListSortOrder);
				}
				return _docListOrderByHelper;
			}
		}

		#endregion

		#region Public Data Access Methods

		#region Charts Methods

		/// <summary>
		/// Runs the chart-number query with a single ID and maps its row straight to a Chart, with
		/// no extension columns and no session attached.
		/// </summary>
		public Chart GetChart(long chartID)
		{
			return _getChartFromChartNumQuery
				.ExecuteAs<Chart>(
				this.NewDataOperation(), chartID);
		}

		/// <summary>
		/// With extendedProps false this is the same as GetChart(chartId); with true it also fills
		/// the extension, service and payor properties.
		/// </summary>
		internal Chart GetChart(long chartId, bool extendedProps)
		{
			if (extendedProps)
			{
				return getChartWithExtendedProps(chartId);
			}
			return GetChart(chartId);
		}

		/// <summary>
		/// Returns null when the query finds no row. Otherwise it maps the chart part of the
		/// aggregate row and copies columns from the extension, medical service and payor parts of
		/// that same row onto the chart.
		/// </summary>
		private Chart getChartWithExtendedProps(long chartID)
		{
			var result = _getChartFromChartIDNumberWithExtendedPropertiesIgnoreSecurityQuery.Execute(
				this.NewDataOperation(), chartID);
			
			if (result != null)
			{
				return result.As<chart, Chart>((a, c) =>
				{
					chtextension e = a.GetDataObject<chtextension>();
					c.PatientDisposition = e.chtdisposition;
					c.TotalCharges = e.totalcharges;
					c.FinancialClass = e.financialclass;
					c.AdmitSource = e.admitsrc;
					c.PrimaryCarePhysicianID = e.primcarephysnum;
					c.ReferringPhysicianID = e.referphysnum;
					c.MedServiceID = e.medservicenum;
					c.MedPayorID = e.medpayornum;
					c.Room = e.ptroom;
					c.ServiceDescription = a.GetDataObject<medservice>().medservicedesc;
					c.PayorDescription = a.GetDataObject<medpayor>().medpayordesc;
					// The session is attached only when the instance was built with one, so charts
					// loaded through the data-source constructor keep whatever SessionObject the
					// mapping produced.
					if (_session != null)
					{
						c.SessionObject = _session;
					}
				});
			}
			return null;
		}

		/// <summary>
		/// Passes the chart entity code and the queue ID along with the chart ID, then copies the
		/// coding-flow columns onto the chart. Flow, queue, completion flag and coder are converted
		/// with Convert.ToInt64 to fit the long properties. Returns null when nothing matches.
		/// </summary>
		internal Chart GetCodingChart(long chartID, long queueID)
		{
			var result = _getChartFromChartIDWithCodingPropertiesQuery.Execute(
				this.NewDataOperation(), chartID, (int)Enums.APPLICATIONENTITY.APPENTITY_HM_CHT, queueID);
			if (result != null)
			{
				return result.As<chart, Chart>((a, c) =>
				{
					chartcodeflow t = a.GetDataObject<chartcodeflow>();
					c.LifecycleID = System.Convert.ToInt64(t.codingflownum);
					c.QueueID = System.Convert.ToInt64(t.codingqueuenum);
					c.EntryDate = t.entrydate;
					c.IsCodingComplete = System.Convert.ToInt64(t.iscompleted);
					c.CoderID = System.Convert.ToInt64(t.usernum);
					if (_session != null)
					{
						c.SessionObject = _session;
					}
				});
			}
			return null;
		}

		/// <summary>
		/// Has the same shape as GetCodingChart, but it puts the flow's state number in
		/// CodingWorkflowQueueID and assigns QueueID without conversion after the session step. It
		/// has no LifecycleID.
		/// </summary>
		internal Chart GetWorkflowCodingChart(long chartID, long queueID)
		{
			var result = _getChartFromChartIDWithWorkflowCodingPropertiesQuery.Execute(
				this.NewDataOperation(), chartID, (int)Enums.APPLICATIONENTITY.APPENTITY_HM_CHT, queueID);
			if (result != null)
			{
				return result.As<chart, Chart>((a, c) =>
				{
					chartcodeflow t = a.GetDataObject<chartcodeflow>();
					c.CodingWorkflowQueueID = t.statenum;
					c.EntryDate = t.entrydate;
					c.IsCodingComplete = System.Convert.ToInt64(t.iscompleted);
					c.CoderID = System.Convert.ToInt64(t.usernum);
					if (_session != null)
					{
						c.SessionObject = _session;
					}
					c.QueueID = t.codingqueuenum;
				});
			}
			return null;
		}
		#endregion

		#region Types Methods

		/// <summary>
		/// Turns the authorized facilities into their IDs, splits them into in-clause slices and
		/// runs the census query once per slice. The raw aggregate rows are concatenated in slice
		/// order, and nothing removes a chart that appears under more than one slice.
		/// </summary>
		internal IEnumerable<AggregateDataObject> GetChartsForPatientCensus(MedicalFacilityList authorizedFacilities)
		{
			List<AggregateDataObject> result = new List<AggregateDataObject>();
			IEnumerable<InClauseList> facilities = EnumerableUtils.Convert<MedicalFacility, long>(authorizedFacilities, f => f.ID).Slice().AsInClauseList();
			foreach (InClauseList ic in facilities)
			{
				var inincidentResult = _getChartsForPatientCensusByFacility.ExecuteList(this.NewDataOperation(),
					BelviZaEmptyTime.Value, string.Empty, (int)Enums.APPLICATIONENTITY.APPENTITY_HM_CHT, ic);
				result.AddRange(inincidentResult);
			}
			return result;
		}

		/// <summary>
		/// At least one of the two numbers must be non-empty, or a MedicalRecordsException is
		/// thrown. For example, mpiNumber "A1" with an empty medRecNumber runs only the MPI query,
		/// and both present runs the combined query.
		/// </summary>
		internal ChartList GetChartsForViewMRN(string mpiNumber, string medRecNumber)
		{
			if (StringUtils.IsNullOrEmpty(mpiNumber) && StringUtils.IsNullOrEmpty(medRecNumber))
			{
				throw new MedicalRecordsException("Missing required value: both MPI number and MRN number cannot be null or empty.");
			}

			// Once the guard has passed, exactly one of these three flags is true, so the empty
			// ChartList below is always replaced by one query result.
			var filterByMPINumber = (StringUtils.IsNotNullOrEmpty(mpiNumber) && StringUtils.IsNullOrEmpty(medRecNumber));
			var filterByMRNumber = (StringUtils.IsNullOrEmpty(mpiNumber) && StringUtils.IsNotNullOrEmpty(medRecNumber));
			var filterByMpiNumberAndMedRecNumber = (StringUtils.IsNotNullOrEmpty(mpiNumber) && StringUtils.IsNotNullOrEmpty(medRecNumber));
			ChartList retval = new ChartList();

			if (filterByMPINumber)
			{
				retval = _getChartsByMpiNumberIgnoreMRControlSysQuery.ExecuteListAs<ChartList>(this.NewDataOperation(), mpiNumber);
			}
			else if (filterByMRNumber)
			{
				retval = _getChartsByMedRecNumberIgnoreMRControlSysQuery.ExecuteListAs<ChartList>(this.NewDataOperation(), medRecNumber);
			}
			else if (filterByMpiNumberAndMedRecNumber)
			{
				retval = _getChartsByMpiNumberAndMedRecNumberIgnoreMRControlSysQuery.ExecuteListAs<ChartList>(this.NewDataOperation(), mpiNumber, medRecNumber);
			}

			// Sorts the list in place with the Chart comparison
			// CompareByDischargeDateAndAdmitDateDescending before returning it.
			retval.Sort((x, y) => x.CompareByDischargeDateAndAdmitDateDescending(y));
			return retval;
		}

		/// <summary>
		/// Numeric overload in which zero counts as missing. The combined query is checked first:
		/// mpiNum 5 with mrNum null runs the MPI query, mpiNum 0 with mrNum 7 runs the MRN query,
		/// and both set runs the combined one.
		/// </summary>
		internal ChartList GetChartsForViewMRN(long? mpiNum, long? mrNum)
		{
			if (mpiNum.IsNullOrZero() && mrNum.IsNullOrZero())
			{
				throw new MedicalRecordsException("Missing required value: both MPI number and MRN number cannot be null or empty.");
			}

			var filterByMpi = mpiNum.IsNotNullOrZero();
			var filterByMrn = mrNum.IsNotNullOrZero();
			var filterByBoth = filterByMpi && filterByMrn;
			ChartList retval = new ChartList();

			if (filterByBoth)
			{
				retval = _getChartsByMpiNumAndMrNumIgnoreMRControlSysQuery.ExecuteListAs<ChartList>(this.NewDataOperation(), mpiNum, mrNum);
			}
			else if (filterByMpi)
			{
				retval = _getChartsByMpiNumIgnoreMrControlSysQuery.ExecuteListAs<ChartList>(this.NewDataOperation(), mpiNum);
			}
			else if (filterByMrn)
			{
				retval = _getChartsByMrNumIgnoreMRControlSysQuery.ExecuteListAs<ChartList>(this.NewDataOperation(), mrNum);
			}

			retval.Sort((x, y) => x.CompareByDischargeDateAndAdmitDateDescending(y));
			return retval;
		}

		/// <summary>
		/// Uses the same three-way choice as the string overload of GetChartsForViewMRN, but runs
		/// count queries. It returns the count read under the chart-number column, so it can report
		/// how many charts a view would list without loading them.
		/// </summary>
		internal long GetChartsForViewMRNCount(string MPI, string MRN)
		{
			if (StringUtils.IsNullOrEmpty(MPI) && StringUtils.IsNullOrEmpty(MRN))
			{
				throw new MedicalRecordsException("Missing required value: both MPI number and MRN number cannot be null or empty.");
			}

			var filterByMpiNumber = (StringUtils.IsNotNullOrEmpty(MPI) && StringUtils.IsNullOrEmpty(MRN));
			var filterByMrNumber = (StringUtils.IsNullOrEmpty(MPI) && StringUtils.IsNotNullOrEmpty(MRN));
			var filterByMpiNumberAndMrNumber = (StringUtils.IsNotNullOrEmpty(MPI) && StringUtils.IsNotNullOrEmpty(MRN));
			AggregateDataObject queryResult = null;

			if (filterByMpiNumber)
			{
				queryResult = _getChartsByMpiNumberIgnoreMRControlSysCount.Execute(this.NewDataOperation(), MPI);
			}
			else if (filterByMrNumber)
			{
				queryResult = _getChartsByMrNumberIgnoreMRControlSysCount.Execute(this.NewDataOperation(), MRN);
			}
			else if (filterByMpiNumberAndMrNumber)
			{
				queryResult = _getChartsByMpiNumberAndMrNumberIgnoreMRControlSysCount.Execute(this.NewDataOperation(), MPI, MRN);
			}

			return queryResult.GetSqlCount(chart.Columns.CHTNUM).Value;
		}

		/// <summary>
		/// Builds the query at run time. It selects all chart columns, the chosen extension
		/// columns, and the service and payor keys, and filters on one column equal to columnValue.
		/// Left outer joins keep charts that have no extension, service or payor row. Unlike
		/// getChartWithExtendedProps, it copies the service and payor IDs rather than their
		/// descriptions.
		/// </summary>
		internal ChartList GetChartsByColumnNameAndValue(DatabaseColumn columnName, string columnValue)
		{
			IQuery query = Select.Columns(chart.Columns.All,
				chtextension.Columns.MEDSERVICENUM,
				chtextension.Columns.CHTDISPOSITION,
				chtextension.Columns.TOTALCHARGES,
				chtextension.Columns.FINANCIALCLASS, 
				chtextension.Columns.ADMITSRC,
				chtextension.Columns.PRIMCAREPHYSNUM,
				chtextension.Columns.REFERPHYSNUM,
				chtextension.Columns.MEDPAYORNUM,
				chtextension.Columns.PTROOM,
				medservice.Columns.MEDSERVICENUM,
				medpayor.Columns.MEDPAYORNUM)
				.From<chart>()
				.LeftOuterJoin<chtextension>()
				.On.Column(chtextension.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
				.LeftOuterJoin<medservice>()
				.On.Column(medservice.Columns.MEDSERVICENUM).Equals.Column(chtextension.Columns.MEDSERVICENUM)
				.LeftOuterJoin<medpayor>()
				.On.Column(medpayor.Columns.MEDPAYORNUM).Equals.Column(chtextension.Columns.MEDPAYORNUM)
				.Where.Column(columnName).Equals.ConstantValue(columnValue)
				.EndQuery;

			ChartList retval = new ChartList();
			var results = query.ExecuteList(this.NewDataOperation());
			retval.AddRange(results.As<chart, Chart>((a, c) =>
			{
				chtextension e = a.GetDataObject<chtextension>();
				c.PatientDisposition = e.chtdisposition;
				c.TotalCharges = e.totalcharges;
				c.FinancialClass = e.financialclass;
				c.AdmitSource = e.admitsrc;
				c.Room = e.ptroom;
				c.MedServiceID = a.GetDataObject<medservice>().medservicenum;
				c.MedPayorID = a.GetDataObject<medpayor>().medpayornum;
				c.ReferringPhysicianID = e.referphysnum;
				c.PrimaryCarePhysicianID = e.primcarephysnum;
				if (_session != null)
				{
					c.SessionObject = _session;
				}
			}));
			return retval;
		}

		/// <summary>
		/// The query takes the user ID in two parameter positions, so it is passed twice after the
		/// medical record number and the chart entity code.
		/// </summary>
		internal ChartList GetRelatedCharts(long userID, long mrnum)
		{
			return _getRelatedChartsByUserIDAndMRNQuery
				.ExecuteListAs<ChartList>(this.NewDataOperation(), mrnum, (int)Enums.APPLICATIONENTITY.APPENTITY_HM_CHT, userID, userID);
		}

		/// <summary>
		/// An empty array returns an empty list without touching the database. Otherwise it builds
		/// (CHTNUM = id1 OR CHTNUM = id2 ...) AND MRCONTROLSYS = controlSystem. For example, IDs
		/// {10, 20} become one clause with two OR terms. Unlike the sliced methods, all the IDs go
		/// into a single clause.
		/// </summary>
		internal ChartList GetChartsForMRControlSys(long[] chartIDs, MedicalControlSystem controlSystem)
		{
			ChartList retval = new ChartList();

			if (chartIDs.Length > 0)
			{
				WhereClause whereClause = new WhereClause();
				WhereClause withChartIDsClause = new WhereClause();
				for (int i = 0; i < chartIDs.Length; i++)
				{
					withChartIDsClause.Add(chart.Columns.CHTNUM, chartIDs[i], Connector.Or);
				}
				WhereClause withMRControlSysClause = new WhereClause();
				withMRControlSysClause.Add(chart.Columns.MRCONTROLSYS, Convert.ToInt32(controlSystem));
				whereClause.Add(withChartIDsClause);
				whereClause.Add(withMRControlSysClause);
				retval = this.NewDataOperation().SelectList<ChartList>(whereClause);
			}
			return retval;
		}

		#endregion
		#endregion

		#region Protected Data Access Methods

		/// <summary>
		/// Makes the base class's data operation available at internal level; the methods here call
		/// it once for each query they run.
		/// </summary>
		internal DataOperation NewDataOperation()
		{
			return base.NewDataOperation();
		}

		#region Support Join and Where Clauses

		/// <summary>
		/// Chains two left outer joins onto leftPreviousJoin. One joins the chart-access rows and
		/// the other the consulting-physician rows, each limited to the current session user.
		/// Because both are outer joins, charts with no grant are still returned, and
		/// appendVIPChartAccessRestrictions decides which of them are visible. It returns the last
		/// join so callers can keep chaining.
		/// </summary>
		private Join getVIPChartAccessJoin(Join leftPreviousJoin, JoinTable jChart, JoinTable jChartAccess, JoinTable jConsultPhysicianAccess)
		{
			Join chartAccess = new Join(leftPreviousJoin, jChartAccess, JoinType.LeftOuter);
			chartAccess.Condition.Add(jChart[chart.Columns.CHTNUM], jChartAccess[chartaccess.Columns.CHTNUM], Operator.Equals, Connector.And);
			chartAccess.Condition.Add(jChartAccess[chartaccess.Columns.USERNUM], _session.User.ID, Operator.Equals, Connector.And);
			Join consultPhysicianAccess = new Join(chartAccess, jConsultPhysicianAccess, JoinType.LeftOuter);
			consultPhysicianAccess.Condition.Add(jChart[chart.Columns.CHTNUM], jConsultPhysicianAccess[consltphysacc.Columns.CHTNUM], Operator.Equals, Connector.And);
			consultPhysicianAccess.Condition.Add(jConsultPhysicianAccess[consltphysacc.Columns.CONSULTPHYSNUM], _session.User.ID, Operator.Equals, Connector.And);
			return consultPhysicianAccess;
		}

		/// <summary>
		/// Limits the results to charts whose MRCONTROLSYS equals MedicalControlSystem.MRMS,
		/// converted to long for the comparison.
		/// </summary>
		private static void appendMRControlSysRestrictions(JoinWhereClause joinWhereClause, JoinTable jChart)
		{
			joinWhereClause.Add(jChart[chart.Columns.MRCONTROLSYS], Convert.ToInt64(MedicalControlSystem.MRMS));
		}

		/// <summary>
		/// ANDs one group onto the caller's clause. A chart passes when VIPFLAG is 0, or when
		/// VIPFLAG is 1 and the user is its attending, admitting or primary-care physician, or
		/// holds a consulting grant or a chart-access grant that expires after now. For example, a
		/// VIP chart whose only grant expired yesterday is excluded. The table arguments must be
		/// the same JoinTables that getVIPChartAccessJoin joined.
		/// </summary>
		private void appendVIPChartAccessRestrictions(JoinWhereClause joinWhereClause, JoinTable jChart, JoinTable jChartExtension, JoinTable jChartAccess, JoinTable jConsultingPhysician)
		{
			JoinWhereClause chartNotVIP = new JoinWhereClause();
			chartNotVIP.Add(jChart[chart.Columns.VIPFLAG], 0);
			JoinWhereClause chartIsVIP = new JoinWhereClause();
			chartIsVIP.Add(jChart[chart.Columns.VIPFLAG], 1);

			JoinWhereClause isUsersChart = new JoinWhereClause();
			isUsersChart.Add(jChart[chart.Columns.ATTENDPHYSNUM], _session.User.ID);
			isUsersChart.Add(jChart[chart.Columns.ADMITPHYSNUM], _session.User.ID, Connector.Or);
			isUsersChart.Add(jChartExtension[chtextension.Columns.PRIMCAREPHYSNUM], _session.User.ID, Connector.Or);
			chartIsVIP.Add(isUsersChart, Connector.And);

			chartNotVIP.Add(chartIsVIP, Connector.Or);

			JoinWhereClause hasValidConsultingRights = new JoinWhereClause();
			hasValidConsultingRights.Add(jChart[chart.Columns.VIPFLAG], 1, Connector.And);
			hasValidConsultingRights.Add(jConsultingPhysician[consltphysacc.Columns.CONSULTPHYSNUM], _session.User.ID, Connector.And);
			// The expiry is compared with DateTime.Now, taken from the application server's local
			// clock when the clause is built.
			hasValidConsultingRights.Add(jConsultingPhysician[consltphysacc.Columns.ACCESSEXPIREDATE], System.DateTime.Now, Operator.GreaterThan);
			chartNotVIP.Add(hasValidConsultingRights, Connector.Or);
						
			JoinWhereClause hasValidChartAccessRights = new JoinWhereClause();
			hasValidChartAccessRights.Add(jChart[chart.Columns.VIPFLAG], 1);
			hasValidChartAccessRights.Add(jChartAccess[chartaccess.Columns.USERNUM], _session.User.ID, Connector.And);
			hasValidChartAccessRights.Add(jChartAccess[chartaccess.Columns.ACCESSEXPIREDATE], System.DateTime.Now, Operator.GreaterThan);
			chartNotVIP.Add(hasValidChartAccessRights, Connector.Or);

			joinWhereClause.Add(chartNotVIP, Connector.And);
		}

		#endregion

		/// <summary>
		/// Joins the chart to its extension, then to the access and consulting tables through
		/// getVIPChartAccessJoin, and selects only the chart columns. The account numbers are ORed
		/// together, and that group is ANDed with the facility, VIP and MRCONTROLSYS restrictions.
		/// Since every restriction is ANDed, the order they are added in does not change the
		/// result.
		/// </summary>
		private ChartList getChartsByAccountNumberWithFacilities(IEnumerable<string> accountNumbers)
		{
			JoinTable jChart = new JoinTable(typeof(chart));
			JoinTable jChartAccess = new JoinTable(typeof(chartaccess));
			JoinTable jChartExtension = new JoinTable(typeof(chtextension));
			JoinTable jConsultingPhysician = new JoinTable(typeof(consltphysacc));

			Join initialJoin = new Join(jChart, jChartExtension, JoinType.LeftOuter);
			initialJoin.AddSelectColumns(jChart.Columns);
			// The extension join is needed because the VIP check reads the primary-care physician
			// column from it.
			initialJoin.Condition.Add(jChart[chart.Columns.CHTNUM], jChartExtension[chtextension.Columns.CHTNUM]);

			initialJoin = getVIPChartAccessJoin(initialJoin, jChart, jChartAccess, jConsultingPhysician);

			JoinWhereClause where = new JoinWhereClause();
			JoinWhereClause whereAccountNumbers = new JoinWhereClause();
			foreach (string acctNumber in accountNumbers)
			{
				whereAccountNumbers.Add(jChart[chart.Columns.CHTIDNUMBER], acctNumber, Connector.Or);
			}
			where.Add(whereAccountNumbers, Connector.And);

			appendFacilityRestrictions(where, jChart);
			appendVIPChartAccessRestrictions(where, jChart, jChartExtension, jChartAccess, jConsultingPhysician);
			appendMRControlSysRestrictions(where, jChart);

			return this.NewDataOperation().SelectList<ChartList>(initialJoin, where);
		}


		/// <summary>
		/// When EnableCaseInsensitiveChartFields is set, each account number is upper-cased and the
		/// sequence is materialized before the search. The settings are loaded from the session's
		/// data source, so a session is required.
		/// </summary>
		public ChartList GetChartsByAccountNumbers(IEnumerable<string> accountNumbers)
		{
			Healthcare.MedicalSystemSettings medicalSystemSettings = Healthcare.MedicalSystemSettings.GetMedicalSystemSettings(_session.DataSourceName);

			if (medicalSystemSettings.EnableCaseInsensitiveChartFields)
			{
				accountNumbers = accountNumbers.Select(accountNumber => accountNumber.ToUpper()).ToList();
			}
			return getChartsByAccountNumberWithFacilities(accountNumbers);
		}

		/// <summary>
		/// Loads the charts for the account number, then calls Deficiency.HasUnassignedDeficiencies
		/// once per chart and keeps only those where it returns true.
		/// </summary>
		public ChartList GetChartsWithUnassignedDeficiencies(string accountNumber)
		{
			ChartList charts = new ChartList();
			charts.AddRange(
				from chart in GetChartsByAccountNumbers(accountNumber.AsEnumerable())
				where Deficiency.HasUnassignedDeficiencies(_session, chart.ID)
				select chart
				);
			return charts;
		}

		/// <summary>
		/// Returns null unless there is a session whose user is a service account. The MRN and
		/// account number are upper-cased when case-insensitive chart fields are enabled. No
		/// facility list is passed to the query, and a chart is returned only when exactly one row
		/// matches; zero or several rows give null.
		/// </summary>
		public Chart GetChartsByMRNAccountNumberWithoutFacilitySecurity(string mrn, string accountnumber)
		{
			string convertedMR = string.Empty;
			string convertedAccount = string.Empty;

			if ((_session != null) && (_session.User.IsServiceAccount))
			{
				Healthcare.MedicalSystemSettings medicalSystemSettings = Healthcare.MedicalSystemSettings.GetMedicalSystemSettings(_session.DataSourceName);

				if (medicalSystemSettings.EnableCaseInsensitiveChartFields)
				{
					convertedMR = mrn.ToUpper();
					convertedAccount = accountnumber.ToUpper();
				}
				else
				{
					convertedMR = mrn;
					convertedAccount = accountnumber;
				}

				var chartList = _getChartsByMRNAndAccountNumber.ExecuteListAs<ChartList>(
					this.NewDataOperation(), convertedMR, convertedAccount, (int)Enums.APPLICATIONENTITY.APPENTITY_HM_CHT);

				if (chartList.Count == 1)
				{
					//There should be only one returned
					return chartList[0];
				}
			}
			return null;
		}

		/// <summary>
		/// Upper-cases the MRNs when the setting is on, then queries every pair of facility slice
		/// and MRN slice. For example, 3 facility slices and 2 MRN slices run 6 queries, and all
		/// the results are appended into one list.
		/// </summary>
		public ChartList GetChartsByMRN(IEnumerable<string> mrnList)
		{
			ChartList retval = new ChartList();

			Healthcare.MedicalSystemSettings medicalSystemSettings = Healthcare.MedicalSystemSettings.GetMedicalSystemSettings(_session.DataSourceName);

			if (medicalSystemSettings.EnableCaseInsensitiveChartFields)
			{
				mrnList = mrnList.Select(s => s.ToUpper()).ToList();
			}

			IEnumerable<InClauseList> facilities = EnumerableUtils.Convert<MedicalFacility, long>(MedicalFacility.GetAuthorizedFacilities(_session), f => f.ID).Slice().AsInClauseList();
			IEnumerable<InClauseList> mrns = mrnList.Slice().AsInClauseList();

			foreach (InClauseList ic in facilities)
			{
				foreach (InClauseList ic2 in mrns)
				{
					retval.AddRange(_getChartsByMRNWithFacilities.ExecuteListAs<ChartList>(
							this.NewDataOperation(), ic2, ic, (int)Enums.APPLICATIONENTITY.APPENTITY_HM_CHT)
						);
				}
			}

			return retval;
		}

		/// <summary>
		/// Passes the unit's ID together with four entity codes: chart, encounter, incident and
		/// information.
		/// </summary>
		public ChartList GetChartsForMedicalUnit(MedicalUnit unit)
		{
			return _getChartsForMedicalUnitQuery
				.ExecuteListAs<ChartList>(this.NewDataOperation(),
				unit.ID,
				(int)Enums.APPLICATIONENTITY.APPENTITY_HM_CHT,
				(int)Enums.APPLICATIONENTITY.APPENTITY_HM_ENCTR,
				(int)Enums.APPLICATIONENTITY.APPENTITY_HM_INCIDENT,
				(int)Enums.APPLICATIONENTITY.APPENTITY_HM_INFORMATION);
		}

		/// <summary>
		/// A null or empty firstName runs the last-name-only query; otherwise both names are
		/// matched. Both queries share one data operation and the chart entity code.
		/// </summary>
		public ChartList GetCharts(string lastName, string firstName)
		{
			var op = this.NewDataOperation();
			if (string.IsNullOrEmpty(firstName))
			{
				return _getChartsByPatientLastNameQuery
					.ExecuteListAs<ChartList>(op, lastName, (int)Enums.APPLICATIONENTITY.APPENTITY_HM_CHT);
			}
			else
			{
				return _getChartsByPatientLastNameAndFirstNameQuery
					.ExecuteListAs<ChartList>(
					op, lastName, firstName, (int)Enums.APPLICATIONENTITY.APPENTITY_HM_CHT);
			}
		}

		/// <summary>
		/// Splits the chart IDs into in-clause slices and appends each slice's results in order;
		/// there is no control-system filter here.
		/// </summary>
		internal ChartList GetChartsNoMRControlSys(IEnumerable<long> chartIDs)
		{
			ChartList retval = new ChartList();
			IEnumerable<InClauseList> chartIdSlices = chartIDs.Slice().AsInClauseList();
			foreach (InClauseList ic in chartIdSlices)
			{
				retval.AddRange(_getChartsForChartIDsNoMRControlSys
					.ExecuteListAs<ChartList>(this.NewDataOperation(), ic));
			}
			return retval;
		}

		/// <summary>
		/// Looks up charts by patient SSN, passing the chart entity code with it.
		/// </summary>
		public ChartList GetCharts(string ssn)
		{
			var op = this.NewDataOperation();
			return _getChartsByPatientSSNQuery
				.ExecuteListAs<ChartList>(op, ssn, (int)Enums.APPLICATIONENTITY.APPENTITY_HM_CHT);
		}

		/// <summary>
		/// Looks up charts by MPI string, passing the chart entity code with it.
		/// </summary>
		public ChartList GetChartsForMPI(string mpi)
		{
			var op = this.NewDataOperation();
			return _getChartsByMPIQuery
				.ExecuteListAs<ChartList>(op, mpi, (int)Enums.APPLICATIONENTITY.APPENTITY_HM_CHT);
		}

		/// <summary>
		/// Returns the facility restricted chart list for a medical record.
		/// </summary>
		/// <param name="medicalRecordID">Medical Record Number of the patient.</param>
		/// <param name="extendedProps">
		/// Set it to true to get extended properties like totalcharges, financialclass, admitsource, primarycarephysicianid etc. 
		/// </param>
		public ChartList GetFacilityRestrictedChartsForMR(long medicalRecordID, bool extendedProps)
		{
			// The empty list is always replaced by the result of either the extended or the plain
			// single-argument overload.
			ChartList chartsList = new ChartList();
			if (extendedProps)
				chartsList = GetFacilityRestrictedChartsForMRExtended(medicalRecordID);
			else
				chartsList = GetFacilityRestrictedChartsForMR(medicalRecordID);
			return chartsList;
		}

		#endregion
	}
}
