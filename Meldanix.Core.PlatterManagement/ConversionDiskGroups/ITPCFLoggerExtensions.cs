/*
 * Writes a conversion history event as an information log line, with the action name passed as
 * structured context.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal static class ITPCFLoggerExtensions
    {
        internal static void WriteHistoryLogEntry(
            this ITPCFLogger @this,
            long diskGroupNum,
            long itemNum,
            ConversionHistoryAction action,
            long extraInfo,
            string message)
        {
            var context = new Dictionary<string, object>
            {
                ["Action"] = action.ToString()
            };

            // For disk group 3, item 42, extra info 0 and message done, the text is Disk Group # 3
            // Item # 42 Extra Info: 0 Message: done.
            @this.LogInformation(
                $"Disk Group # {diskGroupNum} Item # {itemNum} Extra Info: {extraInfo} Message: {message}",
                context);
        }
    }
}
