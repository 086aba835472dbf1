using System;
using System.Windows;

namespace Meldanix.Configuration.Repository
{
	/// <summary>
	/// See https://msdn.microsoft.com/en-us/library/aa970850(v=vs.110).aspx 
	/// and https://msdn.microsoft.com/en-us/library/vstudio/aa970929(v=vs.100).aspx.
	/// 
	/// Another IWeakEventListener implementation.  This implementation is simpler since it doesn't customize the behavior of
	/// the weak event listener at all.  It accepts a delegate in the constructor and passes ReceiveWeakEvent off to the 
	/// delegate.
	/// </summary>
	/// <typeparam name="Teventargs">The event type of the event being hooked</typeparam>
	public class WeakEventListener<Teventargs> : IWeakEventListener
		where Teventargs : EventArgs
	{
		/// <summary>
		/// The listener holds the handler strongly. The weak reference lies in WeakEventManager's
		/// reference to this listener, so the caller must keep the listener alive for events to
		/// keep arriving.
		/// </summary>
		private EventHandler<Teventargs> _handler;

		public WeakEventListener(EventHandler<Teventargs> handler)
		{
			_handler = handler;
		}

		bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs args)
		{
			// The direct cast throws InvalidCastException if the manager delivers args of a
			// different type.
			Teventargs actualArgs = (Teventargs)args;
			_handler(sender, actualArgs);
			// Returning true tells the manager that the event was handled by this listener.
			return true;
		} //ReceiveWeakEvent
	} //WeakEventListener
}
