using System;

namespace Meldanix.Unity
{
    /// <summary>
    /// Represents a list of Envelope objects, allowing for indexed and searchable access.
    /// </summary>
    public sealed class EnvelopeList : SearchableIndexedList<Envelope>
    {
        internal EnvelopeList()
        {
        }

        /// <summary>
        /// Finds the Envelope with the specified name, ignoring case.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>An EnvelopeList of Envelopes that match the specified name. The list is empty if there are no matching Envelopes.</returns>
        public EnvelopeList FindAll(string name)
        {
            if (name == null)
            {
                throw ArgumentExceptions.ObjectNull("name");
            }

            EnvelopeList list = new EnvelopeList();
            // The comparison is case-insensitive and follows the current culture. A match is
            // always added to a new list.
            foreach (var item in FindAll(env => String.Equals(env.Name, name, StringComparison.CurrentCultureIgnoreCase)))
            {
                list.Add(item);
            }
            return list;
        }
    }
}
