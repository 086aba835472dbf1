using System;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
	/// <summary>
	/// Returns the absolute value of a specified number.
	/// </summary>
	///<remarks>decimal is abs(number) - returns the absolute value of a specified number</remarks>
	internal class AbsFunction : Function, ISimpleFunction
	{
		public AbsFunction(bool forValidation = false)
			: base(FunctionType.Abs, forValidation)
		{
		}

		public override long RequiredParameterCount
		{
			get
			{
				return 1;
			}

		}
		public override object DefaultValue
		{
			get
			{
				return 1L;
			}

		}

		public object Execute(params object[] functionParams)
		{
			if (this.ForValidation)
				return DefaultValue;
			// An Exception passed in as an argument is handed back unchanged, so an earlier
			// failure carries through the expression.
			if (functionParams[0] is Exception)
				return functionParams[0];
			// Converts to decimal first, so the result is always a decimal; for -2.5 it gives 2.5.
			return Math.Abs(EquationProcessor.ConvertToDecimal(functionParams[0]));
		}
	}
}
