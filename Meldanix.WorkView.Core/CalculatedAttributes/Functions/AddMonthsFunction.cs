using System;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
	/// <summary>
	/// Takes a date and increments it by a specified number of months.
	/// </summary>
	///<remarks>datetime is addMonths(datetime, int) - takes a DateTime and increments it by a specified number of months</remarks>
	internal class AddMonthsFunction : Function, ISimpleFunction
	{
		public AddMonthsFunction(bool forValidation = false)
			: base(FunctionType.AddMonths, forValidation)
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
			// The month count is converted to int; DateTime.AddMonths clamps the day, so January
			// 31 plus 1 gives the last day of February.
			return EquationProcessor.ConvertToDateTime(functionParams[0]).AddMonths(EquationProcessor.ConvertToInt32(functionParams[1]));
		}
	}
}
