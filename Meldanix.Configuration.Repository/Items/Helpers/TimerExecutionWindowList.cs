using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
	/// <summary>
	/// Represents a collection of timer windows.
	/// </summary>
	public class TimerExecutionWindowList : IEnumerable<TimerExecutionWindow>
	{
		#region Fields

		private readonly Func<CancellationToken, Task> _onExecutionWindowsChangedAsync;
		private readonly List<TimerExecutionWindow> _managedList;

		#endregion

		#region Constructors

		/// <summary>
		/// The list is wrapped, not copied, so changes here are seen by whoever owns managedList,
		/// and the other way round.
		/// </summary>
		internal TimerExecutionWindowList(List<TimerExecutionWindow> managedList, Func<CancellationToken, Task> onExecutionWindowsChangedAsync)
		{
			_onExecutionWindowsChangedAsync = onExecutionWindowsChangedAsync;
			_managedList = managedList;
		}
		#endregion

		/// <summary>
		/// The TimerExecutionWindow object at index <paramref name="i"/> in this list.
		/// </summary>
		/// <param name="i">The zero-based index of the requested TimerExecutionWindow.</param>
		/// <returns>The TimerExecutionWindow object at that index.</returns>
		public TimerExecutionWindow this[int i]
		{
			get
			{
				return _managedList[i];
			}
		}

		/// <summary>
		/// Gets the count of items in this list.
		/// </summary>
		public int Count
		{
			get
			{
				return _managedList.Count;
			}
		}

		#region IItemDefinition Members

		/// <summary>
		/// Adds the specified Timer Window to the list.
		/// </summary>
		/// <param name="wind">The time window to add.</param>
		/// <param name="cancellation">A cancellation token.</param>
		/// <returns>A task representing the process.</returns>
		public Task AddAsync(TimerExecutionWindow wind, CancellationToken cancellation)
		{
			// Duplicates are not checked; the same window can be added more than once.
			_managedList.Add(wind);

			// The change callback runs after every add so the owner can react to the new list.
			return _onExecutionWindowsChangedAsync.Invoke(cancellation);
		}

		/// <summary>
		/// Removes the specified Timer Window from the list.
		/// </summary>
		/// <param name="wind">The <see cref="TimerExecutionWindow"/> to remove.</param>
		/// <param name="cancellation">A cancellation token.</param>
		/// <returns>A task representing the process.</returns>
		public Task RemoveAsync(TimerExecutionWindow wind, CancellationToken cancellation)
		{
			// The callback runs only when something was removed; removing an absent window is a
			// no-op.
			if (_managedList.Remove(wind))
			{
				return _onExecutionWindowsChangedAsync.Invoke(cancellation);
			}
			// Removal uses the List default equality, which is reference equality unless Equals is
			// overridden, not CompareTo.
			return Task.CompletedTask;
		}

		#endregion

		/// <summary>
		/// Returns a string that represents the collection contained in this instance.
		/// </summary>
		/// <returns>A string that represents the collection found in this instance.</returns>
		public override string ToString()
		{
			// List.ToString returns the type name, not the items.
			return _managedList.ToString();
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns></returns>
		public IEnumerator<TimerExecutionWindow> GetEnumerator()
		{
			return _managedList.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
