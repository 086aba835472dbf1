using System.Threading;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core;

/// <summary>
/// Responsible for exporting an object graph based upon a transfer template.  The 
/// ITransferTemplate is the only parameter required.
/// </summary>
public interface IExportManager
{
    /// <summary>
    /// Exports objects with a specified template and options
    /// </summary>
    /// <param name="template">Export template</param>
    /// <param name="allObjects">The collection of objects to export</param>
    /// <param name="options">Some optional export settings</param>
    /// <returns>xml with exported data</returns>
    ExportResult Export(ITransferTemplate template, IEnumerable<ExportManager.ClassObjectCollection> allObjects, ExportOptions options);

    /// <summary>
    /// Exports objects with a specified template and options
    /// </summary>
    /// <param name="template">Export template</param>
    /// <param name="allObjects">The collection of objects to export</param>
    /// <param name="options">Some optional export settings</param>
    /// <param name="cancellation">Cancellation token when operation was cancelled by user</param>
    /// <returns>Export result that contains exported XML and output file if specified</returns>
    ExportResult Export(ITransferTemplate template, IEnumerable<ExportManager.ClassObjectCollection> allObjects, ExportOptions options, CancellationToken cancellation);
}
