/*
 * Callback for each downloaded cloud file: its data source name, its request, and a last-file
 * flag.
 */
using Meldanix.PlatterManagement.DataObjects;
using static System.Net.Mime.MediaTypeNames;

namespace Meldanix.Core
{
    public delegate void CloudFileDownloadJobEventHandler (
        string dataSourceName,
        FileDownloadRequest downloadRequset,
        bool isLastFile);
}
