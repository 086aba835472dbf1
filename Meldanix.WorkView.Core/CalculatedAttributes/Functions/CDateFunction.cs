using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    ///Converts an expression to a date.
    ///
    ///Syntax
    ///CDate(expression)
    ///
    ///An empty string is converted to the default date. Any other value that cannot be
    ///converted to a date causes an error.
    /// </summary>
    class CDateFunction : Function, ISimpleFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public CDateFunction(bool forValidation = false) : base(FunctionType.CDate, forValidation) { }
        #endregion Constructors

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 1;

        /// <summary>
        /// Returns a default value to be used when ForValidation is true.  Prevents a divide by zero
        /// and other potential errors.
        /// </summary>
        public override object DefaultValue => DateTime.Now;

        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <param name="functionParams">Parameters passed into the function.</param>
        /// <returns>The result of executing the function.</returns>
        public object Execute(params object[] functionParams)
        {
            // Validation returns the current time without reading the parameter.
            if (ForValidation) { return DefaultValue; }

            // Only an empty string maps to DateTime.MinValue. Other non-date values make
            // Convert.ToDateTime throw.
            if (functionParams[0] is string && functionParams[0].ToString().Length == 0) { return new DateTime(); }

            // A null parameter converts to DateTime.MinValue here, while unparseable text throws
            // FormatException.
            return Convert.ToDateTime(functionParams[0]);
        }
    }
}
