using System.Collections.Generic;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Extension methods to improve readability of a list of IDocumentPagePM without adding destructive behavior.
    /// </summary>
    internal static class IDocumentPagePMListExtensions
    {
        /// <summary>
        /// Paths compare case-insensitively, so two pages whose paths differ only in case are
        /// treated as one file.
        /// </summary>
        internal static IDocumentPagePM FindSameDiskgroupFile(this List<IDocumentPagePM> list, IDocumentPagePM page)
        {
            foreach (IDocumentPagePM item in list)
            {
                if (page.DiskgroupID == item.DiskgroupID &&
                     page.LogicalPlatterID == item.LogicalPlatterID &&
                     string.Compare(page.RelativePath, item.RelativePath, true) == 0)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
