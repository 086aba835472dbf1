using System;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
	/// <summary>
	/// AddYearsFunction takes a date and increments it by a specified number of years.
	/// </summary>
	///<remarks>datetime is addYears(datetime, int) - takes a DateTime and increments it by a specified number of years</remarks>
	internal class AddYearsFunction : Function, ISimpleFunction
	{
		public AddYearsFunction(bool forValidation = false)
			: base(FunctionType.AddYears, forValidation)
		{
		}

		public override long RequiredParameterCount
		{
			get
			{
				return 2;
			}

		}
		public override object DefaultValue
		{
			get
			{
				return DateTime.Now;
			}

		}

		public object Execute(params object[] functionParams)
		{
			if (this.ForValidation)
				return DefaultValue;
			// The year count is converted to int; DateTime.AddYears turns February 29 plus 1 year
			// into February 28.
			return EquationProcessor.ConvertToDateTime(functionParams[0]).AddYears(EquationProcessor.ConvertToInt32(functionParams[1]));
		}
	}
}
