using System;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{

	/// <summary>
	/// Takes a date and increments it by a specified number of seconds.
	/// </summary>
	///<remarks>datetime is addSeconds(datetime, double) - takes a DateTime and increments it by a specified number of seconds</remarks>
	internal class AddSecondsFunction : Function, ISimpleFunction
	{
		public AddSecondsFunction(bool forValidation = false)
			: base(FunctionType.AddSeconds, forValidation)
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
			// The second count is a double, so 0.5 adds 500 milliseconds.
			return EquationProcessor.ConvertToDateTime(functionParams[0]).AddSeconds(EquationProcessor.ConvertToDouble(functionParams[1]));
		}
	}
}
