/*
 * Reads file service server rows as a FileServiceServerList through a data operation from the base
 * class, which gets the data source string given to the constructor.
 */
using Meldanix.Data.Legacy;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.PlatterManagement.DataAccess
{
    [ExcludeFromCodeCoverage]
    public class FileServiceServerDataAccess : DataAccessBase, IFileServiceServerDataAccess
    {
        public FileServiceServerDataAccess(string datasource)
            : base(datasource)
        {
        }

        public FileServiceServerList GetFileServiceServers()
        {
            // No filter or order clause is passed, so the list's order is whatever SelectList
            // returns.
            return this.NewDataOperation().SelectList<FileServiceServerList>();
        }
    }
}
