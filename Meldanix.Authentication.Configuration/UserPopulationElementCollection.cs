using Meldanix.Authentication.Configuration.Polymorphic;
using System;
using System.Collections.Generic;
using System.Configuration;

namespace Meldanix.Authentication.Configuration
{
	/// <summary>
	///   A collection of <see cref="UserPopulationElement"/> objects.
	/// </summary>
	[ConfigurationCollection(typeof(UserPopulationElement), AddItemName = "userPopulation")]
	public class UserPopulationElementCollection : ConfigurationElementCollection, IUserPopulationCollection
	{
		/// <summary>
		///   Creates a new UserPopulationElement
		/// </summary>
		/// <returns>A new UserPopulationElement object.</returns>
		protected override ConfigurationElement CreateNewElement()
		{
			return new UserPopulationElement();
		}

		/// <summary>
		///   Gets the element key.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <returns>The name of the wrapped UserPopulationElement</returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="element" /> is null.</exception>
		/// <exception cref="System.ArgumentException"><paramref name="element" /> is not a UserPopulationElement.</exception>
		protected override object GetElementKey(ConfigurationElement element)
		{
			// Populations are keyed by Name, so two populations with the same name share one key.
			if (element == null) throw new ArgumentNullException(nameof(element));
			var upElement = element as UserPopulationElement;
			if (upElement == null)
				throw new ArgumentException(@"element is not an app server element", nameof(element));

			return upElement.Name;
		}

		/// <summary>
		///   Adds the specified element to the collection.
		/// </summary>
		/// <param name="element">The UserPopulationElement to add.</param>
		public void Add(UserPopulationElement element)
		{
			// LockItem is cleared only around the add and then restored, so programmatic additions
			// work even on a locked collection.
			var oldValue = LockItem;
			LockItem = false;
			BaseAdd(element);
			LockItem = oldValue;
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.
		/// </returns>
		public new IEnumerator<IUserPopulation> GetEnumerator()
		{
			// Exposes the untyped base enumerator as IUserPopulation items, cast one by one on
			// Current.
			return new GenericEnumeratorWrapper<IUserPopulation>(base.GetEnumerator());
		}

		/// <summary>
		/// Gets the default population. If there is more than one population, then the population
		/// has to be specified when GetUserStoreManager is called.
		/// </summary>
		public UserPopulationElement DefaultPopulation => Count == 1 ? BaseGet(0) as UserPopulationElement : null;
	}
}
