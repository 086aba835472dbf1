using Meldanix.Core;
using Meldanix.Core.Workflow.Common;
using Meldanix.Keywords;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Shared;
using Meldanix.Common.Core;
using Meldanix.Workflow.Services;
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Meldanix.Workflow.Core.MedRec.ChartData
{
	/// <summary>
	/// Provides the chart data of a given chart for a given chart data item and compares it with given values.
	/// </summary>
	class ChartDataProvider
	{
		private readonly Meldanix.Core.Session _session;
		private decimal _chartID;
		private Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem _dataItem;
		private ChartData _chartData;

		/// <summary>
		/// Constructor for the ChartDataProvider class that requires the caller to pass in the session object 
		/// and the chart id for which the corresponding medical chart data needs to be retrieved. It also
		/// validates the parameters passed and then calls the method to obtain the required ChartData implementing 
		/// class that corresponds to the required MedRec chart data.
		/// </summary>
		/// <param name="session">Current operating session.</param>
		/// <param name="chartID">The Chart ID for which the chart data needs to be retrieved.</param>
		/// <param name="dataItem">The chart data item to retrieve.</param>
		public ChartDataProvider(Meldanix.Core.Session session, decimal chartID,
			Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem dataItem)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(chartID);
			Guard.DoNotVerify(dataItem);

			// Chart IDs must be positive, and they are later cast to long for data access, so
			// fractional parts are dropped.
			Guard.VerifyArgumentNotFalse(chartID > 0, "chartID", null);
			// The range check assumes the data items run contiguously from 1 up to
			// AllOccupiedUnits; a value added past that end is rejected here before the switch is
			// reached.
			Guard.VerifyArgumentNotFalse(dataItem > 0 && dataItem <= Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.AllOccupiedUnits, "dataItem", null);

			_session = session;
			_chartID = chartID;
			_dataItem = dataItem;

			// The matching chart data object is created eagerly, so an unsupported item throws
			// from the constructor rather than at first use.
			_chartData = GetChartData();
		}

		public Meldanix.Core.Session Session
		{
			get { return _session; }
		}

		/// <summary>
		/// Get the value of the chart ID of the patient
		/// </summary>
		public decimal ChartID
		{
			get { return _chartID; }
		}

		/// <summary>
		/// The data item that this chart data lookup will handle.  
		/// </summary>
		public Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem DataItem
		{
			get { return _dataItem; }
		}

		/// <summary>
		/// This method calls the appropriate ChartData derived class's implementation 
		/// that returns the appropriate chart data as per the ChartData Item specified.
		/// </summary>
		/// <returns>String value containing the 
		/// appropriate chart data value to be returned to the caller based on the Chart Data Item given.</returns>
		public string[] GetChartDataItemValues()
		{
			return _chartData.GetChartDataItemValues();
		}

		/// <summary>
		/// This method calls the GetChartDataItemValues and compares the chart data obtained using 
		/// the provided operator with the list of values that have been passed in. 
		/// </summary>
		/// <param name="values">array of data to be compared with chart data item value.</param>
		/// <param name="oper">Operator type ( =, <> , &lt;,&gt;, IN, NOT IN, &lt;=, &gt;= )</param>
		/// <param name="bAllowWildcard">Flag to indicate whether wildcard comparisons are allowed</param>
		/// <returns>Boolean value of the result of the comparison - true if the comparison succeeds.</returns>
		public bool CompareChartDataWithValues(string[] values, OperatorType oper, bool bAllowWildcard)
		{
			Guard.DoNotVerify(values);

			// The result starts true for NOT_IN and false for every other operator, so an empty
			// chart data array yields true for NOT_IN and false otherwise.
			bool result = (oper == OperatorType.NOT_IN);
			var chartDataValues = GetChartDataItemValues();

			// The three trace lines are only built when the workflow trace level is Verbose or
			// higher, so the string formatting costs nothing at lower levels.
			if (ServiceProvider.GetRequiredService<IWorkflowService>().GetWorkflowProperties(_session).TraceLevel >= WorkflowTraceLevel.Verbose)
			{
				IWorkflowTrace t = WorkflowTrace.GetWorkflowTrace(Session);

				t.WriteAlways(WorkflowTraceLevel.Verbose, string.Format("Chart Data([#{0}]{1}): {2}",
					_chartID, System.Enum.GetName(typeof(Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem), _dataItem),
					GetValuesAsString(chartDataValues)));
				t.WriteAlways(WorkflowTraceLevel.Verbose, string.Format("Target Values: {0}", GetValuesAsString(values)));

				string sCompare = string.Empty;
				if (bAllowWildcard)
					sCompare = string.Format("Comparison Operator: {0}({1})",
						System.Enum.GetName(typeof(OperatorType), oper),
						"Allow Wildcard");
				else
					sCompare = string.Format("Comparison Operator: {0}",
						System.Enum.GetName(typeof(OperatorType), oper));

				t.WriteAlways(WorkflowTraceLevel.Verbose, sCompare);
			}

			bool compareResult;
			// Any chart value that matches ends the search with true; for NOT_IN, each non-empty
			// chart value overwrites the result.
			for (int i = 0; i < chartDataValues.GetLength(0); i++)
			{
				string sChartDataValue = (string)chartDataValues.GetValue(i);

				// Empty chart values are skipped entirely, so they never count as a match and
				// never change a NOT_IN result.
				if (sChartDataValue.Length > 0)
				{
					// For NOT_IN, this stays true only if every target value passed the test,
					// meaning the chart value differs from all of them.
					compareResult = true;
					for (int j = 0; j < values.GetLength(0); j++)
					{
						string sVal = (string)values.GetValue(j);

						// compare to operator, check if true
						// if required comparison returns true, 
						// and compare operator is OperatorType.TO => exit from the loop with a true
						// and compare operator is OperatorType.NOT_IN => continue the loop to check against all the values
						if (CompareData(sChartDataValue, oper, sVal, bAllowWildcard))
						{
							// For NOT_IN a passing test only means this chart value differs from
							// the current target, so the remaining targets must still be checked.
							if (oper == OperatorType.NOT_IN)
								continue;

							result = true;
							break;
						}
						else
							compareResult = false;
					}

					// now the result for the not_in comparison should be compared across the different possible values of the MedRec Chart Data with changevalue
					// only compareResult can determine the final state in case the chart's data has multiple possible values(like repeat rows(secondary source))
					if (oper == OperatorType.NOT_IN)
						result = compareResult;

					// For NOT_IN this stops at the first chart value that differs from all the
					// targets. With chart values A and B and the target A, chart value A fails,
					// then chart value B succeeds, so the result is true.
					if (result)
						break;
				}
			}
			return result;
		}
		/// <summary>
		/// Helper method that returns chart data for a ChartDataItem without a comparison operation.
		/// </summary>
		/// <returns>Any object that might hold the chart data value against a chart field.</returns>
		public object GetChartDataValue()
		{
			return _chartData.GetChartDataValue();
		}
		/// <summary>
		/// This method gets the corresponding ChartData implementing class based on the chart data
		/// item specified.
		/// </summary>
		/// <returns>ChartData</returns>
		private ChartData GetChartData()
		{
			ChartData chartData = null;
			// Every data item accepted by the constructor range check must have a case here; a
			// missing case throws NotSupportedException from the constructor.
			switch (_dataItem)
			{
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.AdmitDate):
					chartData = new AdmitDate(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.AdmitSource):
					chartData = new AdmitSource(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.AdmittingPhysicianFullName):
					chartData = new AdmittingPhysicianFullName(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.AdmitType):
					chartData = new AdmitType(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.AttendingPhysicianFullName):
					chartData = new AttendingPhysicianFullName(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.DeptName):
					chartData = new DeptName(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.DiagnosisCode):
					chartData = new DiagnosisCode(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.DischargeDate):
					chartData = new DischargeDate(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.Disposition):
					chartData = new Disposition(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.FacilityName):
					chartData = new FacilityName(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.FinancialClass):
					chartData = new FinancialClass(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.LengthOfStay):
					chartData = new LengthOfStay(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.PatientDOB):
					chartData = new PatientDOB(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.PatientFirstName):
					chartData = new PatientFirstName(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.PatientLastName):
					chartData = new PatientLastName(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.PatientSex):
					chartData = new PatientSex(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.Payor):
					chartData = new Payor(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.ProcedureCode):
					chartData = new ProcedureCode(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.ServiceType):
					chartData = new ServiceType(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.TotalCharges):
					chartData = new TotalCharges(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.PatientAge):
					chartData = new PatientAge(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.PatientType):
					chartData = new PatientType(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.ConsultingPhysicianFullName):
					chartData = new ConsultingPhysicianFullName(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.ReferringPhysicianFullName):
					chartData = new ReferringPhysicianFullName(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.PrimaryCarePhysicianFullName):
					chartData = new PrimaryCarePhysicianFullName(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.DiagnosisRelGroups):
					chartData = new DiagnosisRelGroups(this);
					break;
				case (Meldanix.Core.Workflow.MedRec.ChartData.ChartDataItem.AllOccupiedUnits):
					chartData = new AllOccupiedUnits(this);
					break;

				default:
					throw new NotSupportedException("Invalid ChartDataItem");
			}

			return chartData;
		}

		/// <summary>
		/// This method compares the chart Data with a given value using the appropriate operator specified.
		/// </summary>
		/// <param name="chartData">String chart data to be compared with actual chart data item value.</param>
		/// <param name="oper">Operator type ( =, <> , &lt;,&gt;, IN, NOT IN, &lt;=, &gt;= )</param>
		/// <param name="compareTo">Value to be compared with for the given chart data item.</param> 
		/// <param name="bAllowWildchar">Flag to indicate whether wildcard comparisons are allowed</param>
		/// <returns>Boolean value of the result of the comparison - true if the comparison succeeds.</returns>
		private bool CompareData(string chartData, OperatorType oper, string compareTo, bool bAllowWildchar)
		{
			Guard.DoNotVerify(chartData);
			Guard.DoNotVerify(compareTo);

			//Initialize the return value
			bool result = false;

			// The compare method is chosen by the keyword data type of the item, not by the item
			// itself.
			switch (_chartData.DataType)
			{
				case KeywordDataType.District:
				case KeywordDataType.AlphaNumeric:
				case KeywordDataType.ItemDataAlphaNumeric:
				case KeywordDataType.ItemDataDate:
				case KeywordDataType.Date:
					{
						// Only District and ItemDataAlphaNumeric compare case sensitively; the
						// dates in this group are compared as text, so the operator must be TO or
						// NOT_IN.
						var bCaseSensitive = false;
						if (_chartData.DataType == KeywordDataType.District
						|| _chartData.DataType == KeywordDataType.ItemDataAlphaNumeric)
							bCaseSensitive = true;

						result = CompareAlphaData(chartData, oper, compareTo, bCaseSensitive, bAllowWildchar);
					}
					break;
				case KeywordDataType.Int:
					long iCompareTo;					
					
					// chart data will never have null/empty value but the value to be compared can actually be left as a blank
					// so checking before attempting to convert to long.
					if (!long.TryParse(compareTo, out iCompareTo))
						break;
					
					result = CompareNumericData(chartData, oper, iCompareTo);
					break;
				case KeywordDataType.LargeNumeric:
					decimal lCompareTo;

					// chart data will never have null/empty value but the value to be compared can actually be left as a blank
					// so checking before attempting to convert it.
					if (!decimal.TryParse(compareTo, out lCompareTo))
						break;

					result = CompareLargeNumericData(chartData, oper, lCompareTo);
					break;
				case KeywordDataType.Money:
				case KeywordDataType.ItemDataMoney:
					decimal dCompareTo;					
					
					// chart data will never have null/empty value but the value to be compared can actually be left as a blank
					// so checking before attempting to convert it.
					if (!decimal.TryParse(compareTo, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out dCompareTo))
						break;
					
					result = CompareLargeNumericData(chartData, oper, dCompareTo);
					break;
				case KeywordDataType.Float:
				case KeywordDataType.ItemDataFloat:
					double dCompareValue;					
					
					// chart data will never have null/empty value but the value to be compared can actually be left as a blank
					// so checking before attempting to convert it.
					if (!double.TryParse(compareTo, out dCompareValue))
						break;
					
					result = CompareDoubleData(chartData, oper, dCompareValue);
					break;
				case KeywordDataType.DateTime:
					System.DateTime dt;					
					
					// chart data will never have null/empty value but the value to be compared can actually be left as a blank
					// so checking before attempting to convert it.
					if (!System.DateTime.TryParse(compareTo, out dt))
						break;
					// The time of day of the target is dropped, so a chart value that still
					// carries a time compares as later than the target on the same day.
					DateTime selectedDate = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
					
					result = CompareDateTimeData(chartData, oper, selectedDate);
					break;
				case KeywordDataType.ItemDataTime:
					DateTime time;
					//Comparing Time as DateTime
					// chart data will never have null/empty value but the value to be compared can actually be left as a blank
					// so checking before attempting to convert it.
					if (!System.DateTime.TryParse(compareTo, out time))
						break;
										
					result = CompareDateTimeData(chartData, oper, time);
					break;
				default:
					// Any other keyword type throws, even when the target value is blank.
					throw new System.NotSupportedException("Unsupported chart data type " + _chartData.DataType.ToString());
			}

			return result;
		}

		/// <summary>
		/// This method compares the chart Data with a given value using the appropriate operator specified.
		/// </summary>
		/// <param name="chartData">String chart data to be compared with actual chart data item value.</param>
		/// <param name="oper">Operator type ( =, <> , &lt;,&gt;, IN, NOT IN, &lt;=, &gt;= )</param>
		/// <param name="compareTo">Value to be compared with for the given chart data item.</param> 
		/// <param name="bCasesensitive">Flag to indicate whether the comparison is case sensitive.</param>
		/// <param name="bAllowWildchar">Flag to indicate whether wildcard comparisons are allowed</param>
		/// <returns>Boolean value of the result of the comparison - true if the comparison succeeds.</returns>
		private bool CompareAlphaData(string chartData, OperatorType oper, string compareTo, bool bCasesensitive,
			bool bAllowWildchar)
		{
			Guard.DoNotVerify(chartData);
			Guard.DoNotVerify(compareTo);

			bool result = false;
			bool m_bCompareResult = false;

			// With wildcards on, the target is turned into a regular expression that matches
			// unless anchored at the start; a target beginning with * or ? is left unanchored.
			if (bAllowWildchar)
			{
				string s1 = WorkflowUtils.ConvertToRegEx(compareTo);
				string m_sRgPattern = "";

				// For example "ab*" becomes an anchored pattern that accepts "abc" but not "xab".
				// Neither form is anchored at the end, so the chart value only needs to begin with
				// the target text.
				if (compareTo.StartsWith("*") || compareTo.StartsWith("?"))
					m_sRgPattern = s1;
				else
					m_sRgPattern = "^" + s1;

				RegexOptions regOptions = RegexOptions.Singleline;
				if (!bCasesensitive)
					regOptions |= RegexOptions.IgnoreCase;

				// A new Regex is built for every comparison, and any pattern error from the
				// converted target surfaces as an exception here.
				Regex _rg = new Regex(m_sRgPattern, regOptions);
				m_bCompareResult = _rg.Match(chartData).Success;
			}
			else
			{
				m_bCompareResult = false;

				// Without wildcards the whole value must match exactly, ignoring case only when
				// the comparison is not case sensitive.
				if (string.Compare(chartData, compareTo, !bCasesensitive) == 0)
					m_bCompareResult = true;
			}

			// Alphanumeric data only supports TO and NOT_IN; the ordering operators throw here.
			switch (oper)
			{
				case OperatorType.TO:
					result = m_bCompareResult;
					break;
				case OperatorType.NOT_IN:
					result = !m_bCompareResult;
					break;
				default:
					throw new System.NotSupportedException("Operator is not supported with alphanumeric keywords: " + oper.ToString());
			}

			return result;
		}

		/// <summary>
		/// This method compares the chart Data with a given value using the appropriate operator specified.
		/// </summary>
		/// <param name="chartData">String chart data to be compared with actual chart data item value.</param>
		/// <param name="oper">Operator type ( =, <> , &lt;,&gt;, IN, NOT IN, &lt;=, &gt;= )</param>
		/// <param name="compareTo">Value to be compared with for the given chart data item.</param>
		/// <returns>Boolean value of the result of the comparison - true if the comparison succeeds.</returns>
		private bool CompareNumericData(string chartData, OperatorType oper, long compareTo)
		{
			Guard.DoNotVerify(chartData);
			Guard.DoNotVerify(compareTo);

			//Initialize the return value
			bool result = false;
			//Convert the chart data retrieved as a string value to it's original numeric value
			long medRecData = long.Parse(chartData);

			switch (oper)
			{
				case OperatorType.EQUAL_TO:
					result = (medRecData == compareTo);
					break;
				case OperatorType.NOT_EQUAL_TO:
					result = !(medRecData == compareTo);
					break;
				case OperatorType.GREATER_THAN:
					result = (medRecData > compareTo);
					break;
				case OperatorType.GREATER_THAN_EQUAL_TO:
					result = (medRecData >= compareTo);
					break;
				case OperatorType.LESS_THAN:
					result = (medRecData < compareTo);
					break;
				case OperatorType.LESS_THAN_EQUAL_TO:
					result = (medRecData <= compareTo);
					break;
				default:
					throw new System.NotSupportedException("Operator is not supported with numeric chart data: " + oper.ToString());
			}

			return result;
		}
		/// <summary>
		/// This method compares the chart Data with a given value using the appropriate operator specified.
		/// </summary>
		/// <param name="chartData">String chart data to be compared with actual chart data item value.</param>
		/// <param name="oper">Operator type ( =, <> , &lt;,&gt;, IN, NOT IN, &lt;=, &gt;= )</param>
		/// <param name="compareTo">Value to be compared with for the given chart data item.</param>
		/// <returns>Boolean value of the result of the comparison - true if the comparison succeeds.</returns>
		private bool CompareLargeNumericData(string chartData, OperatorType oper, decimal compareTo)
		{
			Guard.DoNotVerify(chartData);
			Guard.DoNotVerify(compareTo);

			//Initialize the return value
			bool result = false;
			//Convert the chart data retrieved as a string value to it's original numeric value
			decimal medRecData = decimal.Parse(chartData);

			switch (oper)
			{
				case OperatorType.EQUAL_TO:
					result = (medRecData == compareTo);
					break;
				case OperatorType.NOT_EQUAL_TO:
					result = (medRecData != compareTo);
					break;
				case OperatorType.GREATER_THAN:
					result = (medRecData > compareTo);
					break;
				case OperatorType.GREATER_THAN_EQUAL_TO:
					result = (medRecData >= compareTo);
					break;
				case OperatorType.LESS_THAN:
					result = (medRecData < compareTo);
					break;
				case OperatorType.LESS_THAN_EQUAL_TO:
					result = (medRecData <= compareTo);
					break;
				default:
					throw new NotSupportedException("Operator is not supported with numeric chart data: " + oper.ToString());
			}

			return result;
		}

		/// <summary>
		/// This method compares the chart Data with a given value using the appropriate operator specified.
		/// </summary>
		/// <param name="chartData">String chart data to be compared with actual chart data item value.</param>
		/// <param name="oper">Operator type ( =, <> , &lt;,&gt;, IN, NOT IN, &lt;=, &gt;= )</param>
		/// <param name="compareTo">Value to be compared with for the given chart data item.</param>
		/// <returns>Boolean value of the result of the comparison - true if the comparison succeeds.</returns>
		private bool CompareDoubleData(string chartData, OperatorType oper, double compareTo)
		{
			Guard.DoNotVerify(chartData);
			Guard.DoNotVerify(compareTo);

			//Initialize the return value
			bool result = false;
			//Convert the chart data retrieved as a string value to it's original numeric value
			double medRecData = double.Parse(chartData);
			// Equality allows a tolerance of 0.000001 either side. For example, 2.0000005 equals
			// 2, and GREATER_THAN needs a value above 2.000001.
			double dMinBound = compareTo - 0.000001;
			double dMaxBound = compareTo + 0.000001;

			switch (oper)
			{
				case OperatorType.EQUAL_TO:
					result = (medRecData >= dMinBound && medRecData <= dMaxBound);
					break;
				case OperatorType.NOT_EQUAL_TO:
					result = (medRecData < dMinBound || medRecData > dMaxBound);
					break;
				case OperatorType.GREATER_THAN:
					result = (medRecData > dMaxBound);
					break;
				case OperatorType.GREATER_THAN_EQUAL_TO:
					result = (medRecData >= dMinBound);
					break;
				case OperatorType.LESS_THAN:
					result = (medRecData < dMinBound);
					break;
				case OperatorType.LESS_THAN_EQUAL_TO:
					result = (medRecData <= dMaxBound);
					break;
				default:
					throw new NotSupportedException("Operator is not supported with floating point chart data: " + oper.ToString());
			}

			return result;
		}

		/// <summary>
		/// This method compares the chart Data with a given value using the appropriate operator specified.
		/// </summary>
		/// <param name="chartData">String chart data to be compared with actual chart data item value.</param>
		/// <param name="oper">Operator type ( =, <> , &lt;,&gt;, IN, NOT IN, &lt;=, &gt;= )</param>
		/// <param name="compareTo">Value to be compared with for the given chart data item.</param>
		/// <returns>Boolean value of the result of the comparison - true if the comparison succeeds.</returns>
		private bool CompareDateTimeData(string chartData, OperatorType oper, DateTime compareTo)
		{
			Guard.DoNotVerify(chartData);

			//Initialize the return value
			bool result = false;
			//Convert the chart data retrieved as a string value to it's original date/time value
			DateTime medRecData = DateTime.Parse(chartData);

			switch (oper)
			{
				case OperatorType.EQUAL_TO:
					result = (medRecData.CompareTo(compareTo) == 0);
					break;
				case OperatorType.NOT_EQUAL_TO:
					result = (medRecData.CompareTo(compareTo) != 0);
					break;
				case OperatorType.GREATER_THAN:
					result = (medRecData.CompareTo(compareTo) > 0);
					break;
				case OperatorType.GREATER_THAN_EQUAL_TO:
					result = (medRecData.CompareTo(compareTo) >= 0);
					break;
				case OperatorType.LESS_THAN:
					result = (medRecData.CompareTo(compareTo) < 0);
					break;
				case OperatorType.LESS_THAN_EQUAL_TO:
					result = (medRecData.CompareTo(compareTo) <= 0);
					break;
				default:
					throw new NotSupportedException("Operator is not supported with date/time chart data: " + oper.ToString());
			}

			return result;
		}
		/// <summary>
		/// The values are concatenated, each wrapped in quotes and with no separator, so ["a","b"]
		/// becomes "a""b"; entries that are not strings are skipped.
		/// </summary>
		private string GetValuesAsString(string[] arrayValue)
		{
			Guard.DoNotVerify(arrayValue);

			string result = string.Empty;

			int length = arrayValue.GetLength(0);

			if (length > 0)
			{
				int nLen = 0;

				for (int iIndex = 0; iIndex < length; iIndex++)
				{
					if (arrayValue.GetValue(iIndex) is string sValue)
						nLen += sValue.Length;
				}

				// we need to incorporate that every string will be
				// showed wrapped in quotes
				// so the area we need to allocate is length 
				// + chars for the quotes.
				StringBuilder stringBuilder = new StringBuilder(nLen + length * 2 + 1);

				for (int iIndex = 0; iIndex < length; iIndex++)
				{
					if (arrayValue.GetValue(iIndex) is string sValue)
					{
						stringBuilder.Append('\"');
						stringBuilder.Append(sValue);
						stringBuilder.Append('\"');
					}
				} // next data item

				result = stringBuilder.ToString();
				//End of values
			}

			return result;
		}
	}
}
