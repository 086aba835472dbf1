/*
 * Bundles a rendition, a dictionary of positions keyed by long IDs, and document properties for a
 * physician acknowledgment update; the constructor checks each of the three arguments with Guard
 * before storing them, and get-only properties expose them.
 */
using System.Collections.Generic;
using Meldanix.Common;

namespace Meldanix.Core.Healthcare
{
    internal sealed class PhysicianAcknowledgmentUpdateProperties
    {
        internal PhysicianAcknowledgmentUpdateProperties(Rendition rendition, IDictionary<long, position> updatedPositions, DocumentProperties docProps)
        {
            Guard.VerifyArgumentNotNull(rendition, "rendition");
            Guard.VerifyArgumentNotNull(updatedPositions, "updatedPositions");
            Guard.VerifyArgumentNotNull(docProps, "docProps");
            Rendition = rendition;
            DocProps = docProps;
            UpdatedPositions = updatedPositions;
        }

        internal Rendition Rendition { get; }
        internal DocumentProperties DocProps { get; }
        /// <summary>
        /// The dictionary is kept by reference as passed in, so later changes the caller makes to
        /// it show through this property.
        /// </summary>
        internal IDictionary<long, position> UpdatedPositions { get; }
    }
}
