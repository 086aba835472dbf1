using Meldanix.Common.Core.Repository;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Represents an event mechanism for a component to alert interested consumers about changes to the component.
    /// </summary>
    /// <typeparam name="Teventargs">The type of EventArgs for the event.</typeparam>
    public class RepositoryItemWeakAsyncEventManager<Teventargs>:IRepositoryItemWeakAsyncEventManager
        where Teventargs:EventArgs
    {
        /// <summary>
        /// Created on first AddHandler; PublicationOnly may build more than one manager in a race,
        /// but only one is kept and used.
        /// </summary>
        readonly Lazy<WeakAsyncEventManager<Teventargs>> _eventMgr = new Lazy<WeakAsyncEventManager<Teventargs>>(() => new WeakAsyncEventManager<Teventargs>(), LazyThreadSafetyMode.PublicationOnly);

		/// <summary>
		/// Adds the given event handler to the event manager
		/// </summary>
		/// <param name="eventHandler">The event handler to add to the manager</param>
		/// <param name="useCurrentSynchronizationContext">True if event should be fired on the current SynchronizationContext</param>
        public void AddHandler(EventHandlerAsync<Teventargs> eventHandler, bool useCurrentSynchronizationContext = true)
        {
            _eventMgr.Value.AddHandler(eventHandler, useCurrentSynchronizationContext);
        }

        internal Task FireEventAsync(object sender, Teventargs args)
        {
            // When no handler has ever been added, firing returns at once and does not create the
            // manager.
            if (!_eventMgr.IsValueCreated)
            {
                return Task.CompletedTask;
            }
            return _eventMgr.Value.FireEventAsync(sender, args);
        }
    }
}
