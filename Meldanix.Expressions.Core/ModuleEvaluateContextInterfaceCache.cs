/*
 * Caches, for each type asked about, the interfaces it implements other than
 * IModuleEvaluateContext, computing that list by reflection on the first request only. Later
 * requests for the same type return the stored array, and one static lock covers both the lookup
 * and the insertion.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Meldanix.Expressions.Core
{
    //****************************************************************************
    internal static class ModuleEvaluateContextInterfaceCache
    {
        /// <summary>
        /// Keyed by the queried type. The stored array itself is handed to every caller, so all
        /// callers share one instance per type.
        /// </summary>
        private static readonly Dictionary<Type, Type[]> _type2ModuleEvaluateContext;
        private static readonly object _slock;

        //***********************************************
        static ModuleEvaluateContextInterfaceCache()
        {
            _type2ModuleEvaluateContext = new Dictionary<Type, Type[]>();
            _slock = new object();
        }

        //***********************************************
        public static Type[] GetInterfaces( Type forType )
        {
            // The lookup and the add are both done under the lock, so two threads do not both add
            // the same type.
            Type[] iTypes;
            lock( _slock )
            {
                if( !_type2ModuleEvaluateContext.TryGetValue( forType, out iTypes ) )
                {
                    List<Type> ifTypes = new List<Type>();
                    // Type.GetInterfaces also includes inherited interfaces. For example, a type
                    // implementing IA, where IA derives from IModuleEvaluateContext, yields [IA].
                    foreach( var iType in forType.GetInterfaces() )
                    {
                        // Skip the root IModuleEvaluateContext since everyone derives from it
                        if( iType == typeof(IModuleEvaluateContext) ) 
                        {
                            continue;
                        }
                        ifTypes.Add( iType );
                    }

                    iTypes = ifTypes.ToArray();
                    // A type with no other interfaces is stored as an empty array, so it is not
                    // scanned again.
                    _type2ModuleEvaluateContext.Add( forType, iTypes );
                }
            }

            return iTypes;
        }
    }
}
