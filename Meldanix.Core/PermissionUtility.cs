using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core
{
    /// <summary>
    /// Functions of class provide common functionality for permission management.
    /// </summary>
    public static class PermissionUtility
    {
        /// <summary>
        /// Builds a privilege list for UI consumption.
        /// </summary>
        /// <typeparam name="T">Type being resolved, must be ICoreObjectIndexedById, usually a CoreObjectGuid derived type.</typeparam>
        /// <typeparam name="Tpriv">Type of privilege, should be a CoreObject privilege type</typeparam>
        /// <param name="list">list lof objects to get access info on</param>
        /// <param name="priv">privilege to get for the objects.</param>
        /// <param name="resolver">function used to resolve access privilege</param>
        /// <returns>an IEnumerable of all items resolved.
        /// The Item1 of the tuple is the object ID, and Item2
        /// is a boolean of the all-important access-granted flag.
        /// </returns>
        public static IEnumerable<Tuple<long, bool>> BuildPrivilegeList<T,Tpriv>(IEnumerable<T> list, Tpriv priv, Func<T,Tpriv,bool> resolver)
            where T: ICoreObjectIndexedById
        {
            // This is lazy. The resolver runs for each item only as the result is enumerated, and
            // it runs again on every new enumeration.
            foreach (T access in list)
            {
                yield return Tuple.Create<long, bool>(access.ID, resolver(access, priv));
            }
        }

        /// <summary>
        /// Gets all privilege lists for this enum.  Pretty specialized like much of LDAP/ActiveDirectory itself
        /// </summary>
        /// <typeparam name="T">Type of enum in which the privs are defined in</typeparam>
        /// <param name="skips">Items to skip (often Access.All) that should not be treated as legitimate privileges per the business rules
        /// </param>
        /// <param name="get">The implementation that produces the privileges.</param>
        /// <returns>An enumerable sequence of the permission name followed by an inner enumerable</returns>
        public static IEnumerable<Tuple<string, IEnumerable<Tuple<long, bool>>>> GetAll<T>(IEnumerable<T> skips, Func<T, IEnumerable<Tuple<long, bool>>> get)
        {
            // Except removes duplicates, so each enum value appears at most once even if it is
            // defined under several names. Skipped values never reach "get".
            foreach (T perm in Meldanix.Enum<T>.GetValues().Except(skips))
            {
                yield return Tuple.Create(Convert.ToString(perm), get(perm));
            }
        }

        /// <summary>
        /// Gets all privileges for an enum where the assessment returns a boolean and not a list like LDAP.
        /// </summary>
        /// <typeparam name="T">Generic param that is an enum to be enumerated - should be the Access type from whenever this is used.</typeparam>
        /// <param name="get">implementation that is used to assess the boolean value of the specific access</param>
        /// <returns>An enumerable sequence of the permission name followed by its assessed boolean value</returns>
        public static IEnumerable<Tuple<string, bool>> GetAll<T>(Func<T, bool> get)
        {
            // This version applies no skip list, so every value the enum returns, including an
            // "All"-style value, is assessed.
            foreach (T perm in Meldanix.Enum<T>.GetValues())
            {
                yield return Tuple.Create(Convert.ToString(perm), get(perm));
            }
        }
    }
}
