using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>
    /// The state of numbering a meeting's outline: the numbering options of each level, one
    /// counter a level, the section being numbered, the meeting's sections and items, and the
    /// entity types they are saved through.
    /// </summary>
    public class ApplyNumberingOptions {
        private readonly Dictionary<int, int> _currentNumbers = new Dictionary<int, int>();

        /// <summary>
        /// The options of the level (its element holds "formatOption"); levels beyond the last
        /// option use the last one.
        /// </summary>
        public Element GetLevelOption(int level) {
            if (LevelOptions == null || LevelOptions.Count == 0) {
                return new Element();
            }
            return (Element)LevelOptions[level < LevelOptions.Count ? level : LevelOptions.Count - 1];
        }

        public bool SkipNumberedItems { get; set; }

        /// <summary>The next number of the level; 1 until the level's counter is set.</summary>
        public int GetCurrentNumber(int level) {
            int number;
            return _currentNumbers.TryGetValue(level, out number) ? number : 1;
        }

        public void IncrementCurrentNumber(int level) {
            _currentNumbers[level] = GetCurrentNumber(level) + 1;
        }

        public void SetCurrentNumber(int number, int level) {
            _currentNumbers[level] = number;
        }

        public AgendaOutlineSection Section { get; set; }
        public AgendaOutlineSectionCollection MeetingSections { get; set; } = new AgendaOutlineSectionCollection();
        public AgendaItemCollection MeetingAgendaItems { get; set; } = new AgendaItemCollection();
        public bool IsContinuousNumbering { get; set; }
        public Meldanix.Entity.EntityType SectionItemType { get; set; }
        public Meldanix.Entity.EntityType AgendaItemType { get; set; }
        public ElementList LevelOptions { get; set; }
    }
}
