/*
 * Extracts the year of a date for the WVQL Year function, returning a decimal, or the placeholder
 * 1d for validation instances.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions;

/// <summary>
/// Class representing a WVQL Year function 
/// </summary>
internal class YearFunction : Function, ISimpleFunction
{
    public YearFunction(bool forValidation = false)
        : base(FunctionType.Year, forValidation)
    {
    }

    public override long RequiredParameterCount => 1;

    public override object DefaultValue => 1d;

    public object Execute(params object[] functionParams)
    {
        if (ForValidation)
        {
            return DefaultValue;
        }

        // Only the first parameter is read, so 2021-03-05 yields 2021.
        var dateTime = EquationProcessor.ConvertToDateTime(functionParams[0]);
        return EquationProcessor.ConvertToDecimal(dateTime.Year, 0.0m);
    }
}
