using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis {
    /// <summary>
    /// The state one volume analysis shares among the threads that analyze its files: the job's
    /// configuration, the pool of per-thread resources, the mounted copies and the problems found.
    /// Disposing it disposes the resource pool.
    /// </summary>
    internal class JobState : IDisposable {
        private readonly Random _random = new Random();
        private readonly object _randomLock = new object();

        public JobState(AnalysisJobConfiguration configuration, CancellationToken cancelToken,
            DisposableObjectPool<AnalysisPerThreadResources> resourcePool, IDGVolumeAccess volumeAccess,
            List<IMountedPlatterAccess> platters) {
            Configuration = configuration;
            CancelToken = cancelToken;
            ResourcePool = resourcePool;
            VolumeAccess = volumeAccess;
            Platters = platters;
        }

        public AnalysisJobConfiguration Configuration { get; }
        public DisposableObjectPool<AnalysisPerThreadResources> ResourcePool { get; }
        public IDGVolumeAccess VolumeAccess { get; }
        public List<IMountedPlatterAccess> Platters { get; }

        /// <summary>
        /// The problems found so far; files are analyzed on several threads at once.
        /// </summary>
        public ConcurrentBag<AnalysisHistoryDetails> FailedFiles { get; } = new ConcurrentBag<AnalysisHistoryDetails>();
        public CancellationToken CancelToken { get; }
        public bool Aborted { get; set; }

        /// <summary>
        /// A random number in [0, 1) from the one generator of this job; safe across threads.
        /// </summary>
        public double GetRandomDouble() {
            lock (_randomLock) {
                return _random.NextDouble();
            }
        }

        public void Dispose() {
            (ResourcePool as IDisposable)?.Dispose();
        }
    }
}
