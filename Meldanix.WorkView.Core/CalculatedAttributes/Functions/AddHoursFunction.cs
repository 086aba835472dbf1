using System;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{

	/// <summary>
	/// Takes a date and increments it by a specified number of hours.
	/// </summary>
	///<remarks>datetime is addHours(datetime, double) - takes a DateTime and increments it by a specified number of hours</remarks>
	internal class AddHoursFunction : Function, ISimpleFunction
	{
		public AddHoursFunction(bool forValidation = false)
			: base(FunctionType.AddHours, forValidation)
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
			// The hour count is a double, so 0.25 adds 15 minutes.
			return EquationProcessor.ConvertToDateTime(functionParams[0]).AddHours(EquationProcessor.ConvertToDouble(functionParams[1]));
		}
	}
}
