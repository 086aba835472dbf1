/*
 * Stores and reads deployment file records per application ID. The factory either creates a
 * DeploymentFileContext for a data source or takes a given context. Each save looks up the current
 * latest record, gives it a new version number, and inserts it as a new record. The read methods
 * return the item number or the assembly version of that latest record, or null when there is
 * none.
 */
using Meldanix.Common;
using Meldanix.Core.Deployment;
using Meldanix.Core.Infrastructure;
using FenteLor;
using System;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Factory for getting access to the deployment file data
    /// </summary>
    public class DeploymentFileDataAccessAdapterFactory :  IDeploymentFileDataAccessFactory
    {
        public IDeploymentFileDataAccess Create(string datasource)
        {
            // Builds a context for the named data source and uses it in the overload below.
            return Create(datasource, DeploymentFileContext.Create(datasource));
        }

        public IDeploymentFileDataAccess Create(string datasource, IDeploymentFileContext context)
        {
            return new DeploymentFileDataAccessAdapter(datasource, context);
        }
    }

    /// <summary>
    /// Interacts w/ data for deployment file tables and validates data before
    /// handing it off to context layer
    /// </summary>
    public class DeploymentFileDataAccessAdapter : IDeploymentFileDataAccess
    {
        private string _dataSourceName;

        private IDeploymentFileContext _context;

        public DeploymentFileDataAccessAdapter(string dataSourceName, IDeploymentFileContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;
        }

        public void SaveDeploymentDocument(long app, Document document, System.Version version)
        {
             // Uses only the document's ID; document must not be null.
             SaveDeploymentDocument(app, document.ID, version);
        }

        public void SaveDeploymentDocument(long app, long ID, System.Version version)
        {
            // Takes the record that FindMax selects by versionnum among the records returned for
            // app.
            deploymentfiles lastDoc = _context.MaxValueLookup(app).FindMax(filez => filez.versionnum);

            if (lastDoc != null)
            {
                // Reuses the latest record with its version number incremented. For example, a
                // latest versionnum of 3 is inserted as 4.
                lastDoc.versionnum++;
            }
            else
            {
                // With no earlier record, numbering starts at 0 for this application.
                lastDoc = new deploymentfiles();
                lastDoc.versionnum = 0;
                lastDoc.deploymentid = app;
            }

            // version must not be null; its ToString form is stored.
            lastDoc.asmversion = version.ToString();
            lastDoc.itemnum = ID;

            // The record is always inserted, even when it was loaded from an existing row.
            _context.InsertDeploymentDocument(lastDoc);
        }

        /// <summary>
        /// Uses the same latest-record lookup as the save, and returns null when app has no
        /// records.
        /// </summary>
        public long? GetDeploymentDocument(long app)
        {
            deploymentfiles lastDoc = _context.MaxValueLookup(app).FindMax(filez => filez.versionnum);

            if (lastDoc != null)
            {
                return lastDoc.itemnum;
            }
            return null;
        }

        /// <summary>
        /// Returns null when app has no records, otherwise the stored version string of the latest
        /// one.
        /// </summary>
        public string GetDeploymentVersion(long app)
        {
            deploymentfiles lastDoc = _context.MaxValueLookup(app).FindMax(filez => filez.versionnum);

            if (lastDoc != null)
            {
                return lastDoc.asmversion;
            }
            return null;
        }
    }
}
