using System;
using System.Activities;

namespace Meldanix.Integrations.LOBBroker
{
    public abstract class ValidateActivityBase : CodeActivity
    {
        public enum TerminationActionType
        {
            Fatal = 0x01,
            Skip  = 0x02
        }

        public InArgument<string> StringParam { get; set; }
        public InArgument<string> TerminationMessage { get; set; }
        public InArgument<string[]> TerminationMessageArgs { get; set; }
        public InArgument<int> TerminationAction { get; set; }

        /// <summary>
        /// Fatal throws LOBBrokerException and Skip throws LOBBrokerNoResultsException, both with
        /// ERROR_INVALID_SEARCH_STRING. Any other TerminationAction value returns without throwing,
        /// and the caller continues. When args are given, the message is treated as a format
        /// string.
        /// </summary>
        protected void ThrowTerminationMessage(CodeActivityContext context)
        {
            var termAction = (TerminationActionType)context.GetValue(TerminationAction);
            var message = context.GetValue(TerminationMessage);
            var args = context.GetValue(TerminationMessageArgs);
            switch (termAction)
            {
                case TerminationActionType.Fatal:
                    if (args == null)
                        throw new LOBBrokerException(message, ErrorCode.ERROR_INVALID_SEARCH_STRING);
                    else
                        throw new LOBBrokerException(string.Format(message, args), ErrorCode.ERROR_INVALID_SEARCH_STRING);

                case TerminationActionType.Skip:
                    if (args == null)
                        throw new LOBBrokerNoResultsException(message, ErrorCode.ERROR_INVALID_SEARCH_STRING);
                    else
                        throw new LOBBrokerNoResultsException(string.Format(message, args), ErrorCode.ERROR_INVALID_SEARCH_STRING);
            }
        }
    }

    /// <summary>
    /// This activity parses the input string and attempts to convert the value to an int.
    /// If it fails it throws the configured termination message.
    /// </summary>
    public sealed class ValidateIntParameterActivity : ValidateActivityBase
    {
        protected override void Execute(CodeActivityContext context)
        {
            string fkString = context.GetValue(StringParam);

            // If ThrowTerminationMessage returns, execution falls through to the parse, which
            // fails and calls it a second time.
            if (string.IsNullOrWhiteSpace(fkString))
            {
                ThrowTerminationMessage(context);
            }

            if (!ValidateInputParameters.ValidateIntParameter(fkString))
            {
                ThrowTerminationMessage(context);
            }
        }
    }

    /// <summary>
    /// This activity sanitizes the input string and returns it in SanitizedString.
    /// If the input is empty it throws the configured termination message.
    /// </summary>
    public sealed class ValidateStringParameterActivity : ValidateActivityBase
    {
        public OutArgument<string> SanitizedString { get; set; }

        protected override void Execute(CodeActivityContext context)
        {
            string inputStr = context.GetValue(StringParam);

            if (string.IsNullOrWhiteSpace(inputStr))
            {
                ThrowTerminationMessage(context);
            }

            inputStr = ValidateInputParameters.ValidateStringParameter(inputStr);
            context.SetValue(SanitizedString, inputStr);
        }
    }

    /// <summary>
    /// A class containing some utility functions to scrub input parameters
    /// before including them in a data access query
    /// </summary>
    public sealed class ValidateInputParameters
    {
        static public bool ValidateIntParameter(string inputParam)
        {
            //Fastkey must be a number
            try
            {
                // int.Parse uses the current culture and allows surrounding whitespace and a sign.
                // Out-of-range values return false.
                int.Parse(inputParam);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Quotes are doubled first, then backslashes, then '_' and '%' are prefixed. This order
        /// matters because the backslashes added for '_' and '%' must not be doubled. For example,
        /// "a_b'" becomes "a\_b''".
        /// </summary>
        static public string ValidateStringParameter(string inputParam)
        {
            //To prevent SQL injection we need to sanitize any quote characters
            return inputParam.Replace("'", "''")
                             .Replace("\\", "\\\\")
                             .Replace("_", "\\_")      // to escape underscore in 'like' queries
                             .Replace("%", "\\%");     // to escape precent in 'like' queries
        }

        /// <summary>
        /// Helper for taking the UTC string passed in from SAP and
        /// converting to the format expected by sap or the audit column.
        /// </summary>
        static public string UtcToErpDate(string utcDate, string field, string outputFormat)
        {
            // Only the exact pattern "yyyy-MM-dd" is accepted, with no time part.
            var inputFormat = new[] { "yyyy-MM-dd" };

            DateTime parsedDate = DateTime.MinValue;
            try
            {
                if (!string.IsNullOrEmpty(utcDate))
                {
                    parsedDate = DateTime.ParseExact(utcDate, inputFormat, new System.Globalization.CultureInfo("en-US"), System.Globalization.DateTimeStyles.None);
                }
                else
                {
                    throw new Exception($"{field} is invalid.");
                }
            }
            catch
            {
                // Every failure, including empty input, is reported with this same message.
                throw new Exception($"{field} is invalid. Date must be in UTC format(yyyy-MM-dd).");
            }

            // The output is formatted with the current culture.
            return parsedDate.ToString(outputFormat);
        }
    }
}
