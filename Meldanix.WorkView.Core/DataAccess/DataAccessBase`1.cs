/*
 * Generic base for data access over one data object type T, which must have a parameterless
 * constructor. The container and data-source-name overloads of Insert, Update and Delete hand the
 * work to the injected IDBCommandDataAccess. The DatabaseContext overloads call the given context
 * directly, so the caller decides which context the write runs on.
 */
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.WorkView.Data;
using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    abstract class DataAccessBase<T> : DataAccessBase where T : DataObject, new()
    {
        private readonly IDBCommandDataAccess _dbCommandDataAccess;

        /// <summary>
        /// A null command helper is rejected here, so every delegating method can use it without
        /// checking.
        /// </summary>
        protected DataAccessBase(IDBCommandDataAccess dbCommandDataAccess)
        {
            Guard.VerifyArgumentNotNull(dbCommandDataAccess, nameof(dbCommandDataAccess));
            _dbCommandDataAccess = dbCommandDataAccess;
        }

        protected IDBCommandDataAccess DBCommandDataAccess
        {
            get { return _dbCommandDataAccess; }
        }


        public virtual void Insert(IDataObjectContainer<T> dObjContainer)
        {
            Guard.VerifyArgumentNotNull(dObjContainer, nameof(dObjContainer));
            _dbCommandDataAccess.Insert<T>(dObjContainer);
        }

        public virtual void Insert(string dataSourceName, T dObj)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dObj, nameof(dObj));
            _dbCommandDataAccess.Insert<T>(dataSourceName, dObj);
        }


        /// <summary>
        /// This overload and the context overload of Update are not virtual. Subclasses can
        /// override only the delegating overloads.
        /// </summary>
        public void Insert(DatabaseContext context, T dObj)
        {
            Guard.VerifyArgumentNotNull(dObj, nameof(dObj));
            context.Insert(dObj);
        }

        public virtual void Update(IDataObjectContainer<T> dObjContainer)
        {
            Guard.VerifyArgumentNotNull(dObjContainer, nameof(dObjContainer));
            _dbCommandDataAccess.Update<T>(dObjContainer);
        }

        public virtual void Update(string dataSourceName, T dObj)
        {
            // Both arguments are checked before anything is written, so a bad call leaves the
            // database untouched.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dObj, nameof(dObj));

            _dbCommandDataAccess.Update<T>(dataSourceName, dObj);
        }

        public void Update(DatabaseContext context, T dObj)
        {
            Guard.VerifyArgumentNotNull(dObj, nameof(dObj));

            context.Update(dObj);
        }

        public virtual void Delete(string dataSourceName, Int64 id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // An id of 0 is rejected before the delete is handed on.
            Guard.VerifyArgumentNotZero(id, nameof(id));

            _dbCommandDataAccess.Delete<T>(dataSourceName, id);
        }
    }
}
