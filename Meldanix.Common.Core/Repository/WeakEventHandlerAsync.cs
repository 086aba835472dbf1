using System;
using System.Threading.Tasks;

namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// Holds an instance handler without keeping its target alive; a static handler has no target
    /// and is kept as it is. Ttarget is the handler method's declaring type, as the event manager
    /// that builds it through reflection passes it.
    /// </summary>
    public class WeakEventHandlerAsync<Ttarget, TEventArgs> : IWeakEventHandlerAsync<TEventArgs> where Ttarget : class
    {
        private readonly WeakReference _target;
        private readonly OpenEventHandler _openHandler;
        private readonly EventHandlerAsync<TEventArgs> _handler;

        public WeakEventHandlerAsync(EventHandlerAsync<TEventArgs> eventHandler)
        {
            if (eventHandler == null)
            {
                throw new ArgumentNullException(nameof(eventHandler));
            }

            _target = new WeakReference(eventHandler.Target);
            if (eventHandler.Target != null)
            {
                // The method is rebound as an open delegate that takes its target explicitly, so
                // the delegate itself holds no reference to the target.
                _openHandler = (OpenEventHandler)Delegate.CreateDelegate(typeof(OpenEventHandler), null, eventHandler.Method);
            }
            else
            {
                _handler = eventHandler;
            }
        }

        public async Task<bool> TryInvokeAsync(object sender, TEventArgs args)
        {
            if (_handler != null)
            {
                await _handler(sender, args);
                return true;
            }

            // Copied to a local so that the target cannot be collected between the check and the call.
            object target = _target.Target;
            if (target == null)
            {
                return false;
            }

            await _openHandler((Ttarget)target, sender, args);
            return true;
        }

        private delegate Task OpenEventHandler(Ttarget @this, object sender, TEventArgs args);
    }
}
