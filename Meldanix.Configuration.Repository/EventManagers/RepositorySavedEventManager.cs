/*
 * Broadcasts a Repository's Saved event, with its RepositorySavedEventArgs, to weakly held
 * listeners on the manager's dispatcher thread. AddListener and RemoveListener take the Repository
 * as the source. The base class attaches _handler in StartListening for a repository's first
 * listener and detaches it in StopListening. Each raise goes through a blocking Dispatcher.Invoke
 * before DeliverEvent.
 */
using System;
using System.Windows;

using Meldanix.Configuration.Repository.EventManagers;
using Meldanix.Configuration.Repository.Events;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class RepositorySavedEventManager : WeakEventManager
    {
        private RepositorySavedEventManager()
        {
            this._handler = delegate(object s, RepositorySavedEventArgs a)
            {
                // The delivery delegate is typed for RepositorySavedEventArgs, matching the
                // argument placed in the object array. The raising thread waits until the
                // listeners finish.
                base.Dispatcher.Invoke(
                    new Action<object, RepositorySavedEventArgs>(delegate(object s2, RepositorySavedEventArgs a2)
                    {
                        CurrentManager.DeliverEvent(s2, a2);
                    }),
                    new object[] { s, a }
                    );
            };
        }

        public static RepositorySavedEventManager CurrentManager
        {
            get
            {
                RepositorySavedEventManager manager = GetCurrentManager(typeof(RepositorySavedEventManager)) as RepositorySavedEventManager;
                // Null until something on this thread first asks for the manager.
                if (manager == null)
                {
                    manager = new RepositorySavedEventManager();
                    WeakEventManager.SetCurrentManager(typeof(RepositorySavedEventManager), manager);
                }
                return manager;
            }
        }

        public static void AddListener( Repository repository, IWeakEventListener listener )
        {
            CurrentManager.ProtectedAddListener( repository, listener );
        }

        public static void RemoveListener( Repository repository, IWeakEventListener listener )
        {
            CurrentManager.ProtectedRemoveListener( repository, listener );
        }

        protected override void StartListening( object source )
        {
            ( (Repository)( source ) ).Saved += this._handler;
        }

        protected override void StopListening( object source )
        {
            ( (Repository)( source ) ).Saved -= this._handler;
        }

        private EventHandler<RepositorySavedEventArgs> _handler;
    }
}
