/*
 * Declares saving and reading a deployment document and version per application. The application
 * is passed as a long, matching DeployableApplication's long base, and the document lookup returns
 * a nullable long that callers must handle.
 */
namespace Meldanix.Core.Deployment
{
    public enum DeployableApplication : long
    {
        Mirorio = 0,
    }

    public interface IDeploymentFileDataAccess
    {
        void SaveDeploymentDocument(long app, Document document, System.Version version);
        long? GetDeploymentDocument(long app);
        string GetDeploymentVersion(long app);
    }

    public interface IDeploymentFileDataAccessFactory
    {
        IDeploymentFileDataAccess Create(string datasource);
    }
}
