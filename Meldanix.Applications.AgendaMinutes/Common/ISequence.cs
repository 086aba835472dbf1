using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>
    /// An entry of an agenda outline that is numbered in sequence order: a section or an agenda
    /// item, saved from its backing element once numbered.
    /// </summary>
    public interface ISequence {
        /// <summary>The entry's position among its siblings.</summary>
        long SeqNumber { get; }
        /// <summary>The entry's outline number, such as "1." or "A".</summary>
        string Number { get; set; }
        Element BackingElement { get; }
    }
}
