/*
 * Loads VB script records from a data source: every script, or only the scripts reachable by one
 * user through group hooks. For the per-user list, a static query joins scripts to their hooks and
 * hooks to the user's group memberships, filtered by user number and sorted by script name. Each
 * matching script number is then reloaded on its own through VBScript.FromID. Each public method
 * starts its own data operation.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Data
{
    public class VbScriptDataAccess : DataAccessBase, IVbScriptDataAccess
    {
        public VbScriptDataAccess(string datasourceName) : base(datasourceName) { }

        public VBScriptList GetAllVBScriptsForUser(long userID)
        {
            VBScriptList scripts = new VBScriptList();
            DataOperation dataOp = NewDataOperation();

            // The join yields one row per script-hook-group path, so a script hooked to several of
            // the user's groups appears once per path, and nothing here removes repeats.
            foreach (AggregateDataObject item in _getVBScriptsForUserQuery.ExecuteList(dataOp, userID))
            {
                // Only the script number is taken from the joined row, and the full object is
                // loaded by ID. A script that FromID cannot return (null) is left out rather than
                // added.
                VBScript script = VBScript.FromID(this.DataSourceName, item.GetDataObject<vbscripttable>(null).vbscriptnum);
                if (script != null) scripts.Add(script);
            }

            return scripts;
        }

        internal VBScript GetScript(long id)
        {
            WhereClause idWhere = new WhereClause();
            idWhere.Add(vbscripttable.Columns.VBSCRIPTNUM, id);

            return NewDataOperation().Select<VBScript>(idWhere);
        }

        public VBScriptList GetMiroRio()
        {
            return NewDataOperation().SelectList<VBScriptList>();
        }

        /// <summary>
        /// The single Value placeholder in the Where clause is filled by the userID argument at
        /// execution.
        /// </summary>
        private static IQuery _getVBScriptsForUserQuery = Select
            .From<vbscripttable>(null)
                .InnerJoin<vbscripthooks>(null).On
                .Column(vbscripttable.Columns.VBSCRIPTNUM)
                .Equals
                .Column(vbscripthooks.Columns.VBSCRIPTNUM)
            .InnerJoin<userxusergroup>(null).On
                .Column(vbscripthooks.Columns.USERGROUPNUM)
                .Equals
                .Column(userxusergroup.Columns.USERGROUPNUM)
            .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
            .OrderAscendingBy.Column(vbscripttable.Columns.VBSCRIPTNAME)
            .EndQuery;
    }
}
