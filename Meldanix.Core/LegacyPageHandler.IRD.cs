using Meldanix.Common.Core;
using Meldanix.Core.License;
using Meldanix.Drawing;
using Meldanix.Logging;
using System.Runtime.InteropServices;

namespace Meldanix.Core
{
    public sealed partial class DocumentDataProvider
    {
        private partial class IRDPageHandler : PageHandler
        {
            /// <summary>
            ///     Since we have to do things with native handles to images from the IRD module, we need to clean up a few resources
            ///     when the parent class is disposed.  It is implemented similar to a class destructor because of the nature of .net
            ///     dispose pattern concepts
            /// </summary>
            /// <param name="isDisposing"></param>
            protected override void Dispose(bool isDisposing)
            {
                // The guard makes a second Dispose call a no-op, so the native memory and bitmap
                // handles are never released twice.
                if (!_disposed)
                {
                    // Clean up resources to prevent memory leak
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(_keyPtr);
                    // Every pointer collected for endorsements is freed here; a pointer left out
                    // of this list would leak.
                    foreach (var ptr in _endorsementPtrs)
                    {
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
                    }

                    // Though the class that inherits from the legacy page handler will do its own dispose, this one also needs
                    DeleteObject(_frontHBitmap);
                    // Both front and back bitmap handles are deleted, because each side of the
                    // check holds its own native bitmap.
                    DeleteObject(_backHBitmap);

                    // The base class is disposed after the native handles are released, and the
                    // flag is set only after everything has run.
                    base.Dispose(isDisposing);

                    _disposed = true;
                }
            }

            #region Date from config flags
            /// <summary>
            /// Get the date from the system.  The decision of which date is controlled in OBAdmin according to the value of COnfigFlags
            /// </summary>
            /// <returns>string representing the system date</returns>
            private string getDate()
            {
                var date = string.Empty;
                // The raw config flags are cast to the enum so HasFlag can test the individual
                // date-source bits.
                Check21ConfigFlags flags = (Check21ConfigFlags)_config.flags;

                if (flags.HasFlag(Meldanix.Common.Core.Check21ConfigFlags.ENC_DATA_SOURCE_SERVER))
                {
                    //Return server in YYYYMMDD format
                    date = Common.DateTimeFormatUtility.ToString(DataSource.GetDataSourceTime(_sessionContext.Session.DataSourceName).Date, Common.DateTimeFormat.ShortNoSeperator);
                }
                else if (flags.HasFlag(Meldanix.Common.Core.Check21ConfigFlags.ENC_DATA_SOURCE_CLIENT))
                {
                    // The client branch reads the local machine date in YYYYMMDD format.
                    date = Common.DateTimeFormatUtility.ToString(System.DateTime.Now.Date, Common.DateTimeFormat.ShortNoSeperator);
                }
                else
                    date = Common.DateTimeFormatUtility.ToString(DataSource.GetDataSourceTime(_sessionContext.Session.DataSourceName).Date, Common.DateTimeFormat.ShortNoSeperator);                                        //Assume server date in YYYYMMDD format

                // The result is the date part only, formatted without separators, for example
                // 20240115 for the 15th of January 2024.
                return date;
            }
            #endregion
        }
    }
}
