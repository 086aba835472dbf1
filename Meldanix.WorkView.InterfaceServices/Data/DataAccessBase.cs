/*
 * Shared plumbing for data access classes, in two layers. The non-generic base opens a new
 * DatabaseContext on each call, reads the database clock and looks up database properties. The
 * generic base adds guarded insert, update and delete for one DataObject type. Inserts and updates
 * come in three forms: through a data object container, through a data source name, or through a
 * DatabaseContext the caller supplies. The first two go to the command data access given to the
 * constructor, and the third lets several changes run on the caller's one context.
 */
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Database;
using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.InterfaceServices.Data
{
    public class DataAccessBase
    {
        public DataAccessBase()
        {
        }

        /// <summary>
        /// Each call creates a separate context, and no context is stored or shared between calls.
        /// </summary>
        public DatabaseContext GetNewDatabaseContext(string dataSourceName)
        {
            return new DatabaseContext(dataSourceName);
        }

        public DateTime GetDatabaseTime(string dataSourceName)
        {
            // Converts the database's DateTimeOffset to this machine's local time zone. The
            // instant comes from the database, but it is expressed in local time.
            return GetNewDatabaseContext(dataSourceName).GetDatabaseDateTimeOffset().LocalDateTime;
        }

        public DatabaseProperties GetDatabaseProperties(string dataSourceName)
        {
            // Delegates to the static DatabasePropertiesCache, keyed by data source name.
            return DatabasePropertiesCache.GetDatabaseProperties(dataSourceName);
        }
    }

    /// <summary>
    /// T fixes the row type that Insert, Update and Delete act on, and it must have a parameterless
    /// constructor.
    /// </summary>
    internal abstract class DataAccessBase<T> : DataAccessBase
        where T : DataObject, new()
    {
        #region Fields

        private readonly Meldanix.WorkView.Data.IDBCommandDataAccess _dbCommandDataAccess;

        #endregion


        #region Constructors

        protected DataAccessBase(Meldanix.WorkView.Data.IDBCommandDataAccess dbCommandDataAccess)
        {
            // Fails at construction, so no later method can reach a null command data access.
            Guard.VerifyArgumentNotNull(dbCommandDataAccess, nameof(dbCommandDataAccess));

            _dbCommandDataAccess = dbCommandDataAccess;
        }

        #endregion


        #region Protected Member Access

        protected Meldanix.WorkView.Data.IDBCommandDataAccess DBCommandDataAccess
        {
            get { return _dbCommandDataAccess; }
        }

        #endregion


        #region Public Methods

        public virtual void Insert(Meldanix.WorkView.IDataObjectContainer<T> dObjContainer)
        {
            Guard.VerifyArgumentNotNull(dObjContainer, nameof(dObjContainer));

            _dbCommandDataAccess.Insert(dObjContainer);
        }

        public virtual void Insert(string dataSourceName, T dObj)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dObj, nameof(dObj));

            _dbCommandDataAccess.Insert(dataSourceName, dObj);
        }

        /// <summary>
        /// Not virtual, so subclass overrides of the other Insert overloads do not apply to inserts
        /// made through a caller's context.
        /// </summary>
        public void Insert(DatabaseContext context, T dObj)
        {
            Guard.VerifyArgumentNotNull(dObj, nameof(dObj));

            context.Insert(dObj);
        }

        public virtual void Update(Meldanix.WorkView.IDataObjectContainer<T> dObjContainer)
        {
            Guard.VerifyArgumentNotNull(dObjContainer, nameof(dObjContainer));

            _dbCommandDataAccess.Update(dObjContainer);
        }

        public virtual void Update(string dataSourceName, T dObj)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dObj, nameof(dObj));

            _dbCommandDataAccess.Update(dataSourceName, dObj);
        }

        /// <summary>
        /// Like the context-based Insert, this is not virtual and runs directly on the caller's
        /// context.
        /// </summary>
        public void Update(DatabaseContext context, T dObj)
        {
            Guard.VerifyArgumentNotNull(dObj, nameof(dObj));

            context.Update(dObj);
        }

        public virtual void Delete(string dataSourceName, long id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // An id of zero is rejected before any database call.
            Guard.VerifyArgumentNotZero(id, nameof(id));

            _dbCommandDataAccess.Delete<T>(dataSourceName, id);
        }

        #endregion
    }
}
