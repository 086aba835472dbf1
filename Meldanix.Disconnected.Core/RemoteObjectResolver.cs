using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Disconnected.Core.DataContexts;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Provides helper functions for resolving remote id to a local database object.
    /// </summary>
    public static class RemoteObjectResolver
    {
        /// <summary>
        /// Sets LocalID from RemoteID through the current context. A RemoteID of 0 sets LocalID to
        /// 0 without any query.
        /// </summary>
        internal static void ResolveLocalObject<T>( T target ) where T : GenericDisconnectedObject<T>, IWithRemoteID, new()
        {
            target.LocalID = GetLocalIdFromRemoteIdNonGeneric( OnBaseDataContext.Current, typeof( T ), target.RemoteID );
        }

        internal static long GetLocalIdFromRemoteIdNonGeneric( OnBaseDataContext context, Type type, long remoteID )
        {
            // A remote id of 0 means there is no server object, so 0 is returned without touching
            // the database.
            if( remoteID == 0 )
            {
                return 0;
            }

            // Types that do not implement IWithRemoteID resolve to 0 here instead of failing.
            return CompiledQueries.QueryLocalIdFromRemoteId( context, type, remoteID );
        }

        /// <summary>
        /// Retrieves the local id from the database using the remote id.
        /// </summary>
        /// <typeparam name="T">The type of the object.</typeparam>
        /// <param name="remoteID">The remote id of the object.</param>
        /// <returns>Returns the local id of the object.</returns>
        public static long GetLocalIdFromRemoteId<T>( long remoteID ) where T : DisconnectedObject, IWithRemoteID
        {
            return GetLocalIdFromRemoteId<T>( OnBaseDataContext.Current, remoteID );
        }

        /// <summary>
        /// Retrieves the local id from the database using the remote id.
        /// </summary>
        /// <typeparam name="T">The type of the object.</typeparam>
        /// <param name="context">The data context to use for the query.</param>
        /// <param name="remoteID">The remote id of the object.</param>
        /// <returns>Returns the local id of the object.</returns>
        private static long GetLocalIdFromRemoteId<T>( OnBaseDataContext context, long remoteID ) where T : DisconnectedObject, IWithRemoteID
        {
            if( remoteID == 0 )
            {
                return 0;
            }

            return CompiledQueries.QueryLocalIdFromRemoteId<T>( OnBaseDataContext.Current, remoteID );
        }

        /// <summary>
        /// Gets the local id of an object given its type and some key value pairs
        /// </summary>
        /// <typeparam name="T">The disconnected type to look for</typeparam>
        /// <param name="kvPairs">A list of properties and values to search for in the object</param>
        /// <returns>The local ID of an object if it exists, otherwise 0</returns>
        public static long GetLocalIdFromParameters<T>( IEnumerable<KeyValuePair<string, object>> kvPairs ) where T : DisconnectedObject, IWithRemoteID
        {
            T found = FindLocalObject<T>( OnBaseDataContext.Current.GetTable<T>(), kvPairs );
            return found != null ? found.LocalID : 0;
        }

        /// <summary>
        /// Find an object using key value pairs for the properties and values
        /// Assumes the object has a remoteID
        /// </summary>
        /// <typeparam name="T">The DisconnectedType to look for.</typeparam>
        /// <param name="table">The LINQ table for the type <typeparamref name="T"/>.</param>
        /// <param name="kvPairs">The various properties and expected values to use for creating the search query.</param>
        /// <returns>A found object of type <typeparamref name="T"/> if it exists; otherwise; null.</returns>
        private static T FindLocalObject<T>( Table<T> table, IEnumerable<KeyValuePair<string, object>> kvPairs ) where T : DisconnectedObject, IWithRemoteID
        {
            // Starts from an always-true predicate so each pair can be ANDed on. With no pairs
            // every row matches.
            Expression<Func<T, bool>> match = ExpressionUtils.True<T>();

            foreach( KeyValuePair<string, object> kvPair in kvPairs )
            {
                ParameterExpression param = Expression.Parameter( typeof( T ), "o" );
                // Expression.Property throws ArgumentException when T has no property named by the
                // key.
                MemberExpression propertyExpression = Expression.Property( param, kvPair.Key );

                // The constant is built for the property's own type because Expression.Equal
                // requires operand types that match.
                match = ExpressionUtils.And( match, Expression.Lambda<Func<T, bool>>( Expression.Equal( propertyExpression, ExpressionUtils.GenerateConstantExpression( propertyExpression.Type, kvPair.Value ) ), param ) );
            }

            // Yields null when no row matches. Throws InvalidOperationException when more than one
            // row matches all the pairs.
            return table.Where( match ).SingleOrDefault();
        }

        /// <summary>
        /// Compiled queries used by this class to provide a caching optimization.
        /// </summary>
        internal static class CompiledQueries
        {
            /// <summary>
            /// For a specified type <typeparamref name="T"/>, gets a LINQ query that retrieves the local id
            /// from the given type and remote id.
            /// </summary>
            /// <typeparam name="T">The database type to query for; type must implement <see cref="IWithRemoteID"/>.</typeparam>
            /// <returns>A LINQ query bound to the given type <typeparamref name="T"/>.</returns>
            private static Func<OnBaseDataContext, long, long> FindQueryFunc<T>() where T : DisconnectedObject, IWithRemoteID
            {
                Type type = typeof( T );
                // A null result means no query has been compiled for this type yet. It is then
                // built once and stored.
                Func<OnBaseDataContext, long, long> queryFunc = _findExistingObjectQueries[type] as Func<OnBaseDataContext, long, long>;

                if( queryFunc == null )
                {
                    var ctxParam = Expression.Parameter( typeof( OnBaseDataContext ), "ctx" );
                    var targetRemoteIDParam = Expression.Parameter( typeof( long ), "targetRemoteID" );
                    // Picks the SingleOrDefault overload that takes only the source, not the
                    // predicate overload. It is closed over long because the query projects to
                    // LocalID.
                    MethodInfo singleOrDefaultMethodInfo = typeof( Queryable ).GetMethods( BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly ).Single( m1 => m1.Name == "SingleOrDefault"
                                                  && m1.IsGenericMethodDefinition
                                                  && m1.IsStatic == true
                                                  && m1.GetGenericArguments().Length == 1
                                                  && m1.GetParameters().Length == 1
                                                  && m1.ReturnType == m1.GetGenericArguments()[0]
                                                  && m1.GetParameters().Select( p1 => p1.ParameterType )
                                                     .SequenceEqual( new Type[] { typeof( IQueryable<> ).MakeGenericType( m1.GetGenericArguments()[0] ) } ) ).MakeGenericMethod( typeof( long ) );

                    // Picks the Select overload that takes Func<T, TResult>, not the one that also
                    // passes an element index.
                    MethodInfo selectMethodInfo = typeof( Queryable ).GetMethods( BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly ).Single( m1 => m1.Name == "Select"
                                                  && m1.IsGenericMethodDefinition
                                                  && m1.IsStatic == true
                                                  && m1.GetGenericArguments().Length == 2
                                                  && m1.GetParameters().Length == 2
                                                  && m1.ReturnType == typeof( IQueryable<> ).MakeGenericType( m1.GetGenericArguments()[1] )
                                                  && m1.GetParameters().Select( p1 => p1.ParameterType )
                                                     .SequenceEqual( new Type[] { typeof( IQueryable<> ).MakeGenericType(m1.GetGenericArguments()[0]), typeof( Expression<> ).MakeGenericType( typeof( Func<,> ).MakeGenericType( m1.GetGenericArguments()[0], m1.GetGenericArguments()[1] ) ) } ) ).MakeGenericMethod( typeof( T ), typeof( long ) );

                    // Picks the Where overload that takes Func<T, bool>, not the indexed Func<T,
                    // int, bool> one.
                    MethodInfo whereMethodInfo = typeof( Queryable ).GetMethods( BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly ).Single( m1 => m1.Name == "Where"
                                                  && m1.IsGenericMethodDefinition
                                                  && m1.IsStatic == true
                                                  && m1.GetGenericArguments().Length == 1
                                                  && m1.GetParameters().Length == 2
                                                  && m1.ReturnType == typeof( IQueryable<> ).MakeGenericType( m1.GetGenericArguments()[0] )
                                                  && m1.GetParameters().Select( p1 => p1.ParameterType )
                                                     .SequenceEqual( new Type[] { typeof( IQueryable<> ).MakeGenericType(m1.GetGenericArguments()[0]), typeof( Expression<> ).MakeGenericType( typeof( Func<,> ).MakeGenericType( m1.GetGenericArguments()[0], typeof( Boolean ) ) ) } ) ).MakeGenericMethod( typeof( T ) );

                    // Picks the generic GetTable<T>() that takes no arguments, not GetTable(Type).
                    MethodInfo getTableMethodInfo = typeof( DataContext ).GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly ).Single( m1 => m1.Name == "GetTable"
                                                  && m1.IsGenericMethodDefinition
                                                  && m1.IsStatic == false
                                                  && m1.GetGenericArguments().Length == 1
                                                  && m1.GetParameters().Length == 0
                                                  && m1.ReturnType == typeof( Table<> ).MakeGenericType( m1.GetGenericArguments()[0] )
                                                  && m1.GetParameters().Select( p1 => p1.ParameterType )
                                                     .SequenceEqual( new Type[] {} ) ).MakeGenericMethod( typeof( T ) );

                    ParameterExpression param = Expression.Parameter(typeof(T), "obj");

                    // Builds ctx.GetTable<T>().Where(obj => obj.RemoteID == targetRemoteID). The
                    // lambda is quoted so it stays an expression tree that LINQ to SQL can
                    // translate, not a delegate.
                    var whereMethodCall = Expression.Call( null, whereMethodInfo, Expression.Call( ctxParam, getTableMethodInfo ), Expression.Quote( Expression.Lambda<Func<T, bool>>( Expression.Equal( Expression.Property( param, typeof( IWithRemoteID ).GetMethod( "get_RemoteID" ) ), targetRemoteIDParam ), param ) ) );

                    // The Select lambda gets its own parameter so the two lambdas do not share
                    // one.
                    param = Expression.Parameter(typeof(T), "obj");

                    // Adds .Select(obj => obj.LocalID). It reads through the interface getters
                    // because T is only known to implement them.
                    var selectMethodCall = Expression.Call( null, selectMethodInfo, whereMethodCall, Expression.Quote( Expression.Lambda<Func<T, long>>( Expression.Property( param, typeof( IWithLocalID ).GetMethod( "get_LocalID" ) ), param ) ) );

                    // The compiled query is (ctx, remoteID) => ...SingleOrDefault(). It returns 0,
                    // the default long, when no row matches, and throws when several rows share
                    // the remote id.
                    queryFunc = CompiledQuery.Compile(Expression.Lambda<Func<OnBaseDataContext, long, long>>( Expression.Call( null, singleOrDefaultMethodInfo, selectMethodCall ), ctxParam, targetRemoteIDParam ));

                    _findExistingObjectQueries[type] = queryFunc;
                }

                return queryFunc;
            }

            /// <summary>
            /// Creates a query to get the local id ofobject
            /// from the given type and remote id.
            /// </summary>
            /// <typeparam name="T">The database type to query for; type must implement <see cref="IWithRemoteID"/>.</typeparam>
            /// <param name="context">The context in which to run the query.</param>
            /// <param name="remoteID">The remote id of the database object.</param>
            /// <returns>The local id of a local object; 0 if it does not exist.</returns>
            public static long QueryLocalIdFromRemoteId<T>( OnBaseDataContext context, long remoteID ) where T : DisconnectedObject, IWithRemoteID
            {
                var func = FindQueryFunc<T>();

                try
                {
                    return func.Invoke( context, remoteID );
                }
                catch( Exception ex )
                {
                    var targetTable = context.GetTable<T>();

                    // Runs the uncompiled form of the same query and discards its result. The
                    // original exception is rethrown afterwards, unless this query throws first.
                    targetTable.Where( obj => obj.RemoteID == remoteID ).Select( obj => obj.LocalID ).ToList();

                    throw ex;
                }
            }

            /// <summary>
            /// Creates a query to get the local id of a
            /// from the given type and remote id.
            /// </summary>
            /// <param name="context">The context in which to run the query.</param>
            /// <param name="type">The Disconnected database type to query for, class must inherit from <see cref="DisconnectedObject"/>.</param>
            /// <param name="remoteID">The remote id of the database object.</param>
            /// <returns>The local id of a local object; 0 if it does not exist.</returns>
            public static long QueryLocalIdFromRemoteId( OnBaseDataContext context, Type type, long remoteID )
            {
                // GetInterfaces includes interfaces inherited from base types, so only types with
                // no IWithRemoteID at all return 0.
                if( !type.GetInterfaces().Contains( typeof( IWithRemoteID ) ) )
                {
                    return 0;
                }

                Func<OnBaseDataContext, long, long> findQueryFunc = _findExistingObjectQueries[type] as Func<OnBaseDataContext, long, long>;

                if( findQueryFunc == null )
                {
                    // FindQueryFunc<T> has constraints and only a runtime Type is available here.
                    // So a call with that type argument is built, compiled and invoked, and this
                    // happens on every cache miss.
                    findQueryFunc = Expression.Lambda<Func<Func<OnBaseDataContext, long, long>>>( Expression.Call( typeof( RemoteObjectResolver.CompiledQueries ), "FindQueryFunc", new Type[] { type } ) ).Compile().Invoke();
                }

                return findQueryFunc.Invoke( context, remoteID );
            }

            private static Cache _findExistingObjectQueries = new Cache();
        }
    }
}
