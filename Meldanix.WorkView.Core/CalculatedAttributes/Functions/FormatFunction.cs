using Meldanix.Logging;
using Meldanix.WorkView.Internal;
using Microsoft.Extensions.Logging;
using System;
using System.Reflection;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Convert a date, integer, or currency value to a string, using a mask provided in the second value
    /// </summary>
    class FormatFunction : Function, ISimpleFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="functionType"></param>
        /// <param name="forValidation"></param>
        public FormatFunction(FunctionType functionType, bool forValidation = false) : base(functionType, forValidation) { }
        #endregion Constructors

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 2;

        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <param name="functionParams">Parameters passed into the function.</param>
        /// <returns>The result of executing the function.</returns>
        public object Execute(params object[] functionParams)
        {
            // No DefaultValue override is shown here, so validation returns whatever the base
            // class provides.
            if (ForValidation) { return DefaultValue; }

            object FuncParams = functionParams[0];
            string Mask = functionParams[1].ToString();
            // A null value gives "", but a null mask has already thrown on the line above.
            if (FuncParams == null) { return ""; }

            // Formatting relies on any public ToString(string) on the runtime type, such as those
            // on DateTime, long and decimal.
            MethodInfo ToStringMethodInfo = FuncParams.GetType().GetMethod("ToString", BindingFlags.Public | BindingFlags.Instance, null, new Type[] { typeof(string) }, null);
            if (ToStringMethodInfo == null)
            {
                // Text without ToString(string) is tried as a long and then as a decimal, so "42"
                // with mask "000" becomes "042".
                long ILongValue;
                if (long.TryParse(Convert.ToString(FuncParams), out ILongValue))
                {
                    FuncParams = ILongValue;
                    ToStringMethodInfo = typeof(long).GetMethod("ToString", BindingFlags.Public | BindingFlags.Instance, null, new Type[] { typeof(string) }, null);
                }
                else
                {
                    decimal IDecimalValue;
                    if (decimal.TryParse(Convert.ToString(FuncParams), out IDecimalValue))
                    {
                        FuncParams = IDecimalValue;
                        ToStringMethodInfo = typeof(decimal).GetMethod("ToString", BindingFlags.Public | BindingFlags.Instance, null, new Type[] { typeof(string) }, null);
                    }
                }
            }

            // When the value is neither formattable nor numeric text, it is returned as plain text
            // and the mask is ignored.
            if (ToStringMethodInfo == null)
            {
                return FuncParams.ToString();
            }

            object Result = null;
            try
            {
                // A bad mask surfaces as TargetInvocationException because the call goes through
                // reflection.
                Result = ToStringMethodInfo.Invoke(FuncParams, new object[] { Mask });
            }
            catch (TargetInvocationException ex)
            {
                ErrorViewerWriter.Write(ex.InnerException ?? ex, null, LogLevel.Error);
                // On a formatting failure the unformatted value is returned, not a string, and the
                // error is written to the error viewer.
                Result = FuncParams;
            }
            return Result;
        }
    }
}
