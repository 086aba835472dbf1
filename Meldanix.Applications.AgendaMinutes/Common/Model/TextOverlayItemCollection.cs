/*
 * Typed list of text overlays with queries that filter by overlay type and gather, across all
 * overlays' text, the tags a pattern matches. Types can be given as raw numbers or as
 * TextOverlayContexts values; the enum overloads cast to long and delegate to the numeric ones.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class TextOverlayItemCollection : AmModelListBase<TextOverlay> {
        public TextOverlayItemCollection() { }
        public TextOverlayItemCollection(IEnumerable<TextOverlay> collection) : base(collection) { }
        /// <summary>
        /// A null element list is replaced by an empty one before it reaches the base.
        /// </summary>
        public TextOverlayItemCollection(ElementList elements) : base(elements ?? new ElementList()) { }

        public bool ContainsOverlayOfType(long overlayType) {
            return this.Any(o => o.OverlayType == overlayType);
        }

        /// <summary>The overlays whose type lies between the two types, both included.</summary>
        public IEnumerable<TextOverlay> GetOverLaysOfType(long firstOverlayType, long lastOverlayType) {
            return this.Where(o => o.OverlayType >= firstOverlayType && o.OverlayType <= lastOverlayType);
        }

        public IEnumerable<TextOverlay> GetOverLaysOfType(IEnumerable<long> overlayTypes) {
            // overlayTypes is enumerated once per overlay; from the params overload it is a lazy
            // cast over the array.
            return this.Where(o => overlayTypes.Contains(o.OverlayType));
        }

        public bool ContainsOverlayOfType(TextOverlayContexts overlayType) {
            return ContainsOverlayOfType((long)overlayType);
        }

        public IEnumerable<TextOverlay> GetOverLaysOfType(params TextOverlayContexts[] overlayTypes) {
            return GetOverLaysOfType(overlayTypes.Select(t => (long)t));
        }

        /// <summary>The tags the pattern matches in any of the overlays' text, each once.</summary>
        public List<string> GetTagsThatMatch(string pattern) {
            // Each overlay already removes its own repeated tags; this Distinct removes tags
            // shared between overlays, so [ItemName] in both a header and a footer overlay yields
            // one entry.
            return this.SelectMany(o => o.GetTagsThatMatch(pattern)).Distinct().ToList();
        }
    }
}
