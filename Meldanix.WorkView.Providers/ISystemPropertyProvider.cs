/*
 * Declares reads of a data source's system properties: the full list in two variants, named
 * getters for paths, the default document type and result limits, and lookup by key.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Data;

namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// The members of SystemPropertyProvider that its callers use.
    /// </summary>
    public interface ISystemPropertyProvider : IProviderBase
    {
        ICoreObjectList<ISystemProperty> GetSystemProperties(string dataSourceName);
        ICoreObjectList<ISystemProperty> GetSystemPropertiesNoCache(string dataSourceName);
        string GetResourcePath(string datasourceName);
        string GetResourceBackupPath(string datasourceName);
        string GetStyleSheetPath(string datasourceName);
        string GetDefaultDocType(string datasourceName);
        long GetTypeaheadMaxResults(string datasourceName);
        long GetMaxFilterResults(string datasourceName);
        string GetSystemProperty(string datasourceName, string key);
        /// <summary>
        /// Unlike the string overload above, this one returns a long and takes a long default
        /// value.
        /// </summary>
        long GetSystemProperty(string datasourceName, string key, long defaultValue);
    }
}
