#pragma warning disable 1591

#region Using

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Meldanix.Types;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Providers;
using Meldanix.WorkView.Core.Facades;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Core.CalculatedAttributes;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Extensions;


#endregion

namespace Meldanix.WorkView.Core
{
	internal class EquationProcessor : IEquationProcessor
	{
		private readonly IProviderAccess _providerAccess;
		private readonly IHelperObjectFactory _helperObjectFactory;
		private readonly IMacroStringManagerFactory _macroStringManagerFactory;
		private readonly IObjectFacade _objectFacade;
		private readonly IServiceAccess _serviceAccess;
		private readonly IBusinessCalendarProvider _businessCalendarProvider;
		private readonly ILegacyWorkView _legacyWorkView;
		private readonly IReportProcessorFactory _reportProcessorFactory;
		private readonly IDataObjectHelper _dataObjectHelper;
		private Dictionary<long, Dictionary<IFunction, object>> _mapObjectIDToFunctionValues;
		private Dictionary<IFunction, object> _functionToValueMap;
		private ISessionDiagnosticsHelper LoggingHelper;
		private Stack<object> _operandStack;

		public EquationProcessor(
			IProviderAccess providerAccess,
			IServiceAccess serviceAccess,
			IHelperObjectFactory helperObjectFactory,
			IMacroStringManagerFactory macroStringManagerFactory,
			IObjectFacade objectFacade,
			IBusinessCalendarProvider businessCalendarProvider,
			ILegacyWorkView legacyWorkView,
			ISession session,
			IClass wvClass,
			IObject wvObject,
			IReportProcessorFactory reportProcessorFactory,
			IDataObjectHelper dataObjectHelper)
		{
			_providerAccess = providerAccess;
			_helperObjectFactory = helperObjectFactory;
			_macroStringManagerFactory = macroStringManagerFactory;
			_objectFacade = objectFacade;
			_serviceAccess = serviceAccess;
			_businessCalendarProvider = businessCalendarProvider;
			_legacyWorkView = legacyWorkView;
			_reportProcessorFactory = reportProcessorFactory;
			_dataObjectHelper = dataObjectHelper;

			this.DateMathUnits = DateMathUnits.Days;

			// Internal object assignments
			this.Session = session;
			this.Class = wvClass;
			if (wvObject != null)
				this.SourceContext = wvObject;

			this.LoggingHelper = legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.EquationProcessor);
			if (LoggingHelper != null)
				LoggingHelper.WriteToLog(1, () => "EquationProcessor Created");
		}
		/// <summary>
		/// Determines whether days-based values should be converted to hours, minutes, etc.
		/// </summary>
		public DateMathUnits DateMathUnits { get; set; }

		public bool ForLiveUpdate { get; set; }
		/// <summary>
		/// The Session object associated with this object [the setter is *ONLY* for internal use!]
		/// </summary>
		internal ISession Session { get; private set; }

		/// <summary>
		/// The Class object associated with this object [the setter is *ONLY* for internal use!]
		/// </summary>
		internal IClass Class { get; private set; }

		/// <summary>
		/// Object of unresolved value
		/// </summary>
		public static NullableValue UnresolvedValue => _unresolvedValue;

		/// <summary>
		/// Allows the object to store and retrieve values during a calculation run.  Used for transients that
		/// need to be updated often on forms that have more than one transient/aggregate calculation.  The Dictionary maps an
		/// ObjectID to a function => value mapping.  So, each ObjectID will have a function to value mapping used for lookups
		/// during calculations
		/// </summary>
		public Dictionary<long, Dictionary<IFunction, object>> MapObjectIDToFunctionValues
		{
			get
			{
				if (this._mapObjectIDToFunctionValues == null)
				{
					this._mapObjectIDToFunctionValues = new Dictionary<long, Dictionary<IFunction, object>>();
				}

				return this._mapObjectIDToFunctionValues;
			}
		}

		/// <summary>
		/// Specifies the source of the calculation; legacy supported a GenericDataObjectList
		/// but we are expanding to allow for an Object
		/// </summary>
		internal object SourceContext { get; set; }

		private GenericDataObjectList GDOList
		{
			get
			{
				if (SourceContext is GenericDataObjectList)
					return SourceContext as GenericDataObjectList;

				return null;
			}
		}


		/// <summary>
		/// Performs a calculation, returning the specified type if possible.  Thus, if the calculation
		/// is expected to be a number (notionally), the caller can request that the character/string resulting
		/// be converted into a number.  If the conversion is not possible, the default value for the 
		/// data type is utilized.
		/// </summary>
		/// <param name="nvMap">The NameValueMap for data to be populated into the macro string.</param>
		/// <param name="info">A hybrid postfix/infix arrangement for performing the calculation</param>
		/// <param name="resolved">Whether or not the value has been resolved; this is determined prither to
		/// performing the calculation; if the value has not been resolved, the callder can attempt to, using
		/// knowledge, resolve the related value and then attempt the calculation again.</param>
		/// <returns>An object of the native data type for the calculation or of the data type requested</returns>
		/// <exception cref="System.Exception">
		/// Thrown if the equation stored in equationOrFunction is invalid.
		/// </exception>
		public object PerformCalculation(INameValueMap nvMap, ITransientInfo info, ref bool resolved)
		{
			resolved = false;

			IEquationManifest manifest = info.Manifest;
			if (manifest == null)
				return 0.0;

			return PerformCalculation(nvMap, manifest, ref resolved);
		}

		public object PerformCalculation(INameValueMap nvMap, IEquationManifest manifest, ref bool resolved, bool functionsThrowExceptions = false, bool attributeValuesShouldReturnEmptyString = false)
		{
			resolved = false;
			if (manifest == null)
				return 0.0;

			if (this._operandStack == null)
				this._operandStack = new Stack<object>();

			//find the entry for the current object, if any
			long objID = EquationProcessor.ObjectIDFromMap(nvMap);
			// Looks up precomputed aggregate values for this object; if nothing matches,
			// _functionToValueMap keeps whatever the previous call left in it.
			if (this._mapObjectIDToFunctionValues != null
				&& objID != 0
				&& this._mapObjectIDToFunctionValues.TryGetValue(objID, out this._functionToValueMap))
			{
				//great - this._functionToValueMap has our current values (if any calculated at all)
			}

			try
			{
				IObject wvObject = nvMap.MapSource as IObject;

				foreach (object o in manifest)
				{
					if (o is char)
					{
						char op = (char)o;
						// ':' marks where a function's parameters start on the stack;
						// getParameterCount counts items above the nearest marker.
						if (op == ':')
						{
							this._operandStack.Push(op);
						}
						else
						{
							object op1, op2;
							if (op == '!')
							{
								object obj = this._operandStack.Pop();
								// An exception value flows through operators unchanged so that the
								// first failure reaches the final result.
								if (obj is Exception)
									this._operandStack.Push(obj);
								else
								{
									if (IsBoolean(obj))
										obj = ConvertToBoolean(obj, false);
									bool test = !Convert.ToBoolean(obj);
									this._operandStack.Push(test);
								}
							}
							else
							{
								op1 = this._operandStack.Pop();
								// op1 is the top of the stack, so it is the right operand;
								// performOperation receives them swapped, giving op2 op1 in source
								// order.
								op2 = this._operandStack.Pop();
								if (op2 is Exception)
									this._operandStack.Push(op2);
								else if (op1 is Exception)
									this._operandStack.Push(op1);
								else
								{
									object val = performOperation(manifest, op2, op1, op, this.DateMathUnits, this.LoggingHelper);
									this._operandStack.Push(val);
								}
							}
						}
					}
					else if (o is string)
					{
						string q = (string)o;
						if (q == "classinternalname")
						{
							// without an object as the map source, fall back to the class name
							if (nvMap?.MapSource as IObject == null)
								q = "classname";
						}

						// A leading '@' is dropped before resolution, so a field and its '@' form
						// resolve the same way.
						if (q[0] == '@')
							q = q.Substring(1);
						object stringValue = resolveString(nvMap, manifest, q, this.Session, this.Class, wvObject, attributeValuesShouldReturnEmptyString);

						this._operandStack.Push(stringValue);
					}
					else if (o is long)
						this._operandStack.Push(Convert.ToDecimal(o));
					else if (o is decimal || o is double)
						this._operandStack.Push(Convert.ToDecimal(o));
					else if (o is IFunction)
					{
						IFunction function = o as IFunction;

						if (wvObject == null)
						{
							wvObject = getObject(nvMap, this.SourceContext, this.Session, this.Class, _providerAccess.ObjectProvider);

							if (nvMap.ResolvingTransients)
								nvMap.ResolvedObject = wvObject;
						}
						object val = performFunction(this._operandStack, nvMap, function, this.LoggingHelper, this._functionToValueMap, wvObject, this.Class, this.Session, ForLiveUpdate, functionsThrowExceptions);
						// We always push a value onto the stack
						// when doing function calculation
						this._operandStack.Pop();
						this._operandStack.Push(val);
					}
					else if (o is DateTime)
						this._operandStack.Push(o);
					else
					{
						string s = GetTypeName(o);
						throw new Exception("Unknown type in equation stack: " + o.ToString() + " (" + s + ")");
					}
				}
				// A well-formed postfix equation leaves exactly one value; more means missing
				// operators, and fewer ends up as the empty-stack error below.
				if (this._operandStack.Count != 1)
					throw new Exception(string.Format("Calculation stack invalid - {0} items left in stack", this._operandStack.Count));

				resolved = true;
				object results = _operandStack.Pop();

				if (LoggingHelper != null)
					LoggingHelper.WriteToLog(1, () => string.Format("Result: {0}", Stringify(results)));

				// An Exception produced during evaluation (for example divide by zero) is thrown
				// only after logging, so the log records it first.
				if (results is Exception)
					throw results as Exception;

				return results;
			}
			catch (InvalidOperationException ioe)
			{
				Exception exc = new Exception("Invalid equation encountered - check the equation syntax/parenthesis matching (found an empty stack). Calculating: " + manifest.DisplayID, ioe);

				throw LoggingHelper?.LogException(exc, 1) ?? exc;
			}
		}

		private static IObject getObject(INameValueMap nvMap, object sourceContext, ISession session, IClass wvClass, IObjectProvider objectProvider)
		{
			IObject wvObject = null;
			// Order of preference: an object already resolved, the source context, the map source,
			// and only then a lookup by the "_1" ID, ignoring security.
			if (nvMap?.ResolvedObject is IObject)
				wvObject = nvMap.ResolvedObject;
			else if (sourceContext is IObject)
				wvObject = sourceContext as IObject;
			else if (nvMap?.MapSource as IObject != null)
				wvObject = nvMap.MapSource as IObject;
			// if getting to here, we should have an objectid in nvMap.
			else if (nvMap != null && nvMap.ContainsKey("_1"))
			{
				long objectID = EquationProcessor.ConvertToInt64(nvMap["_1"], 0);
				if (wvClass == null)
					wvObject = objectProvider.GetObject(session, objectID, GetObjectFlags.IgnoreSecurity);
				else
					wvObject = objectProvider.GetObject(session, wvClass, objectID, GetObjectFlags.IgnoreSecurity);
			}

			return wvObject;
		}

		private static long getParameterCount(Stack<object> operandStack)
		{
			// Examining the operand stack for ':', which signifies
			// a parameter, and counting instances until we hit
			// either a non-parameter operator, or the stack has been
			// completely emptied
			int count = 0;
			foreach (object o in operandStack)
			{
				// Counting stops at the nearest ':' marker; with no marker every item on the stack
				// is counted as a parameter.
				if (o is char && ((char)o == ':'))
					break;
				count++;
			}

			return count;
		}

		private object resolveString(INameValueMap nvMap, IEquationManifest manifest, string source, ISession session, IClass wvClass, IObject wvObject, bool attributeValuesShouldReturnEmptyString = false)
		{
			object obj;

			// '~' and '%' sources are expanded against the object when one is found, otherwise
			// against the session only.
			if (source[0] == '~' || source[0] == '%')
			{
				if (wvObject == null)
				{
					wvObject = getObject(nvMap, this.SourceContext, this.Session, this.Class, _providerAccess.ObjectProvider);

					if (nvMap.ResolvingTransients)
						nvMap.ResolvedObject = wvObject;
				}
				if (wvObject != null)
					obj = _dataObjectHelper.WorkViewUtility.ResolveStringValue(wvObject, source, false);
				else
					obj = _dataObjectHelper.WorkViewUtility.ResolveStringValue(session, source, false);
			}
			else if (source[0] == '"')
				obj = source.Substring(1, source.Length - 2);
			else
			{
				// get the value, its returned as a NullableValue
				obj = string.Empty; // default value in case of errors
				if (!attributeValuesShouldReturnEmptyString)
				{
					if ((nvMap.MapSource as IObject) != null && wvObject == null)
					{
						wvObject = getObject(nvMap, this.SourceContext, this.Session, this.Class, _providerAccess.ObjectProvider);

						if (nvMap.ResolvingTransients)
							nvMap.ResolvedObject = wvObject;
					}
					obj = GetValueFromMap(nvMap, source, session, _providerAccess, _dataObjectHelper.WorkViewUtility,
						(nvMap.MapSource as IObject) != null ? wvObject : null, wvClass, true);
				}
				// An unresolved attribute becomes false rather than an error, so the equation
				// still evaluates.
				if (obj == (object)EquationProcessor._unresolvedValue)
				{
					return false;
				}
				else if (obj == null)
				{
					// blank string if no value
					obj = "";
				}
			}

			decimal test;
			// Non-string, non-date values that parse as decimals become decimals, so attribute
			// numbers take part in arithmetic; strings keep their type.
			if (((obj is DateTime) == false) && source[0] != '"' && ((obj is string) == false) && (decimal.TryParse(obj.ToString(), out test)))
				obj = test;

			return obj;
		}

		private static object performOperation(IEquationManifest manifest, object op1, object op2, char op, DateMathUnits dateMathUnits, ISessionDiagnosticsHelper loggingHelper)
		{
			object result = (double)0.0;
			decimal val1Test, val2Test;
			bool val1Valid = TryConvertToDecimal(op1, manifest.TargetType, out val1Test);
			bool val2Valid = TryConvertToDecimal(op2, manifest.TargetType, out val2Test);

			switch (op)
			{
				case '+':
					// '+' adds numbers, adds units to a date when the right side is numeric, and
					// otherwise joins the two values as text.
					if (val1Valid && val2Valid)
						result = val1Test + val2Test;
					else if ((op1 is string) == false && val2Valid && (ConvertToDateTimeIfPossible(ref op1)))
						result = addUnitsToDate((DateTime)op1, ConvertToDouble(op2), dateMathUnits);
					else
						result = ConvertToString(op1) + ConvertToString(op2);
					break;
				case '-':
					// For example, two dates 1.5 days apart give 1.5; date minus 3 with Hours
					// units subtracts 3 hours.
					if (ConvertToDateTimeIfPossible(ref op1))
					{
						// a - b
						// date - date returns the difference in days
						// date - number subtracts the number in terms of the indicated date math units
						if (ConvertToDateTimeIfPossible(ref op2))
						{
							TimeSpan gap = (DateTime)op1 - (DateTime)op2;
							result = Convert.ToDecimal(gap.TotalDays);
						}
						else
							result = addUnitsToDate((DateTime)op1, 0 - ConvertToDouble(op2), dateMathUnits);

					}
					else
						result = ConvertToDecimal(op1) - ConvertToDecimal(op2);
					break;
				case '/':
					// Dividing by zero returns an Exception as the value instead of throwing, so
					// it travels up the stack and is thrown at the end.
					if (ConvertToDecimal(op2) == 0)
						result = new Exception("Divide by zero detected while calculating value for " + manifest.DisplayID);
					else
						result = ConvertToDecimal(op1) / ConvertToDecimal(op2);
					break;
				case '*':
					result = ConvertToDecimal(op1) * ConvertToDecimal(op2);
					break;
				// '#' is computed as equality and then negated, so it follows exactly the same
				// date, number and text rules.
				case '#':
				case '=':       // Comparison
					if (ConvertToDateTimeIfPossible(ref op1))
					{
						if (!ConvertToDateTimeIfPossible(ref op2))
							throw new Exception("Can't compare a date to a non-date while calculating value for " + manifest.DisplayID + "; results are undefined");
						result = (DateTime)op1 == (DateTime)op2;
					}
					else if (val1Valid && val2Valid)
						result = ConvertToDecimal(op1) == ConvertToDecimal(op2);
					else
						result = op1.ToString().Equals(op2.ToString(), StringComparison.CurrentCultureIgnoreCase);
					if (op == '#')
						result = !(bool)result;
					break;
				case '>':       // Comparison
					if (ConvertToDateTimeIfPossible(ref op1))
					{
						if (!ConvertToDateTimeIfPossible(ref op2))
							throw new Exception("Can't compare a date to a non-date while calculating value for " + manifest.DisplayID + "; results are undefined");
						result = (DateTime)op1 > (DateTime)op2;
					}
					else
						result = ConvertToDecimal(op1) > ConvertToDecimal(op2);
					break;
				case ']':       // Comparison
					if (ConvertToDateTimeIfPossible(ref op1))
					{
						if (!ConvertToDateTimeIfPossible(ref op2))
							throw new Exception("Can't compare a date to a non-date while calculating value for " + manifest.DisplayID + "; results are undefined");
						result = (DateTime)op1 >= (DateTime)op2;
					}
					else
						result = ConvertToDecimal(op1) >= ConvertToDecimal(op2);
					break;
				case '<':       // Comparison
					if (ConvertToDateTimeIfPossible(ref op1))
					{
						if (!ConvertToDateTimeIfPossible(ref op2))
							throw new Exception("Can't compare a date to a non-date while calculating value for " + manifest.DisplayID + "; results are undefined");
						result = (DateTime)op1 < (DateTime)op2;
					}
					else
						result = ConvertToDecimal(op1) < ConvertToDecimal(op2);
					break;
				case '[':       // Comparison
					if (ConvertToDateTimeIfPossible(ref op1))
					{
						if (!ConvertToDateTimeIfPossible(ref op2))
							throw new Exception("Can't compare a date to a non-date while calculating value for " + manifest.DisplayID + "; results are undefined");
						result = (DateTime)op1 <= (DateTime)op2;
					}
					else
						result = ConvertToDecimal(op1) <= ConvertToDecimal(op2);
					break;
				case '|':
					result = Convert.ToDecimal(ConvertToInt64(op1) | ConvertToInt64(op2));
					break;
				case '^':
					result = Convert.ToDecimal(ConvertToInt64(op1) ^ ConvertToInt64(op2));
					break;
				case '}':
					// '}' and '{' are logical OR and AND; both sides must be boolean-like, or an
					// exception is thrown. '|', '^' and '&' work bitwise on longs.
					if (IsBoolean(op1) && IsBoolean(op2))
						result = (ConvertToBoolean(op1) || ConvertToBoolean(op2));
					else
						throw new Exception("Both values must be convertible to BOOL types when using the || operator for: " + manifest.DisplayID + "; results are undefined");
					break;
				case '&':
					result = Convert.ToDecimal(ConvertToInt64(op1) & ConvertToInt64(op2));
					break;
				case '{':
					if (IsBoolean(op1) && IsBoolean(op2))
						result = (ConvertToBoolean(op1) && ConvertToBoolean(op2));
					else
						throw new Exception("Both values must be convertible to BOOL types when using the && operator for: " + manifest.DisplayID + "; results are undefined");
					break;
			}

			if (loggingHelper != null)
				loggingHelper.WriteToLog(1, () => string.Format("Performed operation: [{0}] {1} [{2}] = {3}", Stringify(op1), toReadableOperator(op), Stringify(op2), Stringify(result)));
			return result;
		}

		private static DateTime addUnitsToDate(DateTime originalDateTime, double units, DateMathUnits dateMathUnits)
		{
			switch (dateMathUnits)
			{
				case DateMathUnits.Years:
					// Years and months accept whole units only; the fraction is truncated, so 1.9
					// months adds one month. Ticks truncate the same way.
					return originalDateTime.AddYears((int)units);
				case DateMathUnits.Months:
					return originalDateTime.AddMonths((int)units);
				default:
				case DateMathUnits.Days:
					return originalDateTime.AddDays(units);
				case DateMathUnits.Hours:
					return originalDateTime.AddHours(units);
				case DateMathUnits.Minutes:
					return originalDateTime.AddMinutes(units);
				case DateMathUnits.Seconds:
					return originalDateTime.AddSeconds(units);
				case DateMathUnits.Milliseconds:
					return originalDateTime.AddMilliseconds(units);
				case DateMathUnits.Ticks:
					return originalDateTime.AddTicks((long)units);
			}
		}

		private static string toReadableOperator(char op)
		{
			switch (op)
			{
				case '}':
					return "||";
				case '{':
					return "&&";
				case '[':
					return "<=";
				case ']':
					return ">=";
				case '#':
					return "<>";
				default:
					return op.ToString();
			}
		}

		/// <summary>
		/// Attempts to convert the passed op to a DateTime object, if possible
		/// </summary>
		/// <param name="op"></param>
		/// <returns></returns>
		internal static bool ConvertToDateTimeIfPossible(ref object op)
		{
			if (op is DateTime)
				return true;

			if (op == null)
				return false;

			if (op is NullableValue)
			{
				NullableValue nullable = op as NullableValue;
				if (nullable.Type == NullableValueType.DateTime)
				{
					// A null date becomes DateTime's default of 1/1/0001 and is still reported as
					// a date, so date comparisons and date math keep date semantics.
					if (nullable.IsNull)
					{
						// When we have a null DateTime, Convert.ToDateTime will
						// return January 1, 1 and this seems to have caused issues
						// with DateTimes that are null.  We set that as the op then
						// return true so that following conversions of the op will
						// properly render the appropriate default of the indicated cast type
						op = new DateTime();
						return true;
					}
					else
						op = nullable.Value;
					return true;
				}

				if (nullable.IsNull)
					return false;

				if (nullable.Type == NullableValueType.String)
					op = nullable.Value.ToString();
			}
			if (op is string)
			{
				string opString = op.ToString();
				if (opString.Length == 0)
					return false;

				DateTime parseResult;
				if (DateTime.TryParse(opString, out parseResult))
				{
					op = parseResult;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Attempts to convert the passed object to a DateTime object, if possible
		/// </summary>
		/// <param name="op"></param>
		/// <returns></returns>
		internal static DateTime ConvertToDateTime(object obj)
		{
			if (ConvertToDateTimeIfPossible(ref obj))
				return (DateTime)obj;
			return new DateTime();
		}

		private static object performFunction(Stack<object> operandStack, INameValueMap nvMap, IFunction function, ISessionDiagnosticsHelper loggingHelper, Dictionary<IFunction, object> functionToValueMap, IObject wvObject, IClass wvClass, ISession session, bool forLiveUpdate, bool throwException = false)
		{
			string parameterStringForLogging = "";

			object result;

			object[] paramsArray = null;
			try
			{
				paramsArray = getParameters(operandStack, function, loggingHelper);

				// If we're logging, convert the parameters to a string to be sent to the appropriate logging object
				if (loggingHelper != null)
				{
					// Paramters string builder for log
					IEnumerable<string> paramList = paramsArray.Select(obj => "[" + Stringify(obj) + "]");
					parameterStringForLogging = string.Format("Parameters ({0}): {1}", paramsArray?.Length, string.Join(", ", paramList));
				}

				result = null;
				if (function.IsDBAggregate)
				{
					//result must be "" here. Eliminates an exception later.
					object aggregateValue;
					if (functionToValueMap == null || !functionToValueMap.TryGetValue(function, out aggregateValue))
						aggregateValue = "";
					result = aggregateValue;
				}
				else
				{
					if (function.IsDBAggregate)
						throw new Exception("Unexpected pre-calculated function encountered: " + function.FunctionName);

					switch (function)
					{
						case ISimpleFunction simple:
							// these functions don't need any information regarding context
							result = simple.Execute(paramsArray);
							break;
						case ISessionFunction sessionFunction:
							result = sessionFunction.Execute(session, paramsArray);
							break;
						case IObjectFunction objFunction:
							result = objFunction.Execute(session, wvObject, forLiveUpdate, paramsArray);
							break;
						case IObjectAndClassFunction objAndClassFunction:
							result = objAndClassFunction.Execute(session, wvObject, wvClass, paramsArray);
							break;
						default:
							if (loggingHelper != null)
								loggingHelper.WriteToAll(1, "Unknown Function encountered in WorkView Transient Field specification: " + function.FunctionName);
							// An unknown function type yields 0 and returns early, skipping the
							// result log.
							return 0;
					}
				}

				if (loggingHelper != null)
					loggingHelper.WriteToLog(1, () => "Performed function: " + function.FunctionName + " (" + parameterStringForLogging + "), Result = [" + Stringify(result) + "], Type=" + GetTypeName(result));

				return result;
			}
			catch (ParameterException paramEx)
			{
				// The exception captured from the parameters is returned as the value
				// of the function (or rethrown when requested) instead of the wrapper.
				if (throwException)
					throw paramEx.CapturedException;
				return paramEx.CapturedException;
			}
			catch (Exception ex)
			{
				if (throwException)
					throw ex;

				return ex;
			}

		}

		internal static long CountWorkDays(string workdayMap)
		{
			long count = 0;

			// a day is recognized when it is marked 'Y' or '1'
			foreach (char c in workdayMap)
				if (c == 'Y' || c == '1')
					count++;
			return count;
		}

		internal static bool IsWorkday(DateTime date, string workdayMap, List<DateTime> holidays)
		{
			// workdayMap is indexed by DayOfWeek, so index 0 is Sunday and the map needs at least
			// seven characters.
			char cDay = workdayMap[(int)date.DayOfWeek];
			if (cDay == 'Y' || cDay == '1')
			{
				// Holidays are matched by calendar date alone, so the time of day is ignored.
				foreach (DateTime holiday in holidays)
					if (holiday.Day == date.Day && holiday.Month == date.Month && holiday.Year == date.Year)
						return false;
			}
			else
				return false;

			return true;
		}

		internal static bool CompareValues(object val1, string op, object val2)
		{
			wvOperator otOp = Meldanix.Common.Core.WorkView.WorkViewUtilities.StringOperatorToWvOperator(op);
			AttributeType eTypeToCompare = DetermineBestDataTypeForCompare(val1, val2);
			if (val1 == null)
				val1 = WorkViewUtility.GetDefaultValueForDataType(eTypeToCompare, false);

			// can throw
			return WorkViewUtility.CompareValues(eTypeToCompare, val1, val2.ToString(), otOp);
		}

		internal static AttributeType DetermineBestDataTypeForCompare(object val1, object val2)
		{
			if (val1 is decimal || val2 is decimal)
				return AttributeType.Decimal;

			if (val1 is long || val2 is long)
				return AttributeType.LargeInt;

			if (val1 is DateTime || val2 is DateTime)
				return AttributeType.DateTime;

			if (val1 is bool || val2 is bool)
				return AttributeType.Boolean;

			return AttributeType.Char;
		}


		internal static bool ObjectToBoolean(object source)
		{
			if (source == null)
				return false;

			bool test = false;
			if (bool.TryParse(source.ToString(), out test))
				return test;
			else if (source is long)
			{
				if (((long)source == 0))
					return false;
				else
					return true;
			}
			else if (source is decimal)
			{
				if (((decimal)source != 0.0m))
					return true;
				else
					return false;
			}
			else
				throw new Exception("Unimplemented test value: " + source.ToString() + " (" + source.GetType().ToString() + ")");
		}

		internal static string ConvertToString(object obj, string defaultValue = "")
		{
			if (obj is NullableValue)
			{
				NullableValue nullableValue = obj as NullableValue;
				if (nullableValue.IsNull)
					return defaultValue;
				return nullableValue.Value.ToString();
			}
			if (obj == null)
				return defaultValue;
			return obj.ToString();
		}
		internal static long ConvertToInt64(object obj, long defaultValue = 0)
		{
			if (obj is NullableValue)
			{
				NullableValue nullableValue = obj as NullableValue;
				if (nullableValue.IsNull)
					return defaultValue;
				return Convert.ToInt64(nullableValue.Value);
			}
			if (obj == null)
				return defaultValue;
			if (obj is string && (obj as string).Length == 0)
				return defaultValue;
			return Convert.ToInt64(obj);
		}

		internal static int ConvertToInt32(object obj, int defaultValue = 0)
		{
			if (obj is NullableValue)
			{
				NullableValue nullableValue = obj as NullableValue;
				if (nullableValue.IsNull)
					return defaultValue;
				return Convert.ToInt32(nullableValue.Value);
			}
			if (obj == null)
				return defaultValue;
			if (obj is string && (obj as string).Length == 0)
				return defaultValue;
			return Convert.ToInt32(obj);
		}

		internal static double ConvertToDouble(object obj, double defaultValue = 0)
		{
			if (obj is NullableValue)
			{
				NullableValue nullableValue = obj as NullableValue;
				if (nullableValue.IsNull)
					return defaultValue;
				return Convert.ToDouble(nullableValue.Value);
			}
			if (obj == null)
				return defaultValue;
			if (obj is string && (obj as string).Length == 0)
				return defaultValue;
			return Convert.ToDouble(obj);
		}


		internal static bool ConvertToBoolean(object obj, bool defaultValue = false)
		{
			string opString;
			if (obj is NullableValue)
			{
				NullableValue nullableValue = obj as NullableValue;
				if (nullableValue.IsNull)
					return defaultValue;
				return Convert.ToBoolean(nullableValue.Value);
			}
			if (obj is bool)
				return Convert.ToBoolean(obj);
			if (obj == null)
				return defaultValue;
			if (obj is string && (obj as string).Length == 0)
				return defaultValue;
			// Text that does not start with a digit counts only as "true" or "false", ignoring
			// case; any other text returns the default.
			if (obj is string && char.IsDigit(obj as string, 0) == false)
			{
				opString = (obj as string).ToLower();
				if (opString == "true")
					return true;
				else if (opString == "false")
					return false;

				return defaultValue;
			}

			// -9999 is a sentinel for "not convertible"; a value that really is -9999 falls
			// through to Convert.ToBoolean.
			long converted = ConvertToInt32(obj, -9999);
			if (converted == -9999)
				return Convert.ToBoolean(obj);
			if (converted != 0)
				return true;
			return false;
		}


		internal static decimal ConvertToDecimal(object obj, decimal defaultValue = 0.0m)
		{
			if (obj is NullableValue)
			{
				NullableValue nullableValue = obj as NullableValue;
				if (nullableValue.IsNull)
					return defaultValue;
				return Convert.ToDecimal(nullableValue.Value);
			}
			if (obj == null)
				return defaultValue;
			if (obj is string && (obj as string).Length == 0)
				return defaultValue;
			return Convert.ToDecimal(obj);
		}

		internal static bool TryConvertToDecimal(object obj, AttributeType targetType, out decimal val, decimal defaultValue = 0.0m)
		{
			if (obj is NullableValue)
			{
				NullableValue nullableValue = obj as NullableValue;
				if (nullableValue.IsNull)
				{
					val = defaultValue;

					// A null numeric value counts as the default (0) and is a valid number; a null
					// of any other type is invalid.
					return nullableValue.IsNumericType ? TryConvertToDecimal(defaultValue, targetType, out val, defaultValue) : false;
				}
				return decimal.TryParse(nullableValue.Value.ToString(), out val);
			}
			if (obj == null)
			{
				val = defaultValue;
				return false;
			}
			// if attribute is identified as numeric type of some size then we want to get out here.
			if (targetType.IsNumericType())
				return decimal.TryParse(obj.ToString(), out val);

			// if oject is a string then we can't do the decimal conversions required to make the calc work.
			if (obj is string || obj is bool)
			{
				val = defaultValue;
				return false;
			}

			return decimal.TryParse(obj.ToString(), out val);
		}

		// Support function to produce strings for logging
		internal static string Stringify(object source)
		{

			// if NVText then get the underlying value
			if (source is NullableValue)
				source = (source as NullableValue).Value;
			else if (source is Exception)
			{
				Exception exc = source as Exception;
				return string.Format("{0}: {1}", exc.GetType().Name, exc.ToString());
			}

			return source?.ToString() ?? "";
		}

		internal static string GetTypeName(object source)
		{

			// if NVText then get the underlying value
			if (source is NullableValue)
				source = (source as NullableValue).Type.ToString() + "?";
			return source?.GetType().Name ?? "";
		}

		internal static bool IsBoolean(object op)
		{
			if (op == null)
				return false;
			if (op is bool)
				return true;
			if (op is NullableValue)
				return (((op as NullableValue).Type == NullableValueType.Boolean));
			// Any integer-convertible value is treated as boolean. The sentinel -9999 sends values
			// that cannot convert to a boolean text parse, but Convert.ToInt64 may throw first on
			// text such as "true".
			if (ConvertToInt64(op, -9999) == -9999)
			{
				bool test = false;
				return bool.TryParse(op.ToString(), out test);
			}
			return true;
		}


		internal static string ConvertToRegEx(string testValue)
		{
			StringBuilder sb = new StringBuilder(testValue.Length);
			string pattern = "(\\.|\\$|\\^|\\{|\\[|\\(|\\||\\)|\\*|\\+|\\?|\\\\)";
			System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.Singleline);
			string[] parts = rx.Split(testValue);
			foreach (string part in parts)
			{
				// Wildcards map to regex: '?' matches one character and '*' any run; other
				// metacharacters are escaped. The trailing '$' anchors the end only.
				if (part.CompareTo("?") == 0)
					sb.Append("(.)");
				else if (part.CompareTo("*") == 0)
					sb.Append("(.)*");
				else if (part.CompareTo(".") == 0 || part.CompareTo("$") == 0 || part.CompareTo("^") == 0 || part.CompareTo("{") == 0 || part.CompareTo("[") == 0 || part.CompareTo("(") == 0 || part.CompareTo("|") == 0 || part.CompareTo(")") == 0 || part.CompareTo("+") == 0 || part.CompareTo("\\") == 0)
					sb.AppendFormat("\\{0}", part);
				else
					sb.Append(part);
			}
			sb.Append("$");

			return sb.ToString();
		}

		private static void checkFunctionForParameterCount(long parametersProvidedForFunction, IFunction function)
		{
			// if the function in question has optional parameters, we can accept an indefinite number up to some max.
			// if it does not, we expect the exact amount.
			if (function.HasOptionalParameters)
			{
				// check min
				if (parametersProvidedForFunction < function.RequiredParameterCount)
				{
					throw new Exception(string.Format(
						"Function {0}() requires at least {1} parameters while only {2} were provided - syntax error.",
						function.FunctionName,
						function.RequiredParameterCount,
						parametersProvidedForFunction));
				}

				// check max parameters
				if (parametersProvidedForFunction > function.MaxParameterCount)
				{
					throw new Exception(string.Format(
						"Function {0}() requires no more than {1} parameters while {2} were provided - syntax error.",
						function.FunctionName,
						function.MaxParameterCount,
						parametersProvidedForFunction));
				}
			}
			else if (parametersProvidedForFunction != function.RequiredParameterCount)
			{
				throw new Exception(string.Format(
						"Function {0}() requires exactly {1} parameters while {2} were provided - syntax error.",
						function.FunctionName,
						function.RequiredParameterCount,
						parametersProvidedForFunction));
			}
		}

		private static object[] getParameters(Stack<object> operandStack, IFunction function, ISessionDiagnosticsHelper loggingHelper = null)
		{
			Exception captureException = null;

			long realParamCount = getParameterCount(operandStack);

			try
			{
				checkFunctionForParameterCount(realParamCount, function);
			}
			catch (Exception exc)
			{
				// We can get here because the user provided an invalid number of paramters to the function
				// The contents need to be popped off the operand stack prior to exiting.
				for (int i = 0; i < realParamCount; i++)
					operandStack.Pop();

				throw exc;
			}

			object[] parameters = new object[realParamCount];

			while (realParamCount > 0)
			{
				// pop off the actual value
				object val = operandStack.Pop();
				// if NVText then get the underlying value
				if (val is NullableValue)
					val = (val as NullableValue).GetValueOrDefault();
				else
				{
					// We capture only the first thrown exception.
					if (val is Exception && captureException == null)
						captureException = val as Exception;
				}
				// Filled from the end because the last parameter is on top of the stack, so the
				// array comes out in source order.
				parameters[realParamCount - 1] = val;
				realParamCount--;
			}

			// Parameters string builder for log
			if (loggingHelper != null && loggingHelper.LoggingLevel >= 1)
			{
				IEnumerable<string> paramList = parameters?.Select(obj => "[" + Stringify(obj) + "]");
				string paramString = string.Format("{0} - Parameters ({1}): {2}", function?.FunctionName, parameters?.Length, string.Join(", ", paramList));
				loggingHelper.WriteToLog(paramString);
			}

			// Only functions that ask for it fail on an exception among their parameters; others
			// receive the exception as an ordinary argument.
			if (function.ShouldThrowContainedException)
			{
				if (captureException != null)
					// Capture the failing exception to be surfaced by performFunctions
					throw new ParameterException(captureException);
			}

			return parameters;
		}

		internal static object GetValueFromMap(INameValueMap nvMap, string columnName, Meldanix.ISession session, IProviderAccess providerAccess, IWorkViewUtility workViewUtility,
			IObject wvObject = null, IClass wvClass = null, bool convertNulls = true)
		{
			if (wvObject != null)
			{
				IAttributeValue attrVal = wvObject.GetAttributeValue(columnName);
				if (attrVal == null || attrVal.DBValue == null)
				{
					if (convertNulls)
					{
						//If convertNulls flag is true, get the Default Value for the wvObject. Sometime convertNulls is passed as false when 
						//populating MapSource based on Class.
						AttributeType atType = workViewUtility.GetLastAttributeTypeForDottedAddress(session.DataSourceName, wvObject.Class, columnName);
						return workViewUtility.GetDefaultValueForDataType(atType, true);
					}
					else
						return null;
				}
				AttributeType eType = attrVal.Attribute.Type;
				// Booleans come back as 1 or 0 so they behave as numbers in the equation.
				if (eType == AttributeType.Boolean)
				{
					// we return a 1 so that MakeAlias doesn't append an alias to it.
					if (attrVal.Value == "True")
						return 1;
					else if (attrVal.Value == "False")
						return 0;
				}
				else if (eType == AttributeType.Currency || eType == AttributeType.Decimal)
				{
					string sVal = attrVal.Value;
					if (StringUtils.IsNullOrEmpty(sVal))
						return null;
					return sVal;
				}
				return attrVal.RawValue;
			}

			// if someone passed in a dotted address, then we convert it here to a numeric address.  Notice
			// that this will only work if the wvClass object was passed in - otherwise only the first letter of the
			// dotted address is replaced by the corresponding attribute in the passed class.  This allows for developers
			// to use the ".Project" shortcut for an attribute that was set to "Parent Project"
			if (Char.IsLetter(columnName[0]))
				columnName = providerAccess.DottedAddressProvider.CreateDottedAddress(session, wvClass, columnName).NumericDottedAddress;

			// first look for the alias-ed column name in the name/value pair collection
			string aliasColumn = WorkViewUtility.MakeAliasColumnName(columnName);
			INullableValue result = null;
			nvMap.TryGetValue(aliasColumn, out result);

			if (convertNulls)
			{
				// A missing or blank string value gets the default of the attribute's type, but
				// only when a class is known; without one, null or the blank string falls through.
				if (result == null || ((result.Type == NullableValueType.String) && (result.IsNull || (result.Value as string).Length == 0)))
				{
					// if we didn't find the value or if it was set to a valid null or 
					// a blank string, try to identify a valid attribute type and initialize the 
					// value to the data type according to the mapped attributes type

					// if we have a class, then convert the column name to a dotted address
					// which will make it easier to identify what if any an attribute this column
					// name represents and what its data type is.
					if (wvClass != null)
					{
						string dottedName = WorkViewUtility.ConvertToNamedDottedAddress(providerAccess, session.DataSourceName, columnName);
						return WorkViewUtility.GetDefaultValueForDataType(
							WorkViewUtility.GetAttributeTypeForDottedAddress(providerAccess, session.DataSourceName, wvClass, dottedName), true);
					}
				}
				else if (result.IsNull)
					return NullableValue.GetDefaultForType(result.Type);
			}
			else
			{
				if (result != null && result.Type == NullableValueType.DateTime)
				{
					// We return null for empty and invalid date values when convertNulls is false
					var valueString = result.Value?.ToString() ?? "";

					// The NullableValueType will be DateTime when attribute time is CONTROLTYPE_DATE, even if it is empty
					if (string.IsNullOrEmpty(valueString) || valueString == "1/1/1" || valueString == "1/1/0001")
						return null;
				}
			}

			if (result != null)
			{
				// for currency and decimal values, convert the value through the attribute
				// that the column name refers to
				NullableValueType type = result.Type;
				if (type == NullableValueType.Decimal)
				{
					long attributeValue;
					if (WorkViewUtility.TryGetLastAttributeIDFromColumnName(columnName, out attributeValue))
					{
						IAttribute attr = providerAccess.AttributeProvider.FromID(session.DataSourceName, attributeValue);
						if (attr != null && attr.Type != AttributeType.Text)
							return AttributeValue.CreateAttributeValue(session, attr, result.Value == null ? "" : result.Value.ToString()).Value;
					}
				}
			}


			// return the value. Note that result can be null for a number of reasons
			// such as the dotted address approach failing or the attribute type being
			// string and the value being unavailable from the provider.
			if (result == null)
				return null;
			else
				return result.Value;
		}

		public Dictionary<long, Dictionary<IFunction, object>> BuildDBAggregateDataMap(INameValueMap nvMap, object sourceContext, IEquationManifest manifestOverride = null)
		{
			_functionToValueMap = null;
			// check the map for the objectID
			long key = ObjectIDFromMap(nvMap);

			// Ensures an entry for the current object exists in the old map before the whole map
			// is replaced on line 1219.
			if (!MapObjectIDToFunctionValues.TryGetValue(key, out this._functionToValueMap))
			{
				// create an entry for this object so that we store it
				this._functionToValueMap = new Dictionary<IFunction, object>();
				MapObjectIDToFunctionValues.Add(key, this._functionToValueMap);
			}
			Dictionary<IFunction, KeyValuePair<string, string>> mapFunctionToFunctionEntry = new Dictionary<IFunction, KeyValuePair<string, string>>();

			// The map is rebuilt from query results, so entries for objects that are not returned
			// by these queries are dropped.
			_mapObjectIDToFunctionValues = new Dictionary<long, Dictionary<IFunction, object>>();

			// collect the aggregate functions before building the queries
			if (manifestOverride == null)
			{
				foreach (string columnName in nvMap.Keys)
				{
					string aliasName = WorkViewUtility.AliasColumnNameToColumnName(columnName);
					ITransientInfo info = _helperObjectFactory.GetTransientInfo(this.Session, this.Class, aliasName);
					if (info != null)
					{
						IEquationManifest manifest = info.Manifest;
						if (manifest != null)
						{
							Dictionary<IFunction, KeyValuePair<string, string>> functionEntries = manifest.DBAggregateManifest;
							if (functionEntries.Count > 0)
								mapFunctionToFunctionEntry.AddRange(functionEntries);
						}
					}
				}
			}
			else
			{
				// in this case, the caller has decided to use a prebuilt manifest, typically build in the 
				// FilterQuery object to which the calc values are going to be projected
				Dictionary<IFunction, KeyValuePair<string, string>> functionEntries = manifestOverride.DBAggregateManifest;
				if (functionEntries.Count != 0)
				{
					mapFunctionToFunctionEntry.AddRange(functionEntries);
				}
			}

			// Loop on the function map by sets of like functions.
			// We'll need to know the first function in the map
			IFunction firstFunction = null;
			// Functions sharing the same class/relationship key are batched into one query; those
			// keys are removed after each pass until the map is empty.
			while (mapFunctionToFunctionEntry.Count > 0)
			{
				if (!mapFunctionToFunctionEntry.Keys.TryGetFirstItem(out firstFunction))
					throw new Exception("Failed to get first function key from aggregate map");

				// We need the like key from the first function in the map to find the other like keys.
				List<IFunction> likeKeys = new List<IFunction>();
				// The Key of the entry (the class/relationship string) decides which functions
				// count as alike.
				string firstFunctionKey = mapFunctionToFunctionEntry[firstFunction].Key.ToString();
				foreach (IFunction key1 in mapFunctionToFunctionEntry.Keys)
				{
					if (mapFunctionToFunctionEntry[key1].Key.ToString() == firstFunctionKey)
					{
						likeKeys.Add(key1);
					}
				}

				// buildAggregateQueryFromLikeFunctions is a private method in this file.
				string sql = buildAggregateQueryFromLikeFunctions(mapFunctionToFunctionEntry, likeKeys, sourceContext);

				using (IDataReader dr = DatabaseProfileHelper.ExecuteReader(this.Session.DataSourceName, sql))
				{
					while (dr.Read())
					{
						object objVal = dr.GetValue(0);
						// A null parent ID from the database is stored under object ID 0.
						long objid = (objVal == null || objVal == DBNull.Value) ? 0 : Convert.ToInt64(objVal);

						Dictionary<IFunction, object> functionToObjectValueMap = null;
						if (!_mapObjectIDToFunctionValues.TryGetValue(objid, out functionToObjectValueMap))
						{
							functionToObjectValueMap = new Dictionary<IFunction, object>();
							_mapObjectIDToFunctionValues.Add(objid, functionToObjectValueMap);
						}

						// null values from the database are skipped
						for (int i = 1; i < dr.FieldCount; i++)
						{
							IFunction function = likeKeys[i - 1];

							objVal = dr.GetValue(i);
							if (objVal == null || objVal == DBNull.Value)
								continue;
							if (objVal is DateTime)
								functionToObjectValueMap.Add(function, Convert.ToDateTime(objVal));
							else
							{
								decimal decimalVal = decimal.MinValue;
								decimalVal = Convert.ToDecimal(objVal);
								// Dictionary.Add throws if the same object ID appears in two rows
								// of one query for the same function.
								functionToObjectValueMap.Add(function, decimalVal);
							}
						}
					}
				}

				// The loop variable is typed as Function, so every like key must be of that
				// concrete type or the cast fails at run time.
				foreach (Function eachLikeKey in likeKeys)
				{
					//Remove each function key used in the query from the map.
					mapFunctionToFunctionEntry.Remove(eachLikeKey);
				}
			}

			return this._mapObjectIDToFunctionValues;
		}

		/// <summary>
		/// Builds a query for aggregation calculations using functions that are agggregate-able.  The query will
		/// return all the objects that met the query criteria and populate the functionToValueMap to be used when
		/// doing calculations.
		/// </summary>
		/// <param name="mapAggregateFunctionsToFunctionEntry">A Dictionary of IFunction to KeyValuePairs&lt;TaskStateString, AttributeName&gt;
		/// This is typically passed as dbAggregateFunctionMap.</param>
		/// <param name="listOfLikeKeys">A List of IFuncions.  This is typically a result of dbAggregateKeyMap lookups.</param>
		/// <param name="sourceContext">The context for the generated query.  Can be a single object or can be a filter query.
		/// If it is a filterQuery, the filterQuery is used to generate the final query.  If it is a GDO or Object, the query
		/// is generated from that.</param>
		/// <returns>A String that contains the query for the passed functions.</returns>
		private string buildAggregateQueryFromLikeFunctions(Dictionary<IFunction, KeyValuePair<string, string>> mapAggregateFunctionsToFunctionEntry, List<IFunction> listOfLikeKeys, object sourceContext)
		{
			// Sets the processor-wide SourceContext as a side effect; later calculations on this
			// instance see this context as well.
			SourceContext = sourceContext;

			StringBuilder sb = new StringBuilder();

			// All the functions in the listOfLikeKeys list will have the same id
			// so using like work we just need to process the front item of the list
			// to get the ID associated with the key/function
			IFunction firstFunction = listOfLikeKeys[0];
			KeyValuePair<string, string> keyValuePair = mapAggregateFunctionsToFunctionEntry[firstFunction];

			string tskStateStr = keyValuePair.Key;
			// A quoted key such as "\"Task:Ownee\"" has its surrounding quotes removed before the
			// class and relationship are split out.
			if (tskStateStr[0] == '"')
				tskStateStr = tskStateStr.Substring(1, tskStateStr.Length - 2);
			bool objectJoinRequired = false;
			// we support three ways of specifying; one of them has the sub relationship too
			// e.g. "Ownee:Project", "Task:Ownee", "Ownee.Project", "Task.Ownee"
			string subRelationship = null;
			// A ':' separator takes precedence over '.'; only the first separator found splits the
			// class name from the relationship name.
			int subIndex = tskStateStr.IndexOf(':');
			if (subIndex == -1)
				subIndex = tskStateStr.IndexOf('.');
			if (subIndex != -1)
			{
				// e.g. tasks whose project is..  (original C++ Task:Project)
				subRelationship = tskStateStr.Substring(subIndex + 1);
				tskStateStr = tskStateStr.Substring(0, subIndex);
			}
			IClass subClass = null;

			foreach (IApplication application in this.Class.Applications)
			{
				subClass = application.Classes.Find(tskStateStr);
				if (subClass != null)
					break;
			}

			if (subClass == null)
				throw new Exception("Unable to find class for transient resolution: " + tskStateStr);

			// With no explicit relationship, the first attribute of the sub class that points at
			// this class, or at a class this class can extend, is used.
			if (!StringUtils.IsNotNullOrEmpty(subRelationship))
			{
				IAttribute attrRelationshipToChildClass = null;
				foreach (IAttribute attribute in subClass.Attributes)
				{
					if (attribute.RelatedClassID == this.Class.ID || this.Class.CanExtend(attribute.RelatedClassID))
					{
						attrRelationshipToChildClass = attribute;
						break;
					}
				}
				if (attrRelationshipToChildClass == null)
					throw new Exception("Transient failed: default parent relationship not found for " + subClass.Name + " in " + this.Class.Name);
				subRelationship = attrRelationshipToChildClass.ColumnName;
			}
			else
			{
				// OK - legacy code specified the attribute Name when in fact it's supposed to be
				// the column name.  Previous to the redesign, the legacy relationship was maintained
				// by having all legacy transients/calculations provide the passed name as the column
				// name.  Now, we look for an attribute with that name in the passed class to see if 
				// that is what the user intended.
				IAttribute attrRelationshipToChildClass = subClass.Attributes.Find(subRelationship);
				if (attrRelationshipToChildClass == null)
					throw new Exception("Transient failed: attributed named as parent relationship (" + subRelationship + ") not found in class " + subClass.Name + " (needed line to " + this.Class.Name + ")");
				subRelationship = attrRelationshipToChildClass.ColumnName;
			}

			sb.AppendFormat("SELECT ");
			// If we are dealing with a filter query - append the column
			// name for the relationship.
			// If we're dealing with an object - append the object's ID.
			// Otherwise append the ID in the '_1' element of the GDO.
			if (this.SourceContext is IFilterQuery)
				sb.AppendFormat("inst.{0},", subRelationship);
			else if (this.SourceContext is Object)
				sb.AppendFormat("'{0}',", (this.SourceContext as IObject).ID);
			else
			{
				// this should be a GDO
				GenericDataObject gdo = this.SourceContext as GenericDataObject;
				// get the first ID for the '_1' element.
				sb.AppendFormat("'{0}',", gdo["_1"].ToString());
			}
			foreach (IFunction function in listOfLikeKeys)
			{
				keyValuePair = mapAggregateFunctionsToFunctionEntry[function];

				//Now we need to add the function's attribute to the query that we're building.
				string getAttributeName = keyValuePair.Value;
				IAttribute attr = subClass.Attributes.Find(getAttributeName);
				if (attr == null)
				{
					attr = _providerAccess.AttributeProvider.FromName(this.Session.DataSourceName, getAttributeName);
					if (attr == null)
						throw new Exception("Attribute in transient expression not found: " + getAttributeName);
				}
				// Any function that uses the object table makes the where-clause
				// builders add the object-table join.
				bool usesObjectTable = false;
				IStockAttribute stockAttribute = attr as IStockAttribute;
				if (stockAttribute != null)
				{
					// stock attributes stored in the object table need a join to it
					usesObjectTable = stockAttribute.GetFlag(StockAttributeFlags.UsesObjectTable);
				}
				objectJoinRequired |= usesObjectTable;

				getAttributeName = attr.ColumnName;

				string field = (usesObjectTable) ? "obj" : "inst"; ;
				switch (function.FunctionName.ToLower())
				{
					case "avg":
						string conv = "";
						// be sure that the numerator is always decimal so that division works
						// without truncation.
						if (attr.Type == AttributeType.LargeInt)
							conv = "1.0*";
						sb.Append("" + function.FunctionName + "(" + conv + field + "." + getAttributeName + "),");
						break;
					case "product":
						DatabaseProperties databaseProperties = OnBaseDatabase.GetOnBaseDatabaseProperties(Session.DataSourceName);
						string stemB = _dataObjectHelper.WorkViewUtility.CreateDBAggregateProductString(field + "." + getAttributeName, databaseProperties.DatabaseProvider);
						// The provider-specific product string is appended as is, so it has to
						// include its own trailing comma for the "--sb.Length" below to remove the
						// right character.
						sb.AppendFormat(stemB);
						break;
					default:
						sb.Append("" + function.FunctionName + "(" + field + "." + getAttributeName + "),");
						break;
				}
			}


			// remove extraneous "," at the end
			--sb.Length;

			if (this.SourceContext is IFilterQuery)
			{
				// In this case, the original object on which to base the calculation was supplied
				// as a query. We created custom outer where clause logic that uses the query
				// passed (which could change across DBs if the provider understood how to override
				// the query) to populate the subselect in the outer select.
				appendDBAggregateWhereClauseForFilterQuery(sb, subClass, subRelationship, this.SourceContext as IFilterQuery, objectJoinRequired);
			}
			else
			{
				// In this case, the SourceContext was either a legacy GDO or an Object and we 
				// use this to build a where clause based on the value(s) contained
				appendDBAggregateWhereClauseForSingleObject(sb, subClass, subRelationship, this.SourceContext, objectJoinRequired);
			}

			return sb.ToString();
		}

		private void appendDBAggregateWhereClauseForFilterQuery(StringBuilder sb, IClass wvClass, string relAttr, IFilterQuery query, bool objectJoinRequired = false)
		{
			// Without fixed constraints no extra condition is added, so the aggregate covers every
			// active instance grouped by the relationship column.
			bool fixedConstraints = query.Filter.FixedConstraints.Count > 0;
			string whereClause = "";
			if (fixedConstraints)
			{
				// If the sub-select returns too many values, in Oracle, we'll get an
				// exception - ORA-01795: maximum number of expressions in a list is 1000.
				// So an explicit ID list is only used for small lists; otherwise
				// we build the subselect using the original query.
				if (GDOList != null && this.GDOList.Count < 128)
				{
					// This code path is taken if we get a GDOList of currently filtered objects (e.g. the currently
					// active filter/group of objects).
					if (GDOList.Count == 1)
						whereClause = " AND inst." + relAttr + " = " + this.GDOList[0]["_1"].ToString();
					else
						whereClause = " AND inst." + relAttr + " in (" + GDOList.ToIDListString(',') + ")";
				}
				else
				{
					string sql = query.GenerateSQL(-1, false);
					// here we use the relationship attribute and
					// create a subselect based upon the query that originated all of this.
					whereClause = tweakSQLForSubSelect(sql, relAttr);
				}
			}

			sb.AppendFormat(" FROM dranerel.rmobjectinstance{0} inst", wvClass.ID);
			if (objectJoinRequired == true)
				sb.Append(" LEFT OUTER JOIN dranerel.rmobject obj on obj.objectid = inst.objectid");
			sb.Append(" WHERE inst.activestatus = 0");
			if (StringUtils.IsNotNullOrEmpty(whereClause))
				sb.AppendFormat(whereClause);
			// Grouping by the relationship column gives one row per parent; that column is also
			// the first selected value, which BuildDBAggregateDataMap reads as the object ID.
			sb.AppendFormat(" GROUP BY inst.{0}", relAttr);
		}

		private void appendDBAggregateWhereClauseForSingleObject(StringBuilder sb, IClass wvClass, string relAttr, object sourceContext, bool objectJoinRequired = false)
		{
			sb.AppendFormat(" FROM dranerel.rmobjectinstance{0} inst", wvClass.ID);
			if (objectJoinRequired == true)
				sb.Append(" LEFT OUTER JOIN dranerel.rmObject obj on obj.objectid = inst.objectid");
			sb.Append(" WHERE inst.activestatus = 0");

			string parent = string.Empty;
			if (sourceContext is GenericDataObject)
				parent = (sourceContext as GenericDataObject)["_1"].ToString();
			else if (sourceContext is Object)
				parent = (sourceContext as IObject).ID.ToString();
			else
				throw new Exception("Source context is of an unexpected type: " + (sourceContext == null ? "(null)" : sourceContext.GetType().Name));

			// Restricts the aggregate to children whose relationship column equals the single
			// parent ID; no GROUP BY is needed because only one parent is involved.
			sb.AppendFormat(" AND inst." + relAttr + " = " + parent);
		}

		internal static long ObjectIDFromMap(INameValueMap nvMap)
		{
			INullableValue objectIDActual = null;
			if (nvMap != null && nvMap.TryGetValue("_1", out objectIDActual))
				return Convert.ToInt64(objectIDActual.Value);
			return 0;
		}

		// This support function only works if the aggregate function is being passed a like query as the second parameter
		// and reports are based on filter queries (filter on filter).
		// It takes the select statement out of the query being passed and replaces the selected columns
		// with the proper object/reln column name.
		private string tweakSQLForSubSelect(string sql, string relAttr)
		{
			// The ORDER BY is cut off before the SQL is embedded as a sub-select inside an IN
			// (...) list.
			int pos = sql.IndexOf(" ORDER BY", StringComparison.InvariantCultureIgnoreCase);
			if (pos != -1)
				sql = sql.Substring(0, pos); //remove 'order by' clause from sql
			pos = sql.IndexOf("objectid \"_1\"", StringComparison.InvariantCultureIgnoreCase);
			int adjust = "objectid \"_1\"".Length;
			// Walks back from the "objectid "_1"" match to the preceding space or comma so the
			// whole column expression (including any table prefix) is kept; adjust grows by one
			// per step so the substring still ends at the alias. This assumes the marker is
			// present in the generated SQL.
			while (sql[pos] != ' ' && sql[pos] != ',')
			{
				--pos;
				++adjust;
			}
			int fromPos = sql.IndexOf(" FROM", StringComparison.InvariantCultureIgnoreCase);
			// we look for the _1 column and swap it with the relationship attr to produce the sub-select.
			sql = "SELECT " + sql.Substring(pos + 1, adjust - 1) + sql.Substring(fromPos);

			return " AND " + relAttr + " in (" + sql + ")";
		}

		/// <summary>
		/// Resolves an equation from WorkView.
		/// </summary>
		/// <param name="equation">The equation to resolve</param>
		/// <returns>The resolved data.</returns>
		public object ResolveEquation(IObject wvObject, string equation, IEquationManifest manifest = null)
		{
			if (manifest == null)
				manifest = EquationManifest.ToPostfix(equation, false);

			INameValueMap nvMap = _helperObjectFactory.CreateNameValueMap(wvObject, false);

			// Aggregates are computed before the calculation, since performFunction only reads
			// precomputed aggregate values.
			this.BuildDBAggregateDataMap(nvMap, wvObject, manifest);

			manifest.DisplayID = "Report calculation: " + equation;
			bool resolved = false;
			return PerformCalculation(nvMap, manifest, ref resolved);
		}

		private static UnresolvedValue _unresolvedValue = new UnresolvedValue();

		// Holds the exception found among a function's parameters so that
		// performFunction can catch it and extract the captured exception.
		private class ParameterException : Exception
		{
			internal ParameterException(Exception ex)
			{
				CapturedException = ex;
			}

			internal Exception CapturedException { get; set; }

		}
	}
}
