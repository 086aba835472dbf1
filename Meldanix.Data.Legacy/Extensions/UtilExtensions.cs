using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Data.Legacy.Extensions
{
    /// <summary>
    /// Provides useful extensions on legacy data objects.
    /// </summary>
    [Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data")]
    public static class UtilExtensions
    {
        /// <summary>
        /// Casts a <see cref="DataObjectList{T}"/> as a collection using the type provided.
        /// T must inherit from <see cref="DataObjectContainer{T}"/>
        /// </summary>
        /// <typeparam name="TData">Type matching the parameter of the owning
        /// <see cref="DataObjectList{T}"/>.</typeparam>
        /// <typeparam name="TBusiness">Type that inherits from <see cref="DataObjectContainer{T}"/>.</typeparam>
        /// <param name="list"><see cref="DataObjectList{T}"/> to cast.</param>
        /// <returns><see cref="IEnumerable{T}"/> of returned type.</returns>
		[Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data")]
		public static IEnumerable<TBusiness> As<TData,TBusiness>(this DataObjectList<TData> list)
			where TData : DataObject, IDataLoadable, IDataState, new()
            where TBusiness : DataObjectContainer<TData>, new()
        {
			return list.Select(d => new TBusiness { dataObject = d });
		}

        /// <summary>
        /// Casts a <see cref="DataObject"/> as the provided type.
        /// T must inherit from <see cref="DataObjectContainer{T}"/>
        /// </summary>
        /// <typeparam name="TData">Type that the <see cref="DataObject"/> implements.</typeparam>
        /// <typeparam name="TBusiness">Type that inherits from <see cref="DataObjectContainer{T}"/>.</typeparam>
        /// <param name="dataObject"><see cref="DataObject"/> to cast.</param>
        /// <returns>Type that inherits from <see cref="DataObjectContainer{T}"/></returns>
		[Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data")]
		public static TBusiness As<TData,TBusiness>(this TData dataObject) 
			where TData : DataObject, IDataLoadable, IDataState, new()
            where TBusiness : DataObjectContainer<TData>, new()
		{
			return new TBusiness { dataObject = dataObject };
        }

        /// <summary>
        /// Casts a <see cref="DataObjectContainer{T}"/> to it's <see cref="DataObject"/> implementation.
        /// </summary>
        /// <typeparam name="TBusiness">Type that inherits from <see cref="DataObjectContainer{T}"/>.</typeparam>
        /// <typeparam name="TDataObject">The containers implemented <see cref="DataObject"/>.</typeparam>
        /// <param name="container">The container to cast.</param>
        /// <returns>Type that implements <see cref="DataObject"/>.</returns>
        public static TDataObject As<TBusiness,TDataObject>(this DataObjectContainer<TDataObject> container)
            where TBusiness : DataObjectContainer<TDataObject>, new()
            where TDataObject : DataObject, new()
        {
            // Returns the container's dataObject as held; no new object is created. TBusiness
            // appears only in the constraints and cannot be inferred, so callers must name both
            // type arguments. A null container throws NullReferenceException here.
            return container.dataObject;
        }

        /// <summary>
        /// The <see cref="DataObject"/> that a <see cref="DataObjectContainer{T}"/> holds, as held;
        /// the form of the cast above for callers that name only the data object type.
        /// </summary>
        /// <typeparam name="TDataObject">The container's <see cref="DataObject"/> type.</typeparam>
        /// <param name="container">The container to cast.</param>
        public static TDataObject As<TDataObject>(this DataObjectContainer<TDataObject> container)
            where TDataObject : DataObject, new()
        {
            return container.dataObject;
        }

        /// <summary>
        /// Wraps a <see cref="DataObject"/> in a new container of the given type; the form of the
        /// cast above for callers that name only the container type. The container holds the data
        /// object itself, not a copy.
        /// </summary>
        /// <typeparam name="TBusiness">Type that inherits from <see cref="DataObjectContainer{T}"/>
        /// of the data object's type.</typeparam>
        /// <param name="dataObject"><see cref="DataObject"/> to wrap.</param>
        public static TBusiness As<TBusiness>(this DataObject dataObject)
            where TBusiness : DataObjectContainerBase, new()
        {
            return new TBusiness { baseDataObject = dataObject };
        }

		/// <summary>
         /// Executes a provided action on every item in a collection after it is cast to the proper type.
         /// </summary>
         /// <typeparam name="TData">Type matching the parameter of the result of the previous query.</typeparam>
         /// <typeparam name="TBusiness">Type that inherits from <see cref="DataObjectContainer{T}"/>.</typeparam>
         /// <param name="list"><see cref="IEnumerable{T}"/> that contains the results of the previous query.</param>
         /// <param name="action"><see cref="LoadAction{T1,T2}"/> that executes the provided action on every item.</param>
         /// <returns><see cref="IEnumerable{T}"/> the results of the query with type promotion and the provided action executed.</returns>
		[Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data")]
		public static IEnumerable<TBusiness> As<TData, TBusiness>(this IEnumerable<TData> list, LoadAction<TData, TBusiness> action)
			where TData : DataObject, IDataLoadable, IDataState, new()
            where TBusiness : DataObjectContainer<TData>, new()
        {
			return list.Select(d => { var business = new TBusiness { dataObject = d }; action(d, business); return business; });
		}

		/// <summary>
		/// Executes a provided action on every item in a collection after it is cast to the proper type.
		/// </summary>
		/// <typeparam name="TData">Type matching the parameter of the result of the previous query.</typeparam>
		/// <typeparam name="TBusiness">Type that inherits from <see cref="DataObjectContainer{T}"/>.</typeparam>
		/// <param name="list"><see cref="IEnumerable{T}"/> that contains the results of the previous query.</param>
		/// <param name="action"><see cref="LoadAction{T}"/> that executes the provided action on every item.</param>
		/// <returns><see cref="IEnumerable{T}"/> the results of the query with type promotion and the provided action executed.</returns>
		[Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data")]
		public static IEnumerable<TBusiness> As<TData, TBusiness>(this IEnumerable<TData> list, LoadAction<TBusiness> action)
			where TData : DataObject, IDataLoadable, IDataState, new()
			where TBusiness : DataObjectContainer<TData>, new()
		{
			return list.Select(d => { var business = new TBusiness { dataObject = d }; action(business); return business; });
		}

		/// <summary>
		/// Casts a <see cref="AggregateDataObject"/> as a collection using the type provided.
		/// T must inherit from <see cref="DataObjectContainer{T}"/>
		/// </summary>
		/// <typeparam name="TData">Type matching the parameter of the owning
		/// <see cref="AggregateDataObject"/>.</typeparam>
		/// <typeparam name="TBusiness">Type that inherits from <see cref="DataObjectContainer{T}"/>.</typeparam>
		/// <returns><see cref="IEnumerable{T}"/> of returned type.</returns>
		[Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data")]
		public static IEnumerable<TBusiness> As<TData, TBusiness>(this IEnumerable<AggregateDataObject> list)
			where TData : DataObject, new()
			where TBusiness : DataObjectContainer<TData>, new()
		{
			return list.Select(d=> { return new TBusiness { dataObject = d.GetDataObject<TData>() }; });
		}

		/// <summary>
		/// Executes a provided <see cref="LoadAction{T1,T2}"/> on every <see cref="AggregateDataObject"/>
		/// using the proper type.
		/// </summary>
		/// <typeparam name="TData">Type matching the parameter of the result of the previous query.</typeparam>
		/// <typeparam name="TBusiness">Type that inherits from <see cref="DataObjectContainer{T}"/>.</typeparam>
		/// <param name="list"><see cref="IEnumerable{T}"/> that contains the results of the previous query.</param>
		/// <param name="action"><see cref="LoadAction{T1,T2}"/> that executes the provided action on every item.</param>
		/// <returns><see cref="IEnumerable{T}"/> the results of the query with type promotion and the provided
		/// action executed.</returns>
		[Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data")]
		public static IEnumerable<TBusiness> As<TData, TBusiness>(this IEnumerable<AggregateDataObject> list, LoadAction<AggregateDataObject, TBusiness> action)
			where TData : DataObject, new()
			where TBusiness : DataObjectContainer<TData>, new()
		{
			return list.Select(d => { var business = new TBusiness { dataObject = d.GetDataObject<TData>() }; action(d, business); return business; });
		}

		/// <summary>
		/// Executes a provided action on every item in a collection after it is cast to the proper type.
		/// </summary>
		/// <typeparam name="TData">Type matching the parameter of the result of the previous query.</typeparam>
		/// <typeparam name="TBusiness">Type that inherits from <see cref="DataObjectContainer{T}"/>.</typeparam>
		/// <param name="list"><see cref="IEnumerable{T}"/> that contains the results of the previous query.</param>
		/// <param name="action"><see cref="LoadAction{T}"/> that executes the provided action on every item.</param>
		/// <returns><see cref="IEnumerable{T}"/> the results of the query with type promotion and the provided action executed.</returns>
		[Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data")]
		public static IEnumerable<TBusiness> As<TData, TBusiness>(this IEnumerable<AggregateDataObject> list, LoadAction<TBusiness> action)
			where TData : DataObject, new()
			where TBusiness : DataObjectContainer<TData>, new()
		{
			return list.Select(d => { var business = new TBusiness { dataObject = d.GetDataObject<TData>() }; action(business); return business; });
		}

		/// <summary>
		/// Casts a single <see cref="AggregateDataObject"/> to the specified
		/// business object type, and applies the provided load action to it.
		/// </summary>
		/// <typeparam name="TData">The type used to retrieve the single <see cref="DataObject"/> from the
		/// <see cref="AggregateDataObject"/>.</typeparam>
		/// <typeparam name="TBusiness">The result type. TData will be cast to this type.</typeparam>
		/// <param name="ado">The <see cref="AggregateDataObject"/> to convert.</param>
		/// <param name="action">The load action to apply to the result.</param>
		[Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data")]
		public static TBusiness As<TData, TBusiness>(this AggregateDataObject ado, LoadAction<AggregateDataObject, TBusiness> action)
			where TData : DataObject, new()
			where TBusiness : DataObjectContainer<TData>, new()
		{
			Guard.VerifyArgumentNotNull(ado);
			Guard.VerifyArgumentNotNull(action);
			var item = new TBusiness { dataObject = ado.GetDataObject<TData>() }; action(ado, item);
			return item;
		}
		/// <summary>
		/// Casts a single <see cref="AggregateDataObject"/> to the specified
		/// business object type, and applies the provided action to it.
		/// </summary>
		/// <typeparam name="TData">The type used to retrieve the single <see cref="DataObject"/> from the
		/// <see cref="AggregateDataObject"/>.</typeparam>
		/// <typeparam name="TBusiness">The result type. TData will be cast to this type.</typeparam>
		/// <param name="ado">The <see cref="AggregateDataObject"/> to convert.</param>
		/// <param name="action">The load action to apply to the result.</param>
		[Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data")]
		public static TBusiness As<TData, TBusiness>(this AggregateDataObject ado, LoadAction<TBusiness> action)
			where TData : DataObject, new()
			where TBusiness : DataObjectContainer<TData>, new()
		{
			Guard.VerifyArgumentNotNull(ado);
			Guard.VerifyArgumentNotNull(action);
			var item = new TBusiness { dataObject = ado.GetDataObject<TData>() }; action(item);
			return item;
		}
	}
}
