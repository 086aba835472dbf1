/*
 * Wraps one rmunityscript row as an IUnityScript for a given data source. The enum-typed
 * properties cast to and from the row's long columns, and DatabaseColumn attributes tie each
 * mapped property to its column name. Name and the fallback operation ID are not in the row; they
 * come from the injected data access, keyed by ProjectID. The constructor checks its data source
 * name and data access before storing them.
 */
using Schema = FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using System;
using System.Linq;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Script record whose typed properties read and write the underlying rmunityscript columns
    /// directly.
    /// </summary>
    public class UnityScript : BasicDataObjectContainer<Schema.rmunityscript>, IUnityScript
    {
        /// <summary>
        /// Used only for the lookups keyed by ProjectID; the row itself is read and written through
        /// DataObject.
        /// </summary>
        private readonly IUnityScriptDataAccess _unityScriptDataAccess;
        /// <summary>
        /// Backing cache for Name; null means it is not yet loaded or the lookup returned null.
        /// </summary>
        private string _name;

        public string DataSourceName
        {
            get;
            private set;
        }

        /// <summary>
        /// The cast does not check that the stored number is a defined UnityScriptType member, so
        /// unknown values pass through unchanged.
        /// </summary>
        [DatabaseColumn("scripttype")]
        public UnityScriptType ScriptType
        {
            get
            {
                return (UnityScriptType)DataObject.scripttype;
            }
            set
            {
                DataObject.scripttype = (long)value;
            }
        }

        [DatabaseColumn("projectid")]
        public Int64 ProjectID
        {
            get 
            {
                return DataObject.projectid;
            }
            set
            {
                DataObject.projectid = value;
            }
        }

        /// <summary>
        /// ID is the scriptid column, distinct from ProjectID, which keys the name and operation
        /// lookups.
        /// </summary>
        [DatabaseColumn("scriptid")]
        public Int64 ID
        {
            get
            {
                return DataObject.scriptid;
            }
            set
            {
                DataObject.scriptid = value;
            }
        }
        
        [DatabaseColumn("objecttype")]
        public ObjectType ObjectType
        {
            get
            {
                return (ObjectType)DataObject.objecttype;
            }
            set
            {
                DataObject.objecttype = (long)value;
            }
        }

        [DatabaseColumn("objectkey")]
        public Int64 ObjectKey
        {
            get
            {
                return DataObject.objectkey;
            }
            set
            {
                DataObject.objectkey = value;
            }
        }
        
        /// <summary>
        /// Loaded once from the data access on first read and cached afterwards. A null result is
        /// fetched again on the next read.
        /// </summary>
        public string Name
        {
            get
            {
                if (_name == null)
                {
                    // Keyed by ProjectID at the time of the first non-null read; a later ProjectID
                    // change leaves the cached name as it was.
                    _name = _unityScriptDataAccess.GetName(DataSourceName, ProjectID);
                }
                return _name;
            }
        }

        [DatabaseColumn("status")]
        public WVUnityScriptStatus Status
        {
            get
            {
                return (WVUnityScriptStatus)DataObject.status;
            }
            set
            {
                DataObject.status = (long)value;
            }
        }

        internal UnityScript(string dataSourceName, Schema.rmunityscript dataObject, IUnityScriptDataAccess unityScriptDataAccess)
                : base(dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(unityScriptDataAccess, "unityScriptDataAccess");
            DataSourceName = dataSourceName;
            _unityScriptDataAccess = unityScriptDataAccess;
        }

        /// <summary>
        /// Uses the stored operation ID when it is positive, otherwise asks the data access, keyed
        /// by project, and does not store the result.
        /// </summary>
        public long GetUnityOperationID(string dataSourceName)
        {
            long operationID = 0;
            // Zero or a negative stored value counts as unset. The lookup uses the dataSourceName
            // argument, not the DataSourceName property.
            if (this.DataObject.operationid > 0)
            {
                operationID = this.DataObject.operationid;
            }
            else
            {
                //we need to retrieve it from the DB.
                operationID = _unityScriptDataAccess.GetOperationId(dataSourceName, ProjectID);
            }
            return operationID;
        }
    }
}
