/*
 * Extension helpers on DatabaseContext run a query with positional parameters and turn its rows
 * into data objects. Rows come back either as raw typed objects or wrapped in
 * PlatterManagementDataObject subclasses. The wrapping overloads first read the raw rows, then
 * build each wrapper through CreateNew.
 */
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;

namespace Meldanix.PlatterManagement.DataAccess.Extensions
{
    public static class DataAccessExtensions
    {
        /// <summary>
        /// Reads every returned row as the given data object type, in result order.
        /// </summary>
        public static List<PlatterManagementDataObject> ExecuteList<PlatterManagementDataObject>(this DatabaseContext dbContext, IQuery query, params object[] parameters)
            where PlatterManagementDataObject : DataObject, new()
        {
            return dbContext.Execute(query, parameters)
                .GetDataObjectList<PlatterManagementDataObject>();
        }

        public static List<TOuter> ExecuteListAs<TInner, TOuter>(this DatabaseContext dbContext, IQuery query, params object[] parameters)
            where TInner : DataObject, new()
            where TOuter : PlatterManagementDataObject<TInner>
        {
            // Each raw row goes to CreateNew and the result is cast with as, so a wrapper of the
            // wrong type comes back null.
            return ExecuteList<TInner>(dbContext, query, parameters)
                .ConvertAll(o => new PlatterManagementDataObject<TOuter>().CreateNew<PlatterManagementDataObject<TInner>>(o) as TOuter);
        }

        public static TOuter ExecuteAs<TInner, TOuter>(this DatabaseContext dbContext, IQuery query, params object[] parameters)
            where TInner : DataObject, new()
            where TOuter : PlatterManagementDataObject<TInner>
        {
            TInner result = dbContext.Execute(query, parameters).GetSingleDataObject<TInner>();
            return new PlatterManagementDataObject<TOuter>().CreateNew<PlatterManagementDataObject<TInner>>(result) as TOuter;
        }

        /// <summary>
        /// Callers in this document treat a null result as no matching row.
        /// </summary>
        public static TDataObject ExecuteAs<TDataObject>(this DatabaseContext dbContext, IQuery query, params object[] parameters)
            where TDataObject : DataObject, new()
        {
            return dbContext.Execute(query, parameters).GetSingleDataObject<TDataObject>();
        }

    }
}
