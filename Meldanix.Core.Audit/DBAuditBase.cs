using System;
using System.Collections.Generic;
using System.Text;
using FenteLor;
using Meldanix.Data;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using System.Diagnostics.Contracts;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using System.Runtime.Caching;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// This class may be used as the parent of all persisted audit logging objects.
    /// </summary>
    /// <typeparam name="T">A Meldanix.Data.DataObject which is the base classs of all data
    /// structure classes in the OnBase DataSource Object Model.  </typeparam>
    /// <remarks>
    /// The purpose of this class is to allow the code necessary to log audit items to the database
    /// while allowing a stong type in all subclasses.  There has been no included functionality
    /// where this class would have to have knowledge of the type that it is working with.</remarks>
    public abstract class DBAuditBase<T> : ICoreSessionState, IDatasourceState, IDBAudit where T : DataObject,
        new()
    {
        #region Member variables
        /// <summary>
        /// A const default, so every entry is saved with the zero severity value.
        /// </summary>
        private const AuditSeverity _severityFlag = default(AuditSeverity);

        private AuditTraceLevel _traceLevel;

        private AuditLogger _auditEntry;
        #endregion Member variables
        #region Public interface

        #region Properties

        #region Session Property

        public Session Session { get; set; }

        #region SessionObject Property

        /// <see cref="Meldanix.Data.Legacy.ISessionState.SessionObject"/>
        public object SessionObject
        {
            get
            {
                return Session;
            }
            set
            {
                // A non-Session value becomes null, and the data source name is then used instead.
                Session = value as Session;
            }
        }
        #endregion
        #endregion Session Property

        #region DataSourceName Property

        public string DataSourceName { get; set; }
        #endregion DataSourceName Property

        #region IntegerParam Property

        public long IntegerParam { get; set; }
        #endregion IntegerParam Property

        #region StringParam Property

        public string StringParam
        {
            get
            {
                return _stringParam;
            }
            set
            {
                _stringParam = value;
            }
        }
        #endregion StringParam Property

        #region Severity Property

        private AuditSeverity Severity
        {
            get { return _severityFlag; }
        }
        #endregion Severity Property

        #region TraceLevel Property
        /// <summary>
        /// Gets or sets the trace level of the entry. This property is used to
        /// control the relative "verbosity" of the log entries. Good candidates
        /// for being the "extra" logs are entries that could be generated at a
        /// high throughput, such as per-object operations. Critical errors
        /// should be made to log at the highest trace level.
        /// </summary>
        public AuditTraceLevel TraceLevel
        {
            get { return _traceLevel; }
            set { _traceLevel = value; }
        }
        #endregion TraceLevel Property

        #region CustomMessage Property

        public string CustomMessage
        {
            get { return _customMessage; }
            set { _customMessage = value; }
        }
        #endregion CustomMessage Property

        #region AuditLogger

        /// <summary>
        /// AuditLogger used for log creation.
        /// </summary>
        public AuditLogger AuditLogger
        {
            get
            {
                return _auditEntry;
            }
            
            set
            {
                _auditEntry = value;
            }
        }
        #endregion AuditLogger
        #endregion Properties

        #region Save Methods
        public void Save()
		{
            // The session's data source is preferred; DataSourceName is used only when there is no
            // session.
            DatabaseContext dbc = new DatabaseContext(this.Session != null ? this.Session.DataSourceName : this.DataSourceName);
            this.Save(dbc);
		}

        public void Save(DatabaseContext dbc)
        {
            if (TraceLevel > SystemProperties.GetSystemProperties(this.Session != null ? this.Session.DataSourceName : this.DataSourceName).TraceCutoff)
                return;

            // This fills the columns and runs OnBeforeSave before the logger is created or reused.
            this.SetDBFields();

            // The logger is built once per entry and its save delegate keeps the first dbc, so a
            // later Save with a different context still inserts through the first one.
            if (_auditEntry == null)
            {
                _auditEntry = new AuditLogger(Logger.AuditLogger.Logger);
                _auditEntry.SaveMessage = m => save(dbc);
                _auditEntry.PopulateAuditMessage = DataObjectToDictionary;
            }

            // Inserting happens through the SaveMessage delegate, which calls save, not directly
            // here.
            _auditEntry.WriteSuccess(_auditEntry.CreateAuditMessage(DataObject));
        }
        
        #endregion Save Methods

        #region ServerLogLocale Property
        protected System.Globalization.CultureInfo ServerLogLocale
        {
            get { return SystemProperties.GetSystemProperties(this.Session != null ? this.Session.DataSourceName : this.DataSourceName).ServerLogLocale; }
        }
        #endregion

        #region Overridables

        /// <summary>
        /// Called prior to save actions allows subclasses to control when operations should occur and peform other setup.
        /// </summary>
        protected virtual void OnBeforeSave()
        {
        }

        /// <summary>
        /// Allows subclasses to control save operations.
        /// </summary>
        protected virtual void OnAfterSave()
        {
        }
        #endregion Overridables

        #region WorkstationID property

        protected abstract long WorkstationId
        {
            set;
        }
        #endregion WorkstationID Property

        #region UserID Property

        protected abstract long UserId
        {
            set;
        }
        #endregion UserID Property

        #region LogTime Property

        protected abstract DateTime LogTime
        {
            set;
        }
        #endregion LogTime Property

        #region DataObject Property

        protected T DataObject
        {
            get { return _dataobject; }
            set { _dataobject = value; }
        }
        #endregion DataObject Property

        #region Action Property

        protected abstract long Action
        {
            get;
            set;
        }
        #endregion Action Property

        #region SubAction Property

        protected abstract long SubAction
        {
            get;
            set;
        }
        #endregion SubAction Property

        #region SeverityFlag Property

        protected abstract long SeverityFlag
        {
            set;
        }
        #endregion SeverityFlag Property

        #region TraceLvl Property

        protected abstract long TraceLvl
        {
            set;
        }
        #endregion TraceLvl Property

        #region FormatW

        /// <summary>
        /// Format the provided string, including truncation if necessary for message longer than 200 characters.
        /// </summary>
        /// <param name="format">The message stub.</param>
        /// <param name="args">Arguments; key-value pairs.</param>
        /// <returns>Formatted audit message.</returns>
        protected string FormatWAbbrev(string format, params object[] args)
        {
            format = getFormatString(format);

            string message = String.Format(format, args);

            // limit is how many characters are over 200; the args alternate value and bool, where
            // the bool marks the value as allowed to shorten.
            int limit = message.Length - 200;
            int abbrevlength = 0;
            int noabbrevargs = 0;

            if(limit > 0)
            {
                for(int i = 0; i < args.Length; i = i + 2)
                {
                    if((bool) args[i + 1])
                    {
                        abbrevlength = abbrevlength + args[i].ToString().Length;
                        noabbrevargs = noabbrevargs + 1;
                    }
                }

                if(noabbrevargs == 0)
                    return message;

                // Each shortenable value gets an even share of the room left, for example 300
                // shortenable characters over 3 values with 60 too many gives (300-60)/3 = 80.
                long toabbrev = (abbrevlength - limit) / noabbrevargs;

                for(int i = 0; i < args.Length; i = i + 2)
                {
                    if((bool) args[i + 1])
                    {
                        string val = args[i].ToString();

                        // Values already within the share are dropped from shortening and their
                        // room goes to the rest.
                        if(val.Length <= toabbrev)
                        {
                            args[i + 1] = false;
                            abbrevlength = abbrevlength - val.Length;
                            noabbrevargs--;
                        }
                    }
                }

                // The share is computed again with only the values that still need shortening.
                toabbrev = (abbrevlength - limit) / noabbrevargs;

                for(int i = 0; i < args.Length; i = i + 2)
                {
                    if((bool) args[i + 1])
                    {
                        string val = args[i].ToString();

                        if(val.Length > toabbrev)
                        {
                            // Shortening only happens when the share leaves room for "..."; each
                            // value is then cut to 200 characters or fewer.
                            if(toabbrev - 3 > 0)
                            {
                                val = val.Substring(0, (int) toabbrev - 3) + "...";
                            }

                            if(val.Length > 200)
                                val = val.Substring(0, 200);

                            args[i] = val;
                        }
                    }
                }
                // Formatted again with the shortened values; the result can still be over 200
                // because the fixed text is never cut.
                message = String.Format(format, args);
            }
            return message;
        }
        #endregion

        #region SaveList

        /// <summary>
        /// Saves a list of audit log entries. 
        /// </summary>
        /// <param name="entryList">The audit log entries.</param>
        /// <param name="dataSourceName">The data source where the entries are being saved.</param>
        /// <remarks>This version of save is more efficent when adding multiple audit logs.</remarks>
        public static void SaveList(IEnumerable<DBAuditBase<T>> entryList, string dataSourceName)
        {
            DatabaseContext dbc = new DatabaseContext(dataSourceName);
            // One context is shared for all entries; an exception stops the rest of the list from
            // saving.
            foreach (DBAuditBase<T> d in entryList)
            {
                d.Save(dbc);
            }
        }

        private void save(DatabaseContext d)
        {
            d.Insert<T>(DataObject);
            // OnAfterSave runs only after the insert returns.
            this.OnAfterSave();
        }
        #endregion
        #endregion Public interface

        #region Private implementation
        private string _stringParam = String.Empty;

        private string _customMessage = String.Empty;

        private T _dataobject = new T();

        #region SetDBFields
        /// <summary>
        /// Entries above the trace cutoff return here with no fields set, and Save does not write
        /// the entry.
        /// </summary>
        private void SetDBFields()
        {
            //If we're not supposed to log this message (based upon severity and/or tracelvl determinations)
            //then return.
            if (TraceLevel > SystemProperties.GetSystemProperties(this.Session != null ? this.Session.DataSourceName : this.DataSourceName).TraceCutoff)
                return;

            //set severity fields
            this.SeverityFlag = Convert.ToInt64(Severity);
            this.TraceLvl = Convert.ToInt64(TraceLevel);

            Workstation register = null;
            Exception ex = null;

            // A failure looking up user or workstation is held back so the time and OnBeforeSave
            // still run before it is thrown.
            try
            {
                if(this.Session != null && this.Session.User != null)
                {
                    UserId = this.Session.User.ID;
                    register = this.Session.Workstation;
                }

                if(register == null)
                {
                    register = DataSource.GetWorkstation(this.Session != null ? this.Session.DataSourceName : this.DataSourceName);
                }
            }
            catch(Exception e)
            {
                ex = e;
            }

            // 101 is used as the workstation when none can be found.
            WorkstationId = register != null ? register.ID : 101;

            LogTime = DataSource.GetDataSourceTime(this.Session != null ? this.Session.DataSourceName : this.DataSourceName);

            OnBeforeSave();

            if(ex != null)
            {
                // Thrown after the row has been filled, so Save stops before anything is inserted.
                throw ex;
            }
        }
        #endregion SetDBFields


        /// <summary>
        /// Given an audit message where we do not know the backing object's
        /// schema and are to write audit specific data, create a ColumnValue
        /// dictionary.
        /// </summary>
        /// <param name="message">Messsage instance to populate</param>
        /// <param name="o">Data object (assumed to be a T)</param>
        private void DataObjectToDictionary(AuditMessage message, object o)
        {
            // The cast runs before the null check, but a null o casts to null without error; the
            // columns are then read from this entry's DataObject, not from o.
            var dataObject = (T)o;

            if (o != null)
            {
                foreach (var value in DataObject.ColumnValues)
                {
                    message[value.ColumnName] = value.Value;
                }
            }
        }
        #endregion Private implementation

        /// <summary>
        /// Gets a format string whose placeholder indexes are doubled.
        /// </summary>
        private string getFormatString(string format)
        {
            try
            {
                // Each placeholder index is doubled because FormatWAbbrev passes args as value and
                // flag pairs, for example "{1}" becomes "{2}".
                StringBuilder sb = new StringBuilder(format.Length);
                int pos = 0;
                while (pos < format.Length)
                {
                    char ch = format[pos];
                    if ('{' == ch)
                    {
                        int closebracepos = format.IndexOf('}', pos + 1);
                        // Only a plain index is supported; alignment or format text after the
                        // index, or a missing '}', makes the parse fail and throws
                        // FormatException.
                        long argIndex = Convert.ToInt64(format.Substring(pos + 1, closebracepos - pos - 1));
                        sb.Append('{');
                        sb.Append(argIndex * 2);
                        sb.Append('}');
                        pos = closebracepos + 1;
                    }
                    else
                    {
                        sb.Append(ch);
                        ++pos;
                    }
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                /*
                * Doing this allows the logger to see the exception, and
                * also to throw a new, helpful exception.
                */
                Logger.ILogger.LogWithProfile(LogLevel.Error, "OnBase", ex.ToString());
                throw new FormatException("Invalid format string.", ex);
            }
        }
    }
}
