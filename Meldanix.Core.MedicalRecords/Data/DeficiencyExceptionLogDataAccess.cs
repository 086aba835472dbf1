using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords.Data
{
    using Meldanix.Data.Legacy;
    using FenteLor;

    /// <summary>
    /// The DeficiencyExceptionLogDataAccess Data Access class provides data access methods 
    /// for the deficiency exception log table which is used to keep histoy of where 
    /// on the chart a dictation should be archived going forward
    /// </summary>
    internal class DeficiencyExceptionLogDataAccess : DataAccessBase
    {
        #region Private Instance Fields

        /// <summary>
        /// Stays null when built from a data source name alone, and operations then get no session
        /// object.
        /// </summary>
        private Session _session;

        #endregion Private Instance Fields

        #region Public Instance Constructors

        /// <summary>
        /// This is the DeficiencyExceptionLog Access constructor.
        /// </summary>
        /// <param name="datasourceName">Database source name</param>
        public DeficiencyExceptionLogDataAccess(string datasourceName)
            : base(datasourceName) { }

        /// <summary>
        /// This is the DeficiencyExceptionLog Access constructor.
        /// </summary>
        /// <param name="session"></param>
        public DeficiencyExceptionLogDataAccess(Session session)
            : base(session.DataSourceName)
        {
            // The base constructor reads the session's data source name, so a null session throws
            // first.
            _session = session;
        }

        #endregion Public Instance Constructors
        
        #region Protected Properties
        
        /// <summary>
        /// This gets/sets the SessionObject. We implement this method so we can
        /// create the datacontext with this sessions state.
        /// </summary>
        protected Session Session { get { return _session; } }

        #endregion Protected Properties
        #region Public Instance Methods

        /// <summary>
        /// This deletes the deficiency exception log
        /// </summary>
        /// <param name="dictation">chart deficiency object</param>
        internal void Delete(ChartDeficiency dictation)
        {
            // get criteria
            WhereClause criteria = new WhereClause();
            // Deletes every log matching chart, item type, physician and procedure date, so more
            // than one row can go.
            criteria.Add(FenteLor.deficiencyexcept.Columns.CHTNUM, dictation.ChartID);
            criteria.Add(FenteLor.deficiencyexcept.Columns.ITEMTYPENUM, dictation.DocumentTypeID);
            criteria.Add(FenteLor.deficiencyexcept.Columns.PHYSUSERNUM, dictation.PhysicianAssignedID);
            criteria.Add(FenteLor.deficiencyexcept.Columns.PROCEDUREDATE, dictation.ProcedureDate);

            // Each call uses a new data operation, so the session is attached through
            // OnSessionAttach.
            NewDataOperation().Delete<DeficiencyExceptionLog>(criteria);
        }

        /// <summary>
        /// This deletes the Deficiency Exception Log
        /// </summary>
        /// <param name="log">Deficiency Exception Log</param>
        internal void Delete(DeficiencyExceptionLog log)
        {
            // Deletes by the log object's own key.
            NewDataOperation().Delete<DeficiencyExceptionLog>(log);
        }

        /// <summary>
        /// This saves the Deficiency Exception Log
        /// </summary>
        /// <param name="log">Deficiency Exception Log</param>
        internal void Insert(DeficiencyExceptionLog log)
        {
            NewDataOperation().Insert<DeficiencyExceptionLog>(log);
        }

        /// <summary>
        /// This saves the Deficiency Exception Log
        /// </summary>
        /// <param name="log">Deficiency Exception Log</param>
        internal void Save(DeficiencyExceptionLog log)
        {
            // Uses the base class Save, which chooses between insert and update.
            Save<DeficiencyExceptionLog>(log);
        }

        /// <summary>
        /// This updates the Deficiency Exception Log
        /// </summary>
        /// <param name="log">Deficiency Exception Log</param>
        internal void Update(DeficiencyExceptionLog log)
        {
            NewDataOperation().Update<DeficiencyExceptionLog>(log);
        }
        
        #endregion Public Instance Methods
        
        #region Private Instance Methods

        /// <summary>
        /// Log attachment.
        /// </summary>
        /// <param name="obj">a <see cref="DataOperation" />.</param>
        protected internal override void OnSessionAttach(Meldanix.Data.Legacy.ISessionState obj)
        {
            // Only attaches when a session was supplied.
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }

        #endregion Private Instance Methods
    }
}
