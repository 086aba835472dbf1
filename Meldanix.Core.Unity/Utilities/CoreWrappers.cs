/*
 * Finds core objects in lists by numeric ID, by name or both, and turns sequences of objects into
 * ElementList values. FindUtility returns one object. It uses the ID when it is positive, and uses
 * the name either to check that match or as the fallback lookup. ListUtility builds a new result
 * list by running ID lookups first and then name lookups against a source list. It skips any
 * object whose ID is already in the result, so an object requested by both its ID and its name
 * appears once. GetMatchingLists searches a session list first and a global list second, and fills
 * a separate result for each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core.Healthcare;
using Meldanix.Data.Legacy;
using Meldanix.FullText;
using Meldanix.Types;
using Meldanix.Workflow;

namespace Meldanix.Core.Unity.Utilities
{
    internal static class FindUtility
    {
        /// <summary>
        /// A positive ID wins, and the name then acts only as a check against the found object. If
        /// the ID lookup finds nothing, the result is null and the name is never searched. A zero
        /// or negative ID switches to a name lookup, and with no name as well the result is null.
        /// </summary>
        public static T Find<T>(long id, string name, DataObjectListBase<T> list) where T : class, IDataIndexed
        {
            if (id > 0)
            {
                var result = list.Find(id);
                // The name check ignores case under the current culture. Example: if ID 5 finds an
                // object named "Admin", a name of "admin" returns it, "Other" returns null, and an
                // empty name returns it unchecked. The cast assumes T also exposes a name.
                return (result != null && !string.IsNullOrEmpty(name) && !string.Equals(((ICoreObjectIndexedByName)result).Name, name, StringComparison.CurrentCultureIgnoreCase)) ? null : result;
            }
            if (!string.IsNullOrEmpty(name))
            {
                // Reached only when the ID is zero or negative, so the name is the only key.
                return list.Find(name);
            }
            return null;
        }

        /// <summary>
        /// Unlike Find, a positive ID returns the ID match directly and ignores the name
        /// completely.
        /// </summary>
        public static UserInfo FindUser(long id, string name, UserInfoList userList)
        {
            if (id > 0)
            {
                return userList.Find(id);
            }
            if (!string.IsNullOrEmpty(name))
            {
                return userList.Find(name);
            }
            return null;
        }
    }

    public static class ListUtility
    {
        /// <summary>
        /// Returns a new list and leaves the source unchanged. Null ID or name collections, or a
        /// null source, give an empty result rather than an exception.
        /// </summary>
        public static TList GetMatchingList<T, TList>(ICollection<long> ids, ICollection<string> names, DataObjectListBase<T> sourceList)
            where T : class, ICoreObjectIndexedById, ICoreObjectIndexedByName
            where TList : DataObjectListBase<T>, new()
        {
            TList result = new TList();
            // IDs run first, so an object found by ID blocks a duplicate from a later name match.
            // Example: ids {3} and names {"x"}, where "x" has ID 3, give one entry.
            AddByIDs(ids, sourceList, result);
            AddByNames(names, sourceList, result);
            return result;
        }

        /// <summary>
        /// Same flow as the DataObjectListBase overload, for CoreObjectList sources and results.
        /// </summary>
        public static TList GetMatchingList<T, TList>(ICollection<long> ids, ICollection<string> names, CoreObjectList<T> sourceList)
            where T : class, ICoreObjectIndexedById, ICoreObjectIndexedByName
            where TList : CoreObjectList<T>, new()
        {
            TList result = new TList();
            AddByIDs(ids, sourceList, result);
            AddByNames(names, sourceList, result);
            return result;
        }

        /// <summary>
        /// Works on the interface type and always returns a plain CoreObjectList, whatever list
        /// type the caller holds.
        /// </summary>
        public static ICoreObjectList<T> GetMatchingList<T>(ICollection<long> ids, ICollection<string> names, ICoreObjectList<T> sourceList)
            where T : class, ICoreObjectIndexedById, ICoreObjectIndexedByName
        {
            CoreObjectList<T> result = new CoreObjectList<T>();
            AddByIDs(ids, sourceList, result);
            AddByNames(names, sourceList, result);
            return result;
        }

        /// <summary>
        /// Each match lands in exactly one of the two results. Objects found in the session list
        /// are returned, and objects found only in the global list go to gList. An object present
        /// in both lists goes to the session result only.
        /// </summary>
        public static TList GetMatchingLists<T, TList>
        (
              ICollection<long> ids
            , ICollection<string> names
            , DataObjectListBase<T> sessionList
            , DataObjectListBase<T> globalList
            , out TList gList
        ) where T : class, ICoreObjectIndexedById, ICoreObjectIndexedByName where TList : DataObjectListBase<T>, new()
        {
            TList userResult = new TList();
            gList = new TList();

            // IDs before names, as in the single-list path, so name matches do not duplicate IDs
            // already collected in the same result.
            AddByIDs(ids, sessionList, globalList, userResult, gList);
            AddByNames(names, sessionList, globalList, userResult, gList);
            return userResult;
        }

        #region Common Dispatchers

        /// <summary>
        /// Checks the result before the lookup, so an ID repeated in the input costs one search and
        /// adds one entry.
        /// </summary>
        private static void AddByIDs<T, TList>
        (
            ICollection<long> ids
            , DataObjectListBase<T> sourceList
            , TList result
        )
        where T : class, ICoreObjectIndexedById, ICoreObjectIndexedByName
        where TList : DataObjectListBase<T>
        {
            // A null collection is treated as empty.
            foreach (long id in ids ?? Enumerable.Empty<long>())
            {
                if (result.ContainsID(id))
                    continue;
                // A null source list yields no matches instead of throwing.
                var tempItem = sourceList?.Find(id);
                if (tempItem != null)
                {
                    result.Add(tempItem);
                }
            }
        }
        private static void AddByIDs<T, TList>(ICollection<long> ids, CoreObjectList<T> sourceList, TList result)
            where T : class, ICoreObjectIndexedById, ICoreObjectIndexedByName
            where TList : CoreObjectList<T>
        {
            foreach (long id in ids ?? Enumerable.Empty<long>())
            {
                if (result.ContainsID(id))
                    continue;
                var tempItem = sourceList?.Find(id);
                if (tempItem != null)
                {
                    result.Add(tempItem);
                }
            }
        }
        /// <summary>
        /// The duplicate check has to come after the lookup, because only the found object tells
        /// which ID a name maps to.
        /// </summary>
        private static void AddByNames<T, TList>(ICollection<string> names, DataObjectListBase<T> sourceList, TList result)
            where T : class, ICoreObjectIndexedById, ICoreObjectIndexedByName
            where TList : DataObjectListBase<T>
        {
            foreach (string name in names ?? Enumerable.Empty<string>())
            {
                var tempItem = sourceList?.Find(name);
                if (tempItem != null && !result.ContainsID(tempItem.ID))
                {
                    result.Add(tempItem);
                }
            }
        }
        private static void AddByNames<T, TList>(ICollection<string> names, CoreObjectList<T> sourceList, TList result)
            where T : class, ICoreObjectIndexedById, ICoreObjectIndexedByName
            where TList : CoreObjectList<T>
        {
            foreach (string name in names ?? Enumerable.Empty<string>())
            {
                var tempItem = sourceList?.Find(name);
                if (tempItem != null && !result.ContainsID(tempItem.ID))
                {
                    result.Add(tempItem);
                }
            }
        }
        /// <summary>
        /// Membership is tested with Find, because this result type is checked through lookup
        /// rather than ContainsID.
        /// </summary>
        private static void AddByIDs<T>(ICollection<long> ids, ICoreObjectList<T> sourceList, CoreObjectList<T> result)
            where T : class, ICoreObjectIndexedById, ICoreObjectIndexedByName
        {
            foreach (long id in ids ?? Enumerable.Empty<long>())
            {
                // An ID already in the result is skipped without searching the source.
                if (result.Find(id) != null)
                    continue;
                var tempItem = sourceList?.Find(id);
                if (tempItem != null)
                {
                    result.Add(tempItem);
                }
            }
        }
        private static void AddByNames<T>(ICollection<string> names, ICoreObjectList<T> sourceList, CoreObjectList<T> result)
            where T : class, ICoreObjectIndexedById, ICoreObjectIndexedByName
        {
            foreach (string name in names ?? Enumerable.Empty<string>())
            {
                var tempItem = sourceList?.Find(name);
                // Same rule as the ID pass: a name whose object is already present by ID adds
                // nothing.
                if (tempItem != null && result.Find(tempItem.ID) == null)
                {
                    result.Add(tempItem);
                }
            }
        }

        #endregion

        #region Dual List Dispatchers

        /// <summary>
        /// The session list is searched first for each ID. Only a miss there falls through to the
        /// global list, so a session copy shadows a global one with the same ID.
        /// </summary>
        private static void AddByIDs<T, TList>
        (
              ICollection<long> ids
            , DataObjectListBase<T> userList
            , DataObjectListBase<T> globalList
            , TList userResult
            , TList globalResult
        )
        where T : class, ICoreObjectIndexedById, ICoreObjectIndexedByName
        where TList : DataObjectListBase<T>
        {
            foreach (long id in ids ?? Enumerable.Empty<long>())
            {
                var tempItem = userList?.Find(id);
                if (tempItem == null)
                {
                    // The global result is checked before searching the global list, which avoids
                    // repeat lookups for repeated IDs.
                    if (globalResult.ContainsID(id))
                        continue;
                    tempItem = globalList?.Find(id);
                    if (tempItem != null)
                    {
                        globalResult.Add(tempItem);
                    }
                }
                else
                {
                    // Duplicates in the session result are filtered after the lookup, keeping one
                    // entry per ID.
                    if (!userResult.ContainsID(tempItem.ID))
                    {
                        userResult.Add(tempItem);
                    }
                }
            }
        }
        /// <summary>
        /// Same precedence as the ID pass: the session list is searched by name first, and the
        /// global list only when the session list has no match.
        /// </summary>
        private static void AddByNames<T, TList>
        (
              ICollection<string> names
            , DataObjectListBase<T> userList
            , DataObjectListBase<T> globalList
            , TList userResult
            , TList globalResult
        )
        where T : class, ICoreObjectIndexedById, ICoreObjectIndexedByName
        where TList : DataObjectListBase<T>
        {
            foreach (string name in names ?? Enumerable.Empty<string>())
            {
                var tempItem = userList?.Find(name);
                if (tempItem == null)
                {
                    tempItem = globalList?.Find(name);
                    // Only the global result is checked for duplicates here, since the object came
                    // from the global list.
                    if (tempItem != null && !globalResult.ContainsID(tempItem.ID))
                    {
                        globalResult.Add(tempItem);
                    }
                }
                else
                {
                    if (!userResult.ContainsID(tempItem.ID))
                    {
                        userResult.Add(tempItem);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Calls the serializer once per item in enumeration order, passing the session along. It
        /// adds whatever each call returns, so the output has the same count and order as the
        /// input.
        /// </summary>
        internal static ElementList CreateElementList<T>(Session session, IEnumerable<T> list, Func<Session, T, Element> serializer)
            where T : class, ICoreObjectIndexedById, ICoreObjectIndexedByName
        {
            ElementList elementList = new ElementList();
            foreach (T item in list)
            {
                elementList.Add(serializer(session, item));
            }
            return elementList;
        }

        /// <summary>
        /// Extension form for serializers that need no session. The output has one element per
        /// item, in the same order.
        /// </summary>
        internal static ElementList CreateElementList<T>(this IEnumerable<T> list, Func<T, Element> serializer)
            where T : class, ICoreObjectIndexedById, ICoreObjectIndexedByName
        {
            ElementList elementList = new ElementList();
            foreach (T item in list)
            {
                elementList.Add(serializer(item));
            }
            return elementList;
        }
    }
}
