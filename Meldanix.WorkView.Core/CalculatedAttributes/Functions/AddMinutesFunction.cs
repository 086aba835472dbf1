using System;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
	/// <summary>
	/// Takes a date and increments it by a specified number of minutes.
	/// </summary>
	///<remarks>datetime is addMinutes(datetime, double) - takes a DateTime and increments it by a specified number of minutes</remarks>
	internal class AddMinutesFunction : Function, ISimpleFunction
	{
		public AddMinutesFunction(bool forValidation = false)
			: base(FunctionType.AddMinutes, forValidation)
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
			// The minute count is a double, so 1.5 adds 90 seconds.
			return EquationProcessor.ConvertToDateTime(functionParams[0]).AddMinutes(EquationProcessor.ConvertToDouble(functionParams[1]));
		}
	}
}
