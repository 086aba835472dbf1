using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Convert the incoming date to a string, formatted using the date and time format string
    /// provided in the second argument.  If the first argument is not a date, "" is returned.
    /// </summary>
    class FormatDateTimeFunction : Function, ISimpleFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public FormatDateTimeFunction(bool forValidation = false) : base(FunctionType.FormatDateTime, forValidation) { }
        #endregion Constructors

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 2;

        /// <summary>
        /// Returns a default value to be used when ForValidation is true.  Prevents a divide by zero
        /// and other potential errors.
        /// </summary>
        public override object DefaultValue => DateTime.Now.ToShortTimeString();

        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <param name="functionParams">Parameters passed into the function.</param>
        /// <returns>The result of executing the function.</returns>
        public object Execute(params object[] functionParams)
        {
            // Validation returns the current short time string.
            if (ForValidation) { return DefaultValue; }

            DateTime DateTimeValue;
            // The value is reparsed from its string form in the current culture. Null or
            // unparseable input gives "" rather than an error.
            if (functionParams[0] == null || !DateTime.TryParse(functionParams[0].ToString(), out DateTimeValue))
            {
                return "";
            }

            // The second parameter is a .NET date format string. An invalid format throws
            // FormatException, and a null format throws here.
            return DateTimeValue.ToString(functionParams[1].ToString());
        }
    }
}
