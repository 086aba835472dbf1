/*
 * Static helpers that cast the application enum to its numeric id and delegate to the deployment
 * data access for the session's data source, returning null when nothing was saved.
 */
using System;
using Meldanix.Common;

namespace Meldanix.Core.Deployment
{
    public static class DeploymentFileUtility
    {
        public static void SaveDeploymentFile(Session session, DeployableApplication app, Document document, System.Version version)
        {
            DeploymentFileDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).SaveDeploymentDocument((long)app, document, version);
        }

        public static Document GetCurrentDeploymentFile(Session session, DeployableApplication app)
        {
            long? docId = DeploymentFileDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).GetDeploymentDocument((long)app);
            if (docId == null)
            {
                return null;
            }
            // Query security checks are suspended only while the stored id is loaded; the using
            // scope restores them on return.
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                return Document.FromID(session, docId.Value);
            }
        }

        public static System.Version GetCurrentDeploymentFileVersion(Session session, DeployableApplication app)
        {
            string fileVersion = DeploymentFileDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).GetDeploymentVersion((long)app);
            if (fileVersion == null)
            {
                return null;
            }
            return new System.Version(fileVersion);
        }
    }
}
