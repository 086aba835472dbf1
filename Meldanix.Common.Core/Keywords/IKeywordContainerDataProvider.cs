using System;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// The container (document or folder) that a <see cref="KeywordContainerCommon"/> keeps the
    /// keywords of.
    /// </summary>
    public interface IKeywordContainerDataProvider
    {
        long ID { get; }

        string Name { get; }

        IKeywordTypeContainer KeywordTypeContainer { get; }

        DateTime KeywordModifiedDate { get; }

        bool LogKeywordChanges { get; set; }

        /// <summary>A new callback through which the keyword package reaches the container.</summary>
        IKeywordPackageCallback CreateNewCallbackInstance();
    }
}
