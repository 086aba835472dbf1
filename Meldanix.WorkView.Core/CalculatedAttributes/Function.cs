/*
 * Defines the shared base for named calculated-attribute functions and a factory that turns a
 * function name into a configured instance. GetFunction parses the name against FunctionType and
 * builds the matching subclass, passing on the forValidation flag. The subclasses shown override
 * the parameter counts and DefaultValue. When ForValidation is set, their Execute returns
 * DefaultValue instead of computing a result. RequiredParameterCount, MaxParameterCount and
 * HasOptionalParameters together describe how many arguments a function accepts.
 */
using System;
using Meldanix.WorkView.Core.CalculatedAttributes.Functions;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes
{
	public abstract class Function : IFunction
	{
		public Function(FunctionType functionType, bool forValidation = false)
		{
			FunctionType = functionType;
			// Stored for subclasses to read. In the shown ones, a true value makes Execute return
			// DefaultValue without touching its parameters.
			this.ForValidation = forValidation;
		}

		public FunctionType FunctionType { get; }
		public bool ForValidation { get; }
		public string FunctionName
		{
			get
			{
				// Derived from the enum member, so FunctionType.AddDays yields "adddays". The
				// mixed case of the enum name is not kept.
				return FunctionType.ToString().ToLowerInvariant();
			}

		}

		/// <summary>
		/// Defaults to zero, and subclasses override it. AbsFunction requires 1 and the AddX
		/// functions require 2.
		/// </summary>
		public virtual long RequiredParameterCount
		{
			get
			{
				return 0;
			}

		}
		public virtual long MaxParameterCount
		{
			get
			{
				// Defaults to the required count, so a function accepts exactly
				// RequiredParameterCount arguments unless a subclass raises this value.
				return this.RequiredParameterCount;
			}

		}
		public virtual bool IsDBAggregate
		{
			get
			{
				return false;
			}

		}
		public virtual bool HasOptionalParameters
		{
			get
			{
				// True only when a subclass makes the maximum differ from the required count.
				// Required 2 and maximum 3 gives true, while the base defaults of 0 and 0 give
				// false.
				return this.MaxParameterCount != this.RequiredParameterCount;
			}

		}
		public virtual bool ShouldThrowContainedException
		{
			get
			{
				return true;
			}

		}
		public virtual object DefaultValue
		{
			get
			{
				// Returned in validation mode by subclasses that do not override it. AbsFunction
				// returns 1L instead, and the AddX functions return the current time.
				return string.Empty;
			}

		}

		internal static Function GetFunction(string functionName, bool forValidation = false)
		{
			// A null name throws NullReferenceException here, before any parsing. The lowercased
			// text is also what appears in both exception messages below.
			functionName = functionName.ToLowerInvariant();
			// Parsing ignores case, so "ADDDAYS" and "AddDays" both resolve to
			// FunctionType.AddDays. Enum.TryParse also accepts numeric strings, so "5" yields the
			// value 5 even if no member has that value.
			if (!Enum.TryParse(functionName, true, out FunctionType functionType))
				throw new Exception("Function '" + functionName + "' is not a value in the function enumeration");

			switch (functionType)
			{
				case FunctionType.Abs:
					return new AbsFunction(forValidation);
				case FunctionType.AddDays:
					return new AddDaysFunction(forValidation);
				case FunctionType.AddHours:
					return new AddHoursFunction(forValidation);
				case FunctionType.AddMinutes:
					return new AddMinutesFunction(forValidation);
				case FunctionType.AddMonths:
					return new AddMonthsFunction(forValidation);
				case FunctionType.AddSeconds:
					return new AddSecondsFunction(forValidation);
				case FunctionType.AddYears:
					return new AddYearsFunction(forValidation);
				case FunctionType.Age:
					return new AgeFunction(forValidation);
				case FunctionType.Avg:
					return new AvgFunction(forValidation);
				// Both adjust variants share one class. The bool is true for the plain name and
				// false for the Backward name, and the parsed type is passed through so the
				// instance reports the requested name.
				case FunctionType.AdjustToBusinessDay:
					return new AdjustToBusinessDayFunction(functionType, true, forValidation);
				case FunctionType.AdjustToBusinessDayBackward:
					return new AdjustToBusinessDayFunction(functionType, false, forValidation);
				case FunctionType.AdjustToBusinessDayUsingCalendar:
					return new AdjustToBusinessDayUsingCalendarFunction(functionType, true, forValidation);
				case FunctionType.AdjustToBusinessDayUsingCalendarBackward:
					return new AdjustToBusinessDayUsingCalendarFunction(functionType, false, forValidation);
				case FunctionType.CBool:
					return new CBoolFunction(forValidation);
				case FunctionType.CCur:
					return new CCurFunction(forValidation);
				case FunctionType.CDate:
					return new CDateFunction(forValidation);
				case FunctionType.CDbl:
					return new CDblFunction(forValidation);
				case FunctionType.CDec:
					return new CDecFunction(forValidation);
				case FunctionType.Ceil:
					return new CeilFunction(forValidation);
				case FunctionType.CInt:
					return new CIntFunction(forValidation);
				case FunctionType.CLng:
					return new CLngFunction(forValidation);
				case FunctionType.Compare:
					return new CompareFunction(forValidation);
				case FunctionType.ConvWildcardToRegEx:
					return new ConvWildcardToRegExFunction(forValidation);
				case FunctionType.Count:
					return new CountFunction(forValidation);
				case FunctionType.CStr:
					return new CStrFunction(forValidation);
				case FunctionType.Date:
					return new DateFunction(forValidation);
				case FunctionType.DateTime:
					return new DateTimeFunction(forValidation);
				case FunctionType.Day:
					return new DayFunction(forValidation);
				case FunctionType.Decode:
					return new DecodeFunction(forValidation);
				case FunctionType.Equal:
					return new EqualFunction(forValidation);
				case FunctionType.FirstFilterResultColumn:
					return new FirstFilterResultColumnFunction(forValidation);
				case FunctionType.Floor:
					return new FloorFunction(forValidation);
				// Format and FormatNumber map to the same class. It receives the parsed type, so
				// FunctionName reflects whichever of the two names was used.
				case FunctionType.Format:
				case FunctionType.FormatNumber:
					return new FormatFunction(functionType, forValidation);
				case FunctionType.FormatDateTime:
					return new FormatDateTimeFunction(forValidation);
				case FunctionType.FormatTemplateFromFile:
					return new FormatTemplateFromFileFunction(forValidation);
				case FunctionType.FormatTemplateFromString:
					return new FormatTemplateFromStringFunction(forValidation);
				case FunctionType.GetAttributeValue:
					return new GetAttributeValueFunction(forValidation);
				case FunctionType.GetFilterResultsCount:
					return new GetFilterResultsCountFunction(forValidation);
				case FunctionType.GetFilterResultsColumnList:
					return new GetFilterResultsColumnListFunction(forValidation);
				case FunctionType.GetSequenceFromAttribute:
					return new GetSequenceFromAttributeFunction(forValidation);
				case FunctionType.Hour:
					return new HourFunction(forValidation);
				case FunctionType.IIF:
					return new IIFFunction(forValidation);
				case FunctionType.IsNull:
					return new IsNullFunction(forValidation);
				case FunctionType.InStr:
					return new InStrFunction(forValidation);
				case FunctionType.InStrRev:
					return new InStrRevFunction(forValidation);
				case FunctionType.IsInDataSet:
					return new IsInDataSetFunction(forValidation);
				case FunctionType.IsMatch:
					return new IsMatchFunction(forValidation);
				case FunctionType.LCase:
					return new LCaseFunction(forValidation);
				case FunctionType.LTrim:
					return new LTrimFunction(forValidation);
				case FunctionType.Left:
					return new LeftFunction(forValidation);
				case FunctionType.Len:
					return new LenFunction(forValidation);
				case FunctionType.Max:
					return new MaxFunction(forValidation);
				case FunctionType.Mid:
					return new MidFunction(forValidation);
				case FunctionType.Min:
					return new MinFunction(forValidation);
				case FunctionType.Minute:
					return new MinuteFunction(forValidation);
				case FunctionType.Month:
					return new MonthFunction(forValidation);
				// The forValidation flag is not passed to these two constructors.
				case FunctionType.Now:
					return new NowFunction();
				case FunctionType.NullValue:
					return new NullValueFunction();
				case FunctionType.PadLeft:
					return new PadLeftFunction(forValidation);
				case FunctionType.PadRight:
					return new PadRightFunction(forValidation);
				case FunctionType.Pow:
					return new PowFunction(forValidation);
				case FunctionType.Product:
					return new ProductFunction(forValidation);
				case FunctionType.Remainder:
					return new RemainderFunction(forValidation);
				case FunctionType.Replace:
					return new ReplaceFunction(forValidation);
				case FunctionType.Right:
					return new RightFunction(forValidation);
				case FunctionType.Round:
					return new RoundFunction(forValidation);
				case FunctionType.RoundDown:
					return new RoundDownFunction(forValidation);
				case FunctionType.RoundUp:
					return new RoundUpFunction(forValidation);
				case FunctionType.RTrim:
					return new RTrimFunction(forValidation);
				case FunctionType.Second:
					return new SecondFunction(forValidation);
				case FunctionType.SecondsFromTicks:
					return new SecondsFromTicksFunction(forValidation);
				case FunctionType.StripHtmlTags:
					return new StripHtmlTagsFunction(forValidation);
				case FunctionType.Sum:
					return new SumFunction(forValidation);
				case FunctionType.Ticks:
					return new TicksFunction(forValidation);
				case FunctionType.Trace:
					return new TraceFunction(forValidation);
				case FunctionType.Trim:
					return new TrimFunction(forValidation);
				case FunctionType.UCase:
					return new UCaseFunction(forValidation);
				case FunctionType.Weekday:
					return new WeekdayFunction(forValidation);
				case FunctionType.WeekdayName:
					return new WeekdayNameFunction(forValidation);
				case FunctionType.WeekOfYear:
					return new WeekOfYearFunction(forValidation);
				case FunctionType.Year:
					return new YearFunction(forValidation);
			}
			// Reached when the name parses to a FunctionType value with no case above, such as an
			// undefined number. An enum member added without a case here therefore fails at lookup
			// time.
			throw new Exception("Function '" + functionName + "' not found");
		}
	}
}
