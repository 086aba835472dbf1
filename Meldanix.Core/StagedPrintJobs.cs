/*
 * Holds the rendered jobs between staging and committing a print, and deletes each job's temporary
 * file when disposed.
 */
using System.Collections.Generic;

using System;
using System.IO;

using Meldanix.Logging;
using Meldanix.Rendering.Print;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core
{
    /// <summary>This class is just a container for holding the state between staging and committing a print job</summary>
    public class StagedPrintJobs : IDisposable
    {
        private bool _IsDisposed = false;

        public List<PrintRendererJob> Jobs { get; set; }

        public void Dispose()
        {
            dispose(true);
        }

        private void dispose(bool disposing)
        {
            // A second Dispose call does nothing, so the files are deleted at most once.
            if (_IsDisposed) return;

            if (disposing)
            {
                foreach (PrintRendererJob job in Jobs)
                {
                    // A failed delete is logged and the loop moves on, so one file that cannot be
                    // deleted does not stop the rest from being removed.
                    try
                    {
                        File.Delete(job.TempFile);
                    }
                    catch (Exception ex)
                    {
                        ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                    }

                }
            }

            _IsDisposed = true;
        }
    }
}
