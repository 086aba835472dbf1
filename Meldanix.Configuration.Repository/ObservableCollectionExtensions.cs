using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// A sequence as a new observable collection, for lists the designer binds to.
    /// </summary>
    public static class ObservableCollectionExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
        {
            return new ObservableCollection<T>(items);
        }
    }
}
