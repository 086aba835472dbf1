/*
 * Defines two exception types for invalid and incomplete tests, each passing its message, its own
 * fixed error code and 0 to MeldanixException.
 */
using Meldanix.Types;

namespace Meldanix.Core.TestsAndSurveys
{
    public class InvalidTestException : MeldanixException
    {
        private const string _errorCode = "INVALID_TEST";

        public InvalidTestException(string msg)
            : base(msg, _errorCode, 0) { }
    }

    public class IncompleteTestException : MeldanixException
    {
        private const string _errorCode = "INCOMPLETE_TEST";

        public IncompleteTestException(string msg)
            : base(msg, _errorCode, 0) { }
    }
}
