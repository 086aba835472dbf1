/*
 * Looks up scripted Unity operations and manages rmunityscript rows. For a project number, it
 * first reads the project's current version, then runs a join from project info through project
 * version and handler to scripted operation, keyed on project number and version, and takes the
 * first operation's ID or name. Script lists are read ordered by script ID and wrapped in
 * UnityScript objects that keep a reference back to this class. Inserts, updates and deletes are
 * passed straight to the command data access.
 */
using System.Linq;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Data;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    internal class UnityScriptDataAccess : DataAccessBase<unityscriptedoper>, IUnityScriptDataAccess
    {
        /// <summary>
        /// Joins project info to version on project number, version to handler on assembly number,
        /// and handler to scripted operation on handler number; its two placeholders take the
        /// project number and then the version number.
        /// </summary>
        IQuery _getComponentStylesByTypeList;
        /// <summary>
        /// Returns every script row, sorted by script ID ascending.
        /// </summary>
        IQuery _getAllUnityScripts;
        IQuery _getCurrentVersion;
        /// <summary>
        /// Kept separately from the base class so the insert, update and delete methods can call it
        /// directly.
        /// </summary>
        readonly IDBCommandDataAccess _dbCommandDataAccess;

        public UnityScriptDataAccess(IDBCommandDataAccess dbCommandDataAccess)
            : base(dbCommandDataAccess)
        {
            _getComponentStylesByTypeList = Select.Columns(unityscriptedoper.Columns.All)
                .From<unityprojectinfo>()
                .LeftOuterJoin<unityprojectver>()
                    .On
                .Column(unityprojectinfo.Columns.UNITYPROJECTNUM)
                    .Equals
                .Column(unityprojectver.Columns.UNITYPROJECTNUM)
                .LeftOuterJoin<unityhandler>()
                    .On
                .Column(unityprojectver.Columns.UNITYASSEMBLYNUM)
                    .Equals
                .Column(unityhandler.Columns.UNITYASSEMBLYNUM)
                .LeftOuterJoin<unityscriptedoper>()
                    .On
                .Column(unityhandler.Columns.UNITYHANDLERNUM)
                    .Equals
                .Column(unityscriptedoper.Columns.UNITYHANDLERNUM)
                .Where
                .Column(unityprojectinfo.Columns.UNITYPROJECTNUM)
                .Equals
                .Value
                    .And
                .Column(unityprojectver.Columns.PROJECTVERSIONNUM)
                    .Equals
                .Value
                .EndQuery;

            _getAllUnityScripts = Select.Columns(rmunityscript.Columns.All)
                .From<rmunityscript>()
                    .OrderAscendingBy.Column(rmunityscript.Columns.SCRIPTID)
                .EndQuery;

            _getCurrentVersion = Select.Columns(unityprojectinfo.Columns.CURRENTVERSION)
                .From<unityprojectinfo>()
                .Where
                .Column(unityprojectinfo.Columns.UNITYPROJECTNUM)
                .Equals
                .Value
                .EndQuery;

            _dbCommandDataAccess = dbCommandDataAccess;
        }

        public ICoreObjectList<IUnityScript> GetUnityScripts(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            var scripts = new CoreObjectList<IUnityScript>();
            IEnumerable<AggregateDataObject> aggObjs = GetNewDatabaseContext(dataSourceName)
                                                        .Execute(_getAllUnityScripts);
            foreach (var aggObj in aggObjs)
            {
                // Each script gets this instance, so it can call back into this class.
                scripts.Add(new UnityScript(dataSourceName,
                                            aggObj.GetDataObject<rmunityscript>(),
                                            this));
            }
            return scripts;
        }

        public long GetOperationId(string dataSourceName, long unityProjectNum)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // A project with no info row gives version 0, which the check below treats as "no
            // operation".
            long currentVersion = GetCurrentProjectVersion(dataSourceName, unityProjectNum);
            DatabaseContext db = GetNewDatabaseContext(dataSourceName);

            // For example, version 3 runs the join with (projectNum, 3); version 0 returns 0
            // without querying.
            if (currentVersion > 0)
            {
                // Takes the first matching operation; if the query returns no rows, FirstOrDefault
                // yields null and 0 is returned.
                return db.Execute(_getComponentStylesByTypeList, unityProjectNum, currentVersion)
                    .Select(x => x.GetDataObject<unityscriptedoper>()).FirstOrDefault()?.unityopernum ?? 0;
            }

            return 0;
        }

        public string GetName(string dataSourceName, long unityProjectNum)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // Unlike GetOperationId, this runs the join even when the version lookup returns 0.
            long currentVersion = GetCurrentProjectVersion(dataSourceName, unityProjectNum);

            DatabaseContext db = GetNewDatabaseContext(dataSourceName);
            unityscriptedoper unityscriptedoper = db.Execute(_getComponentStylesByTypeList, unityProjectNum, currentVersion)
                .Select(x => x.GetDataObject<unityscriptedoper>()).FirstOrDefault();

            if (unityscriptedoper != null)
            {
                return unityscriptedoper.unityopername;
            }

            // No matching operation gives an empty string rather than null.
            return "";
        }

        private long GetCurrentProjectVersion(string dataSourceName, long unityProjectNum)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            DatabaseContext db = GetNewDatabaseContext(dataSourceName);
            // Only the first row is used; no row gives 0.
            unityprojectinfo unityprojectinfo = db.Execute(_getCurrentVersion, unityProjectNum)
                .Select(x => x.GetDataObject<unityprojectinfo>()).FirstOrDefault();
            if (unityprojectinfo != null)
            {
                return unityprojectinfo.currentversion;
            }

            return 0;
        }

        public void InsertUnityScript(IUnityScript iUnityScript)
        {
            // The rmunityscript type argument tells the command layer which table the script maps
            // to.
            _dbCommandDataAccess.Insert<rmunityscript>(iUnityScript);
        }

        public void UpdateUnityScript(IUnityScript iUnityScript)
        {
            _dbCommandDataAccess.Update<rmunityscript>(iUnityScript);
        }

        public void DeleteUnityScript(IUnityScript iUnityScript)
        {
            _dbCommandDataAccess.Delete<rmunityscript>(iUnityScript);
        }
    }
}
