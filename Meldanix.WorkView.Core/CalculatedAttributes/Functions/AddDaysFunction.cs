using System;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
	/// <summary>
	/// Takes a date and increments it by a specified number of days.
	/// </summary>
	///<remarks>datetime is addDays(datetime, double) - takes a DateTime and increments it by a specified number of Days</remarks>
	internal class AddDaysFunction : Function, ISimpleFunction
	{
		public AddDaysFunction(bool forValidation = false)
			: base(FunctionType.AddDays, forValidation)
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
			// The day count is a double, so 1.5 adds 36 hours.
			return EquationProcessor.ConvertToDateTime(functionParams[0]).AddDays(EquationProcessor.ConvertToDouble(functionParams[1]));
		}
	}
}
