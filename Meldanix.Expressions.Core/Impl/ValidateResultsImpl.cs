using System;

namespace Meldanix.Expressions.Core.Impl
{
    /// <summary>
    /// The outcome of a validation.
    /// </summary>
    internal class ValidateResultsImpl : IValidateResults
    {
        /// <summary>
        /// The shared result of every successful validation.
        /// </summary>
        public static readonly ValidateResultsImpl Success = new ValidateResultsImpl(null, null);

        private ValidateResultsImpl(string expression, Exception error)
        {
            Expression = expression;
            Error = error;
        }

        public static ValidateResultsImpl Create(string expression, Exception error)
        {
            Guard.VerifyArgumentNotNull(error, nameof(error));
            return new ValidateResultsImpl(expression, error);
        }

        bool IValidateResults.Success => Error == null;

        public string Expression { get; }

        public Exception Error { get; }

        public override string ToString()
        {
            return Error == null ? "Valid" : Error.Message;
        }
    }
}
