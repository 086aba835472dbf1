using System.Collections.Generic;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Configuration
{
    /// <summary>
    /// The Item ID utilities to use when performing a Studio task configuration operation that
    /// requires conversions between one or more DatabaseId's and one or more ItemID instances
    /// </summary>
    public interface IStudioTaskConversionItemIdUtils
    {
        /// <summary>
        /// Conversion helper that, when asked, will provide an ItemID instance that represents <c>none</c>
        /// </summary>
        IItemID None { get; }

        /// <summary>
        /// Conversion helper that, when asked, will provide an ItemID instance that represents <c>any</c>
        /// </summary>
        IItemID Any { get; }

        /// <summary>
        /// Conversion helper that, when asked, will provide an ItemID instance that represents <c>all</c>
        /// </summary>
        IItemID All { get; }

        /// <summary>
        /// When called, creates an <see cref="IItemID"/> instance from a single Database Id
        /// </summary>
        /// <param name="idType">the item's IDType</param>
        /// <param name="databaseId">the item's database id</param>
        /// <returns>An IItemID for the specified database id / idType combination</returns>
        IItemID Create(IDType idType, long databaseId);

        /// <summary>
        /// When called, creates ItemID instances from a collection of Database Ids
        /// </summary>
        /// <param name="idType">the item's IDType</param>
        /// <param name="databaseIds">An ordered collection of database ids</param>
        /// <returns>An array of IItemID for the database id / idType combinations where a 1-to-1 mapping is maintained</returns>
        IItemID[] Create(IDType idType, IEnumerable<long> databaseIds);

        /// <summary>
        /// When called, creates ItemID instances from an ordered collection of Database Ids
        /// </summary>
        /// <param name="values">A collection in the form &lt;&lt;idType, dbId&gt;, &lt;idType, dbId&gt;...</param>
        /// <returns>An array of IItemID for the database id / idType combinations where a 1-to-1 mapping is maintained</returns>
        IItemID[] Create(IEnumerable<System.Tuple<IDType, long>> values);
    }
}
