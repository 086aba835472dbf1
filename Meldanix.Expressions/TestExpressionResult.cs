namespace Meldanix.Expressions
{
    /// <summary>
    /// The outcome of an expression test: its value on success, and the trace in either case.
    /// </summary>
    public class TestExpressionResult
    {
        private TestExpressionResult(bool success, object value, string trace)
        {
            Success = success;
            Value = value;
            Trace = trace;
        }

        public bool Success { get; }

        public object Value { get; }

        public string Trace { get; }

        public static TestExpressionResult CreateSuccess(object value, string trace)
        {
            return new TestExpressionResult(true, value, trace);
        }

        public static TestExpressionResult CreateFailure(string trace)
        {
            return new TestExpressionResult(false, null, trace);
        }
    }
}
