/*
 * Internal minimal view of a keyword type: its item ID and name.
 */
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    internal interface IKeywordType
    {
        ItemID ID { get; }
        string Name { get; }
    }
}
