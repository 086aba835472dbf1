/*
 * Orders IClass items alphabetically by Name, using string CompareTo ordering.
 */
using System.Collections.Generic;
using Meldanix.WorkView;

internal class FilterClassSortCompare : IComparer<Meldanix.WorkView.IClass>
{
    public int Compare(IClass x, IClass y)
    {
        return x.Name.CompareTo(y.Name);
    }
}
