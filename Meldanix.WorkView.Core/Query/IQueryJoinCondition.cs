/*
 * Declares a join condition linking a left and right column under an operator. One Add overload
 * takes the operator explicitly.
 */
using Meldanix.Data;

namespace Meldanix.WorkView.Core.Query
{
    internal interface IQueryJoinCondition
    {
        IQueryJoinColumn LeftColumn { get; set; }
        Operator Op { get; }
        IQueryJoinColumn RightColumn { get; set; }
        void Add(IQueryJoinColumn leftCol, IQueryJoinColumn rightCol);
        void Add(IQueryJoinColumn leftCol, IQueryJoinColumn rightCol, Operator op);
    }
}
