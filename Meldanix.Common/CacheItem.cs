using System;
using Meldanix.Common.Framework.Interop;

namespace Meldanix.Common
{
	/// <summary>
	/// An item stored in the cache.
	/// </summary>
	public sealed class CacheItem : IDisposable
	{
		#region Private Members

		private bool _isDisposed;
		private Object _obj;
		private DateTime _expireTime;

		#endregion

		#region Construction / Destruction

		/// <summary>
		/// Initializes a new instance of the <see cref="CacheItem"/> class
		/// with a default expiration time.
		/// </summary>
		/// <param name="obj">The object to cache</param>
		public CacheItem(Object obj)
			: this(obj, DateTime.MaxValue)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CacheItem"/> class.
		/// </summary>
		/// <param name="obj">The object to cache</param>
		/// <param name="expireTime">The time to expire the object.</param>
		public CacheItem(Object obj, DateTime expireTime)
		{
			// COM objects are kept inside a ComWrapper; the Object property hands back the
			// unwrapped object.
			if (UtilityMethods.IsComObject(obj))
			{
				// Use the ComWrapper so we can call ReleaseComObject later
				// when we no longer need it.  Cannot guarantee that other
				// users (VBScripts) will release it.
				_obj = new ComWrapper(obj);
			}
			else
			{
				_obj = obj;
			}
			// The expiry is only stored; this class never compares it with the clock. The
			// single-argument constructor uses DateTime.MaxValue.
			_expireTime = expireTime;
		}
		
		#endregion

		#region Public Methods

		/// <summary>
		/// When the item expires
		/// </summary>
		public DateTime ExpireTime
		{
			get { return _expireTime; }
			set { _expireTime = value; }
		}

		/// <summary>
		/// The cached content
		/// </summary>
		public Object Object
		{
			get
			{
				ComWrapper wrapper = _obj as ComWrapper;
				return wrapper != null ? wrapper.ComObject : _obj;
			}
		}
		
		#endregion

		#region Overriden Implementation

		public void Dispose()
		{
			if (!_isDisposed)
			{
                // Checks the stored object, so for a COM object the ComWrapper that
                // releases it is disposed here.
                IDisposable iDisp = _obj as IDisposable;
				if (iDisp != null)
				{
					iDisp.Dispose();
				}

				_isDisposed = true;
			}
		}

		#endregion

    }
}
