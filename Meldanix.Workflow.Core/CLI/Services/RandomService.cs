/*
 * Draws numbers from a Random supplied by the caller, who keeps ownership of the generator and its
 * seed.
 */
using System;
using Meldanix.Workflow.CLI.Services;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.CLI.Services
{
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IRandomService))]
    internal class RandomService : IRandomService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RandomService" /> class.
        /// </summary>
        public RandomService()
        { }

        /// <inheritdoc />
        public int Next(Random random, int minValue, int maxValue)
        {
            Guard.VerifyArgumentNotNull(random, nameof(random));
            Guard.DoNotVerify(minValue);
            Guard.DoNotVerify(maxValue);
            // maxValue is exclusive and minValue must not exceed it: (1, 7) gives 1 to 6, (5, 5)
            // gives 5, and (7, 1) throws ArgumentOutOfRangeException.
            return random.Next(minValue, maxValue);
        }
    }
}
