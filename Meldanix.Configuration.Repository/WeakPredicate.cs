/*
 * Wraps a predicate so that its target object is held only weakly, letting that target be
 * collected while the wrapper lives.
 */
using System;

namespace Meldanix.Configuration.Repository
{
	internal class WeakPredicate<Ttarget, Tparam> : IWeakPredicate<Tparam> where Ttarget : class
	{
		private WeakReference _target;
		private OpenPredicate _openPredicate;
		private Predicate<Tparam> _predicate;

		public WeakPredicate(Predicate<Tparam> predicate)
		{
			_target = new WeakReference(predicate.Target);

			if (predicate.Target != null)
			{
				// Rebinds the instance method as an open delegate that takes the target as its
				// first argument, so no strong reference to the target remains.
				_openPredicate =
					(OpenPredicate)Delegate.CreateDelegate(typeof(OpenPredicate), null, predicate.Method);
			}
			else
			{
				_predicate = predicate;
			}
		}

		public bool TryInvoke(Tparam param, out bool result)
		{
			if (_predicate != null)
			{
				result = _predicate(param);

				return true;
			}
			else
			{
				result = false;

				object target = _target.Target;

				// Once the target has been collected, TryInvoke returns false, with result set to
				// false.
				if (target != null)
				{
					result = _openPredicate((Ttarget)target, param);

					return true;
				}
			}

			return false;
		}

		private delegate bool OpenPredicate(Ttarget @this, Tparam args);
	}
}
