using System;

namespace Meldanix.Workflow.CLI.Services
{
    /// <summary>
    /// An interface for a random number generation service
    /// </summary>
    public interface IRandomService
    {
        /// <summary>
        /// Supports multiple-thread Next implementation
        /// </summary>
        /// <param name="random">Random object</param>
        /// <param name="minValue">min value</param>
        /// <param name="maxValue">max value</param>
        /// <returns>next random number</returns>
        int Next(Random random, int minValue, int maxValue);
    }
}
