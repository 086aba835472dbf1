using System;
using System.Collections;
using Meldanix.WorkView;
using Meldanix.Workflow.Unity;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// Służy do manipulowania informacjami "szerszego zakresu" na temat bieżącej sesji,
    /// w tym cache'owania i hydratacji.
    /// </summary>
    public interface ISessionStateService
    {
        /// <summary>
        /// Reports whether the key is present in the session state.
        /// </summary>
        bool ContainsKey(ISession session, string key);
        /// <summary>
        /// Returns the hashtable cached under cacheKey for the session.
        /// </summary>
        Hashtable GetHashtable(ISession session, string cacheKey);

        /// <summary>
        /// Runtime variables are keyed by string, while the item members below are keyed by long.
        /// </summary>
        object GetRuntimeVariable(ISession session, string key);

        /// <summary>
        /// Usuwa zmienną runtime związaną z kluczem na bieżącej sesji.
        /// </summary>
        /// <param name="session">
        /// Bieżący <see cref="ISession"/></param>
        /// <param name="key">Klucz do zmiennej, która ma być usunięta z sesji</param>
        void RemoveRuntimeVariable(ISession session, string key);
        /// <summary>
        /// Sets the runtime variable stored under the key for the session.
        /// </summary>
        void SetRuntimeVariable(ISession session, string key, object value);
        /// <summary>
        /// Returns false when the key is absent, so the caller can tell a missing key apart from a
        /// stored value.
        /// </summary>
        bool TryGetRuntimeVariable(ISession session, string key, out object value);

        /// <summary>
        /// The value is a factory, so it only needs to be built when the key is new. When the key
        /// exists, existingValue returns the value already stored.
        /// </summary>
        bool TryAddItem<T>(ISession session, long key, Func<T> value, out T existingValue);
        /// <summary>
        /// Returns the stored item as an untyped object.
        /// </summary>
        bool TryGetItem(ISession session, long key, out object objout);
        /// <summary>
        /// Returns the stored item typed as T.
        /// </summary>
        bool TryGetItem<T>(ISession session, long key, out T objout);
        /// <summary>
        /// The bool result reports whether the item was added.
        /// </summary>
        bool AddItem(ISession session, long key, object obj);
        /// <summary>
        /// removeExisting controls what happens when the key is already present.
        /// </summary>
        void AddItem(ISession session, long key, object obj, bool removeExisting);
        /// <summary>
        /// shouldDispose controls whether the removed item is disposed. The removed object is
        /// returned.
        /// </summary>
        object RemoveItem(ISession session, long key, bool shouldDispose);
    }
}
