using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Scanning.Pipeline
{
    /// <summary>
    /// A step of a pipeline: each input gives zero or more outputs, and Complete gives any held
    /// back outputs once the input ends.
    /// </summary>
    public interface IFilter<in TInput, TOutput>
    {
        /// <summary>
        /// Whether ApplyAsync may run for several inputs at once.
        /// </summary>
        bool IsThreadSafe { get; }

        Task<IEnumerable<TOutput>> ApplyAsync(TInput item);

        IEnumerable<TOutput> Complete();
    }
}
