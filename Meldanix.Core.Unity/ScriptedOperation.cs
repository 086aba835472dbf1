/*
 * Exposes a stored scripted operation as a serializable element whose properties read and write
 * one unityscriptedoper data object. Static lookups each build a fresh ScriptedOperationDataAccess
 * for the given data source or session. Type accepts only Server or Client, and the diagnostic
 * level is translated to and from its stored number through ScriptedOperationUtility.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types.Emit;
using Meldanix.Unity;
using Meldanix.Unity.Common;

namespace Meldanix.Core.Unity
{
    [ElementClass(ElementSerialization.Field)]
    public class ScriptedOperation
    {
        /// <summary>
        /// Internal so the data access layer can pass this object to its update and insert calls.
        /// </summary>
        internal unityscriptedoper DataObject;
        public ScriptedOperation()
        {
            DataObject = new unityscriptedoper();
        }

        public ScriptedOperation(unityscriptedoper oper)
        {
            DataObject = oper ?? throw new ArgumentNullException("oper");
        }

        public long HandlerCategoryID
        {
            get { return DataObject.unityhandcatnum; }
            set { DataObject.unityhandcatnum = value; }
        }

        [ElementField]
        public string Name
        {
            get { return DataObject.unityopername; }
            set { DataObject.unityopername = value; }
        }

        [ElementField]
        public long ID
        {
            get { return DataObject.unityopernum; }
            set { DataObject.unityopernum = value; }
        }

        [ElementField]
        public long HandlerID
        {
            get { return DataObject.unityhandlernum; }
            set { DataObject.unityhandlernum = value; }
        }

        [ElementField]
        public ScriptedOperationType Type
        {
            get { return (ScriptedOperationType)DataObject.unityimporttype; }
            internal set
            {
                // Any other value, including a number cast to the enum with no named member,
                // throws ArgumentException before anything is stored.
                if (value != ScriptedOperationType.Server && value != ScriptedOperationType.Client)
                {
                    throw new ArgumentException("Invalid ScriptedOperationType specified.", "Type");
                }

                DataObject.unityimporttype = (int)value;
            }
        }

        [ElementField]
        public DefaultDiagnosticLevel DefaultDiagnosticLevel
        {
            // Stored values 1 to 4 map to Silent, Low, Medium and High; any other number reads as
            // None, and setting None stores 0.
            get { return ScriptedOperationUtility.ConvertFromDatabaseValue(DataObject.defaultdxlvl); }
            internal set { DataObject.defaultdxlvl = ScriptedOperationUtility.ConvertToDatabaseValue(value); }
        }

        /// <summary>
        /// Shared by all instances and taken only by GetScriptedOperations; the other static
        /// lookups run without it.
        /// </summary>
        private static object _lock = new object();

        public static IEnumerable<ScriptedOperation> GetScriptedOperations<TInterface>(string datasource) where TInterface : IUnityEvent
        {
            IEnumerable<ScriptedOperation> operations;

            lock (_lock)
            {
                // The interface's full type name is the key matched against the handler category's
                // interface name column.
                string interfaceName = typeof(TInterface).FullName;
                var scriptedOperationAccess = new ScriptedOperationDataAccess(datasource);
                // A null result is replaced with an empty list so callers can always enumerate.
                operations = scriptedOperationAccess.GetScriptedOperations(interfaceName) ?? new List<ScriptedOperation>();
            }

            return operations;
        }

        public static IEnumerable<ScriptedOperation> GetAllScriptedOperations(string dataSourceName)
        {
            var scriptedOperationDataAccess = new ScriptedOperationDataAccess(dataSourceName);
            return scriptedOperationDataAccess.GetAllScriptedOperations();
        }

        public static IEnumerable<ScriptedOperation> GetAllScriptedOperations(Session session)
        {
            var scriptedOperationDataAccess = new ScriptedOperationDataAccess(session);
            return scriptedOperationDataAccess.GetAllScriptedOperations();
        }

        /// <summary>
        /// Returns null when no operation has that name, and more than one match makes
        /// SingleOrDefault throw.
        /// </summary>
        public static ScriptedOperation GetOperationByName(Session session, string name)
        {
            var scriptedOperationDataAccess = new ScriptedOperationDataAccess(session);
            return scriptedOperationDataAccess.GetScriptedOperation(name);
        }

        /// <summary>
        /// Follows the same null-or-single rule as the name lookup, keyed on the operation number.
        /// </summary>
        public static ScriptedOperation GetOperationByID(Session session, long id)
        {
            var scriptedOperationDataAccess = new ScriptedOperationDataAccess(session);
            return scriptedOperationDataAccess.GetScriptedOperation(id);
        }
    }
}
