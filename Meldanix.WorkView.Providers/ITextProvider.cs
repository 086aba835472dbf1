using Meldanix.Common;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// The members of TextProvider that its callers use.
    /// </summary>
    public interface ITextProvider : IProviderBase
    {
        IText FromID(string dataSourceName, long textID);
        IAttributeValue ResolveTextForAttributeValue(string dataSourceName, IAttributeValue attributeValue);
    }
}
