using System.Threading;
using Meldanix.Core.FullText;
using Meldanix.WorkView.FullText;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// Loads a class's objects into a full-text catalog, and deletes them from it.
    /// </summary>
    public interface IDTLoadClassDataSourceService
    {
        IDTLoadClassDataSource CreateDTLoadClassDataSource(ISession session, IClass wvClass, FtCatalog catalog);
        IDTLoadClassDataSource LoadClassIntoCatalog(ISession session, long catalogID, IClass wvClass);
        bool DeleteClassData(ISession session, long catalogID, long classID);
        bool DeleteClassData(ISession session, long catalogID, long classID, CancellationToken cancellation);
    }
}
