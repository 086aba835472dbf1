using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Data;

namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// The members of SequenceProvider that its callers use.
    /// </summary>
    public interface ISequenceProvider : IProviderBase
    {
        ICoreObjectList<ISequence> GetSequences(string dataSourceName);
        ISequence FromID(string dataSourceName, long id);
        ISequence FromName(string dataSourceName, string name);
    }
}
