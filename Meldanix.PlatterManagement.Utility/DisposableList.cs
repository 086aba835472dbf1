using System;
using System.Collections.Generic;

namespace Meldanix.PlatterManagement.Utility
{
	/// <summary>
	/// Convenience class that keeps a list of IDisposable objects, while also IDisposable itself.
	/// Can be used with `using` keyword to free all objects in the list and then free itself.
	/// </summary>
	/// <typeparam name="T">Objects of a class that inherits IDisposable.</typeparam>
	public class DisposableList<T> : List<T>, IDisposable where T : IDisposable
	{
		public DisposableList()
			: base()
		{
		}

		public DisposableList(IEnumerable<T> range)
			: base(range)
		{
		}

		/// <summary>
		/// Disposes items in list order and then empties the list. If one item throws, the items
		/// after it are not disposed and the list is not cleared.
		/// </summary>
		public void Dispose()
		{
			foreach (T item in this)
			{
				item.Dispose();
			}
			this.Clear();
		}
	}
}
