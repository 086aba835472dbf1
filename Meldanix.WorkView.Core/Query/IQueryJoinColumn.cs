/*
 * Pairs a legacy JoinColumn with the query join table it belongs to.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.WorkView.Core.Query
{
    internal interface IQueryJoinColumn
    {
        JoinColumn JoinColumn { get; set; }
        IQueryJoinTable QueryJoinTable { get; set; }
    }
}
