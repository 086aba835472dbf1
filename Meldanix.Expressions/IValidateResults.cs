using System;

namespace Meldanix.Expressions
{
    /// <summary>
    /// The outcome of <see cref="IEvaluator.Validate"/>.
    /// </summary>
    public interface IValidateResults
    {
        bool Success { get; }

        string Expression { get; }

        /// <summary>
        /// The error that failed the validation; null on success.
        /// </summary>
        Exception Error { get; }
    }
}
