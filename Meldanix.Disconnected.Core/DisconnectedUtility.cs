using System;
using System.Data.Linq;
using System.Globalization;
using System.IO;
using Meldanix.Common;
using Meldanix.Services.Client;

namespace Meldanix.Disconnected.Core
{
    public static class DisconnectedUtility
    {
        internal static Binary TimeZero = new Binary(new byte[8]);
        internal static TDest Convert<TSrc, TDest>(TSrc value, TDest defaultValue)
        {
            // Casting to object lets the null test compile for any TSrc. A value-type TSrc never
            // takes this branch.
            if ((object)value == null)
                return defaultValue;

            try
            {
                // The invariant culture makes parsing machine-independent, so "1.5" becomes 1.5
                // even where the decimal separator is a comma. FormatException and
                // OverflowException are not caught, so "abc" converted to int throws instead of
                // returning the default.
                return (TDest)System.Convert.ChangeType(value, typeof(TDest), CultureInfo.InvariantCulture);
            }
            catch (ArgumentNullException)
            {
                return defaultValue;
            }
            catch (InvalidCastException)
            {
                return defaultValue;
            }
        }

        internal static string Encrypt(this string value)
        {
            return EncryptionManager.Instance.Encrypt(value);
        }

        #region ServiceConnection Extension Method

        internal static ClientProcess Execute(this ServiceConnection connection, ClientProcess process)
        {
            // Calling Begin immediately followed by End blocks the calling thread until the
            // process completes.
            return connection.EndClientProcess(connection.BeginClientProcess(process, null, null));
        }

        #endregion

        #region File Helpers

        /// <summary>
        /// Deletes all the temporary files seen in the current data source and for the current user.
        /// </summary>
        /// <param name="datasource">The data source.</param>
        /// <param name="user">The user name.</param>
        /// <remarks>
        /// This method takes the user name and data source as parameters so that they are 
        /// more probably static when the body is evaluated from a closure.
        /// </remarks>
        /// <returns>False if any file could not be deleted, otherwise true.</returns>
        internal static bool DeleteAllTemporarySyncFiles(string datasource, string user)
        {
            string[] arrFiles = null;
            string filePath = FilePathUtils.GetCommonCoreStorageForDataSource(datasource);
            if (Directory.Exists(filePath))
                arrFiles = Directory.GetFiles(filePath, user + "*.sync.sdf");
            return FileUtils.TryDeleteAllFilesSpecified(arrFiles);
        }
        #endregion
    }
}
