using System;
using System.Collections.Concurrent;

namespace Meldanix.Core.Threading
{
    /// <summary>
    /// This class contains a method that can be passed T and will run it only once.
    /// </summary>
    public class RunOnce<T>
    {
        /// <summary>
        /// Runs the action at most once per distinct key, by the key's equality. A null key throws
        /// in ConcurrentDictionary.
        /// </summary>
        private readonly Action<T> _methodToRun;
        private readonly ConcurrentDictionary<T, bool> _sourceHasRun = new ConcurrentDictionary<T, bool>();

        /// <summary>
        /// Initializes a new instance of the RunOnce class that contains a method to run once.
        /// </summary>
        /// <param name="methodToRun">A method that will be run once.</param>
        public RunOnce(Action<T> methodToRun)
        {
            _methodToRun = methodToRun;
        }

        /// <summary>
        /// Runs the method for this instance with the given paramater if it has not been run with that parameter yet.
        /// </summary>
        /// <param name="source">A parameter that the method will be run with if it has not been run before.</param>
        public void Run(T source)
        {
            // Lock-free fast path for keys that have already finished running.
            if (_sourceHasRun.ContainsKey(source) && _sourceHasRun[source])
            {
                return;
            }

            // One lock for all keys, so runs for different keys also wait for each other.
            lock (_sourceHasRun)
            {
                // The entry is added as false before the run, so if the action throws the key
                // stays marked and is never retried.
                if (_sourceHasRun.TryAdd(source, false))
                {
                    _methodToRun(source);
                    // Set to true only after the action completes, so later calls can skip the
                    // lock.
                    _sourceHasRun.AddOrUpdate(source, true, (key, old) =>
                    {
                        return true;
                    });
                }
            }
        }
    }
}
