namespace Meldanix.Unity
{
    using System;

    /// <summary>
    /// List for Document objects.
    /// </summary>
    public sealed class DocumentList : SearchableIndexedList<Document>
    {
        internal DocumentList()
        {
        }

        /// <inheritdoc />
        internal DocumentList(int count)
            : base(count)
        {
        }

        /// <summary>
        /// Finds all Document objects that match the specified document name.
        /// </summary>
        /// <param name="name">The name to search for.</param>
        /// <returns>Zero or more Document objects that match the specified
        /// document name.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="name" /> is <c>null</c>.
        /// </exception>
        public DocumentList FindAll(string name)
        {
            if (name == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(name));
            }

            // Built as a new list each call, so adding to or clearing the result never changes
            // this list.
            DocumentList result = new DocumentList();

            // The match ignores case under the current culture, so the same name can match
            // differently when the thread culture changes.
            foreach (Document found in
                this.FindAll(doc => string.Equals(doc.Name, name, StringComparison.CurrentCultureIgnoreCase)))
            {
                result.Add(found);
            }

            return result;
        }
    }
}
