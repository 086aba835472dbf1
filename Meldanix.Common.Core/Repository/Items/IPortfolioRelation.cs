using Meldanix.Types;

namespace Meldanix.Common.Core.Repository.Items
{
    /// <summary>
    /// A portfolio relation as a repository item: how work items of one kind find their related
    /// items. ToElement gives the relation's serialized form.
    /// </summary>
    public interface IPortfolioRelation : IRepositoryItem
    {
        string ConfigurationDisplayText { get; }

        bool IsAdHocPortfolioRelation { get; }

        Element ToElement();
    }
}
