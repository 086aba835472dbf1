using System;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.CLI.Services;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.CLI.Services
{
    /// <summary>
    /// Thin singleton wrapper so callers can substitute a test double for Convert.ToInt64.
    /// </summary>
    [ExcludeFromUnitTestCodeCoverage("This class exists to remove the requirement of using MS fakes from our test projects.")]
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IConvertService))]
    internal class ConvertService : IConvertService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConvertService" /> class.
        /// </summary>
        public ConvertService()
        {
        }

        /// <summary>
        /// Converts the specified string representation of a number to its 64-bit signed integer equivalent.
        /// </summary>
        /// <param name="value">The string representation of the number to convert.</param>
        /// <exception cref="T:System.FormatException">
        /// The <paramref name="value"/> parameter does not consist of an optional
        ///                     sign followed by a sequence of digits (0 through 9).
        /// </exception>
        /// <exception cref="T:System.OverflowException">The <paramref name="value"/> parameter signifies a number less than <see cref="F:System.Int64.MinValue"/> or greater than <see cref="F:System.Int64.MaxValue"/> .</exception>
        /// <returns>The 64-bit signed integer equivalent of value.</returns>
        public long ToInt64(string value)
        {
            // Convert.ToInt64 returns 0 for a null string rather than throwing, so null input
            // yields zero. It parses with the current culture.
            return Convert.ToInt64(value);
        }
    }
}
