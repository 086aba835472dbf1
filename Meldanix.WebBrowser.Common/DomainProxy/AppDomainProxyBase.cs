/*
 * Lets an object in one AppDomain hand itself to its partner in another, and lets async work run
 * across that boundary. The class derives from MarshalByRefObject, so calls on a partner from the
 * other domain go through a remoting proxy. The static guid map is per AppDomain. When
 * Master_CreateDictionaryEntry is invoked on an object from another domain, it runs in that
 * object's own domain and parks the object there, so Slave_RetreiveAndRemoveDictionaryEntry in
 * that same domain can pick up the direct reference. For async calls, the master registers a
 * TaskCompletionSource under a fresh task id and tells the slave to start. The slave runs the work
 * and reports back through Master_SetAsyncMethodComplete on the master, which completes the
 * waiting task.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Meldanix.WebBrowser.Common.DomainProxy
{
    public abstract class AppDomainProxyBase : MarshalByRefObject
    {
        /// <summary>
        /// Static, so each AppDomain holds its own copy. An entry lives only between the create and
        /// retrieve calls of one handoff.
        /// </summary>
        private static ConcurrentDictionary<string, AppDomainProxyBase> _guid2AppDomainProxy = new ConcurrentDictionary<string, AppDomainProxyBase>();
        /// <summary>
        /// Per instance: pending calls this object started as master, keyed by task id, each
        /// waiting for a (result, exception) pair.
        /// </summary>
        private ConcurrentDictionary<string, TaskCompletionSource<Tuple<object, Exception>>> _taskId2CompletionTask = new ConcurrentDictionary<string, TaskCompletionSource<Tuple<object, Exception>>>();

        public void Master_CreateDictionaryEntry(string trackingGuid)
        {
            if (!_guid2AppDomainProxy.TryAdd(trackingGuid, this))
            {
                throw new Exception("trackingGuid " + trackingGuid + " already exists in dictionary.");
            }
        }

        /// <summary>
        /// Removing the entry makes each handoff one-shot, so a second retrieve with the same guid
        /// throws. The cast throws InvalidCastException if the parked object is not a
        /// TAppDomainProxy.
        /// </summary>
        public static TAppDomainProxy Slave_RetreiveAndRemoveDictionaryEntry<TAppDomainProxy>(string trackingGuid) where TAppDomainProxy : AppDomainProxyBase
        {
            if (!_guid2AppDomainProxy.TryRemove(trackingGuid, out AppDomainProxyBase appDomainProxyOut))
            {
                throw new Exception("trackingGuid " + trackingGuid + " was already removed from dictionary.");
            }
            return (TAppDomainProxy)appDomainProxyOut;
        }

        /// <summary>
        /// callToTellSlaveToStart must pass the task id to the other domain so the slave can hand
        /// it back. The entry is registered before that call, so a completion that arrives at once
        /// still finds its source.
        /// </summary>
        protected async Task<T> Master_ExecuteAsyncMethodBase<T>(Action<string> callToTellSlaveToStart)
        {
            string taskId = Guid.NewGuid().ToString();

            var taskCompletionSource = new TaskCompletionSource<Tuple<object, Exception>>();
            if (!_taskId2CompletionTask.TryAdd(taskId, taskCompletionSource))
            {
                throw new Exception("taskId " + taskId + " already exists in dictionary.");
            }

            callToTellSlaveToStart(taskId);

            // Resumes when the slave's Master_SetAsyncMethodComplete sets the result.
            // ConfigureAwait(false) keeps the rest of the method off the caller's synchronization
            // context.
            Tuple<object, Exception> result = await taskCompletionSource.Task.ConfigureAwait(false);

            if (!_taskId2CompletionTask.TryRemove(taskId, out taskCompletionSource))
            {
                throw new Exception("taskId " + taskId + " was already removed from dictionary.");
            }

            if (result.Item2 != null)
            {
                throw result.Item2;
            }

            // The slave boxed its T into object. A failed call sends default(T) together with the
            // exception, so this cast is reached only on success.
            return (T)result.Item1;
        }

        /// <summary>
        /// Same flow as the generic overload, but with no result value; Item1 of the pair is
        /// ignored.
        /// </summary>
        protected async Task Master_ExecuteAsyncMethodBase(Action<string> callToTellSlaveToStart)
        {
            string taskId = Guid.NewGuid().ToString();

            var taskCompletionSource = new TaskCompletionSource<Tuple<object, Exception>>();
            _taskId2CompletionTask.TryAdd(taskId, taskCompletionSource);

            callToTellSlaveToStart(taskId);

            Tuple<object, Exception> result = await taskCompletionSource.Task.ConfigureAwait(false);

            _taskId2CompletionTask.TryRemove(taskId, out taskCompletionSource);

            if (result.Item2 != null)
            {
                throw result.Item2;
            }
        }

        /// <summary>
        /// async void, so the slave call returns to the master at once. Every exception from
        /// functionAsync is caught and sent back instead of escaping. The finally block reports
        /// once per run, to proxyToOtherDomain, which must be the object whose master call
        /// registered taskId.
        /// </summary>
        protected async void Slave_StartAsyncMethodBase<T>(string taskId, Func<Task<T>> functionAsync, AppDomainProxyBase proxyToOtherDomain)
        {
            T result = default;
            Exception exception = null;
            try
            {
                result = await functionAsync().ConfigureAwait(false);
            }
            catch(Exception e)
            {
                exception = e;
            }
            finally
            {
                // The result and the exception cross the domain boundary here, so both must be
                // marshallable by remoting.
                proxyToOtherDomain.Master_SetAsyncMethodComplete<T>(taskId, result, exception);
            }
        }

        protected async void Slave_StartAsyncMethodBase(string taskId, Func<Task> functionAsync, AppDomainProxyBase proxyToOtherDomain)
        {
            Exception exception = null;
            try
            {
                await functionAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                exception = e;
            }
            finally
            {
                proxyToOtherDomain.Master_SetAsyncMethodComplete(taskId, exception);
            }
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for an unknown task id, and SetResult throws if
        /// the same id is completed twice.
        /// </summary>
        private void Master_SetAsyncMethodComplete<T>(string taskId, T result, Exception exception)
        {
            Tuple<object, Exception> resultingTuple = new Tuple<object, Exception>(result, exception);
            _taskId2CompletionTask[taskId].SetResult(resultingTuple);
        }

        private void Master_SetAsyncMethodComplete(string taskId, Exception exception)
        {
            Tuple<object, Exception> resultingTuple = new Tuple<object, Exception>(null, exception);
            _taskId2CompletionTask[taskId].SetResult(resultingTuple);
        }
    }
}
