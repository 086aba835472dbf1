/*
 * Keeps its own copy of a set of Unity documents and turns it into a ShowDocumentListGenerator
 * whose DocumentIDs follow the copy's order.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Canvas.Automation;

#endregion

namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Contains UPOP action generators for a collection of Unity Documents.
    /// </summary>
    public class DocumentListUpopActions
    {
        #region Internal Fields

        private readonly List<Document> _documents;

        #endregion

        #region Internal Constructor

        internal DocumentListUpopActions(IEnumerable<Document> documents)
        {
            // Copying means later changes to the caller's sequence do not reach this object; a
            // null sequence makes the List constructor throw.
            _documents = new List<Document>(documents);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a <see cref="ShowDocumentListGenerator" /> configured with the
        /// current collection of <see cref="Meldanix.Unity.Document"/> objects.
        /// </summary>
        public ShowDocumentListGenerator ShowDocumentListGenerator()
        {
            if (_documents.Count == 0)
            {
                throw new InvalidOperationException("Cannot create a ShowDocumentListGenerator for an empty list.");
            }

            // Every entry must be non-null with an ID above zero; a single document with ID 0
            // rejects the whole list before any generator exists.
            if (_documents.Any(d => d == null || !(d.ID > 0L)))
            {
                throw new InvalidOperationException("Document list contains invalid Documents");
            }

            var generator = new ShowDocumentListGenerator();
            // Duplicates are kept: two entries with ID 7 add 7 twice.
            foreach (var document in _documents)
            {
                generator.DocumentIDs.Add(document.ID);
            }
            return generator;
        }

        #endregion
    }
}
