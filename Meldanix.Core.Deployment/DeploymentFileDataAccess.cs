/*
 * Stores and reads a per-application history of deployment documents in the deploymentfiles table.
 * Every method runs the same static query, which selects all rows whose deploymentid equals the
 * application id, and then picks the row with the highest versionnum as the current one. Saving
 * never edits that row in place; it inserts a row one version higher, so the readers see the
 * newest save.
 */
using System.Linq;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Deployment
{
    internal class DeploymentFileDataAccess : DataAccessBase, IDeploymentFileDataAccess
    {
        #region Construction

        internal DeploymentFileDataAccess( string datasource ) : base( datasource )
        { }

        #endregion Construction

        #region Utility Methods

        public void SaveDeploymentDocument(long app, Document document, System.Version version)
        {
            // If application 7 has rows with versionnum 0, 1 and 2, row 2 is taken, its version
            // becomes 3, and it is inserted with the new document id and assembly version. When no
            // row is found, the first insert gets versionnum 0.
            deploymentfiles rowFind = _maxValueLookup.ExecuteList( NewDataOperation(), app )
                .Select( f => f.GetDataObject<deploymentfiles>() )
                .FindMax( filez => filez.versionnum );

            if (rowFind != null)
            {
                rowFind.versionnum++;
            }
            else
            {
                rowFind = new deploymentfiles();
                rowFind.versionnum = 0;
                rowFind.deploymentid = app;
            }
            // Stored as the string form of System.Version, which GetDeploymentVersion returns and
            // callers parse back.
            rowFind.asmversion = version.ToString();
            rowFind.itemnum = document.ID;

            NewDataOperation().Insert( rowFind );
        }

        public long? GetDeploymentDocument( long app )
        {
            deploymentfiles rowFind = _maxValueLookup.ExecuteList( NewDataOperation(), app )
                .Select( f => f.GetDataObject<deploymentfiles>() )
                .FindMax( filez => filez.versionnum );
            return rowFind != null ? (long?)rowFind.itemnum : null;
        }

        public string GetDeploymentVersion( long app )
        {
            deploymentfiles rowFind = _maxValueLookup.ExecuteList( NewDataOperation(), app )
                .Select( f => f.GetDataObject<deploymentfiles>() )
                .FindMax( filez => filez.versionnum );
            return rowFind != null ? rowFind.asmversion : null;
        }

        #endregion Utility Methods

        #region Query Definitions

        /// <summary>
        /// The query's single value is the deployment id passed to ExecuteList; it is built once
        /// and shared by all instances.
        /// </summary>
        private static readonly IQuery _maxValueLookup = Select.From<deploymentfiles>()
            .Where.Column( deploymentfiles.Columns.DEPLOYMENTID ).Equals.Value.EndQuery;

        #endregion
    }
}
