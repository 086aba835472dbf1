/*
 * Contract for a parent that keeps its children ordered, letting callers move a child to an index
 * and read them back in sequence.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface ISequenceableChild<T>
    {
        Task MoveChildToIndexAsync(T child, int toIndex, CancellationToken cancellation = default(CancellationToken));
        
        Task<IEnumerable<T>> GetSequencedChildrenAsync(CancellationToken cancellation = default(CancellationToken));
    }
}
