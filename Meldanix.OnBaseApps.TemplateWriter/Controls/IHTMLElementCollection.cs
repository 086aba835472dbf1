using System.Collections;
using System.Collections.Generic;

namespace Meldanix.OnBaseApps.TemplateWriter.Controls
{
    /// <summary>
    /// Backing type used by the concrete implementation of the <see cref="IHTMLElementCollection{T}"/>.
    /// </summary>
    /// <typeparam name="T">The type of value that is stored in the collection.</typeparam>
    public interface IHTMLElementCollection<T> : IEnumerable<T> where T : IHTMLElement
    {
        /// <summary>
        /// The owner of the collection.
        /// </summary>
        IHTMLElement Owner { get; }

        /// <summary>
        /// The number of elements in the collection.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Adds an HTML element to the collection.
        /// </summary>
        /// <param name="control">The element to add to the collection.</param>
        void Add(T control);

        /// <summary>
        /// Returns an enumerator over the elements in the collection.
        /// </summary>
        /// <returns>An enumerator over the elements.</returns>
        new IEnumerator<T> GetEnumerator();
    }
}
