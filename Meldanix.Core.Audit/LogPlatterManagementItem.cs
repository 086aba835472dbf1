using System.Text;
using Meldanix.Data;
using Meldanix.Localization;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Internal holder class for all Platter Management log items.
    /// </summary>
    internal static class LogPlatterManagementItem
    {
        /// <summary>
        /// Log item used for critical system repository errors.
        /// </summary>
        internal class CriticalError : CriticalPlatterManagementLogItem
        {
            /// <summary>
            /// The messages needed for context of Platter Management log message
            /// </summary>
            internal string Message { get; set; }

            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_PLTRMGMTCRITICAL = Critical System Repository Error: {0}
                return Strings.GetString( "STR_RC_LOGX_PLTRMGMTCRITICAL", ServerLogLocale, Message );
            }
        }

        /// <summary>
        /// Log item used for when the disk group is not loaded.
        /// </summary>
        internal class CriticalDiskGroupNotLoaded : CriticalPlatterManagementLogItem
        {
            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_PLTRMGMTCRITICAL = Critical System Repository Error: {0}
                string tempStr = Strings.GetString( "STR_RC_LOGX_DISKGROUPISNOTLOADED", ServerLogLocale, DiskGroupID );
                // The inner string is localized first and then wrapped, so the disk group text
                // appears inside the shared critical prefix; swapping the order would drop the
                // detail from the {0} slot.
                return Strings.GetString( "STR_RC_LOGX_PLTRMGMTCRITICAL", ServerLogLocale, tempStr );
            }
        }

        /// <summary>
        /// Log item used for when the volume is not found.
        /// </summary>
        internal class CriticalVolumeNotFound : CriticalPlatterManagementLogItem
        {
            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_PLTRMGMTCRITICAL = Critical System Repository Error: {0}
                string tempStr = Strings.GetString( "STR_RC_LOGX_VOLUMENOTFOUND", ServerLogLocale, DiskGroupID, VolumeID );
                // Same two-step wrap: volume text is built with DiskGroupID then VolumeID, so the
                // resource string must expect them in that order.
                return Strings.GetString( "STR_RC_LOGX_PLTRMGMTCRITICAL", ServerLogLocale, tempStr );
            }
        }

        /// <summary>
        /// Log item used for when the volume is could not insert logical platter.
        /// </summary>
        internal class CriticalVolumeFailedToInsertPlatter : CriticalPlatterManagementLogItem
        {
            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_PLTRMGMTCRITICAL = Critical System Repository Error: {0}
                string tempStr = Strings.GetString( "STR_RC_LOGX_COULDNOTINSERTLOGICALPLATTER", ServerLogLocale, DiskGroupID, VolumeID );
                // Wrapped in the critical prefix like the other volume items; the inner resource
                // takes disk group, then volume.
                return Strings.GetString( "STR_RC_LOGX_PLTRMGMTCRITICAL", ServerLogLocale, tempStr );
            }
        }

        /// <summary>
        /// Log item used for when the data encryption key of the volume could not be obtained.
        /// </summary>
        internal class CriticalVolumeFailedToGetDEK : CriticalPlatterManagementLogItem
        {
            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_PLTRMGMTCRITICAL = Critical System Repository Error: {0}
                string tempStr = Strings.GetString( "STR_RC_LOGX_COULDNOTGETDEK", ServerLogLocale, DiskGroupID, VolumeID );
                // Only the disk group and volume IDs are formatted here; no key material goes into
                // the message.
                return Strings.GetString( "STR_RC_LOGX_PLTRMGMTCRITICAL", ServerLogLocale, tempStr );
            }
        }

        /// <summary>
        /// Log item used for critical errors concerning a specific platter.
        /// </summary>
        internal class CriticalPlatter : CriticalPlatterManagementLogItem
        {
            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_PLTRMGMTCRITICAL = Critical System Repository Error: {0}
                string tempStr = Strings.GetString( "STR_RC_LOGX_PLATTERINFO", ServerLogLocale, DiskGroupID, VolumeID, CopyID );
                // The inner text takes three IDs in order disk group, volume, copy, so the platter
                // resource needs three placeholders.
                return Strings.GetString( "STR_RC_LOGX_PLTRMGMTCRITICAL", ServerLogLocale, tempStr );
            }
        }

        /// <summary>
        /// Log item used for when the disk group lock could not be obtained.
        /// </summary>
        internal class CriticalDiskGroupLockNotObtained : CriticalPlatterManagementLogItem
        {
            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_PLTRMGMTCRITICAL = Critical System Repository Error: {0}
                string tempStr = Strings.GetString( "STR_RC_LOGX_DISKGROUPLOCKNOTOBTAINED", ServerLogLocale, DiskGroupID );
                // Wrapped in the critical prefix so lock failures read as repository errors like
                // the rest of this family.
                return Strings.GetString( "STR_RC_LOGX_PLTRMGMTCRITICAL", ServerLogLocale, tempStr );
            }
        }

        /// <summary>
        /// Log item used for a Platter Management failure.
        /// </summary>
        internal class Failure : FailurePlatterManagementLogItem
        {
            /// <summary>
            /// The message needed for context of Platter Management log message
            /// </summary>
            internal string Message { get; set; }

            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_PLTRMGMTFAILURE = Platter Management Failure: {0}
                return Strings.GetString( "STR_RC_LOGX_PLTRMGMTFAILURE", ServerLogLocale, Message );
            }
        }

        /// <summary>
        /// Log item used for warnings logged during Maintain operation.
        /// </summary>
        internal class Warning : WarningPlatterManagementLogItem
        {
            /// <summary>
            /// The messages needed for context of Platter Management log message
            /// </summary>
            internal string Message { get; set; }

            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_PLTRMGMTWARNING = Platter Management Warning: {0}
                return Strings.GetString( "STR_RC_LOGX_PLTRMGMTWARNING", ServerLogLocale, Message );
            }
        }

        /// <summary>
        /// Log item used for warnings logged during planner where we don't want to 
        /// print a message but track the fact we found a warning.
        /// </summary>
        internal class WarningCustomMessage : WarningPlatterManagementLogItem
        {
            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_PLTRMGMTWARNING = Platter Management Warning: {0}
                string tempStr = "";
                // Formats the warning prefix with an empty argument, so the text is the prefix
                // alone; the item exists so the warning is counted, not for its wording.
                return Strings.GetString( "STR_RC_LOGX_PLTRMGMTWARNING", ServerLogLocale, tempStr );
            }
        }
    }
}
