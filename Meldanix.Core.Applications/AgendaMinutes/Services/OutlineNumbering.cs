/*
 * Assigns outline numbers to a meeting's agenda sections and items, and saves each number that
 * differs from the stored one. RunNumberingOnMeeting loads the meeting's per-level numbering
 * configuration and builds one OutlineNumberingItem for each entry. It then builds a tree of the
 * agenda view and walks it from level 1. Each sibling group uses the item configured for its
 * depth, whose counter persists across groups unless it is reset. A number is the parent section's
 * number or a field-substituted prefix, then the counter rendered in the level's scheme, then a
 * suffix, cut to 30 characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Logging;
using Meldanix.Common;
using Meldanix.Common.Core.AgendaMinutes;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Applications.AgendaMinutes.MeetingTree;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    public class OutlineNumbering
    {
        /// <summary>
        /// Renders successive numbers for one outline level. The parent keeps one instance per
        /// configured level and reuses it for every sibling group at that depth, so _itemCounter
        /// carries state between groups.
        /// </summary>
        public class OutlineNumberingItem
        {
            private class Constants
            {
                /// <summary>
                /// Format for a field placeholder; the Description key of a section or item text is
                /// inserted between the angle-bracket markers.
                /// </summary>
                public static string FieldNameFormat = "<#{0}>";

                /// <summary>
                /// Matches any placeholder tag, so tags that had no field value can be stripped.
                /// </summary>
                public static string FieldRegEx = "<#[^>]*>";
            }

            private int _level;

            private bool _fullOutline;

            private bool _continuousNumbering;

            /// <summary>
            /// Incremented before each number is rendered, so the first number in a group is 1.
            /// </summary>
            private int _itemCounter;

            private NumberTypeItem _numberTypeItem = new NumberTypeItem();

            private AgendaNumberScheme _numberFormat = AgendaNumberScheme.Hidden;

            private string _prefix = string.Empty;

            private string _suffix = string.Empty;

            public int Level => _level;

            public OutlineNumberingItem(NumberTypeItem numberTypeItem)
            {
                _level = (int)numberTypeItem.Level;
                _numberFormat = (AgendaNumberScheme)numberTypeItem.Format;
                _fullOutline = FlagUtility.IsFlagSet(numberTypeItem.Flags, NumberTypeItemFlags.FullOutline);
                _continuousNumbering = FlagUtility.IsFlagSet(numberTypeItem.Flags, NumberTypeItemFlags.ContinuousNumbering);
                _prefix = numberTypeItem.Prefix;
                _suffix = numberTypeItem.Suffix;
            }

            /// <summary>
            /// Called at the start of each sibling group. With continuous numbering the counter is
            /// kept, so the second group at a level starts at 4 when the first group used 1 to 3.
            /// </summary>
            public void ResetItemCounter()
            {
                if (!_continuousNumbering)
                {
                    _itemCounter = 0;
                }
            }

            /// <summary>
            /// With the full-outline flag, the parent's number replaces the prefix. Parent "2."
            /// plus counter 1 plus suffix "." gives "2.1.". The result is cut to its first 30
            /// characters before leading whitespace is trimmed. A prefix that becomes empty after
            /// substitution therefore still leaves a clean number.
            /// </summary>
            public string GetNextOutlineNumber(string fullOutlineOfParents, Dictionary<string, string> fields = null)
            {
                string result = string.Empty;
                _itemCounter++;
                StringBuilder stringBuilder = new StringBuilder();
                if (_fullOutline)
                {
                    stringBuilder.Append(fullOutlineOfParents);
                }
                else
                {
                    stringBuilder.Append(ReplaceFieldValues(_prefix, fields));
                }
                stringBuilder.Append(GetOutlineNumberFromScheme(_itemCounter, _numberFormat));
                stringBuilder.Append(_suffix);
                result = ((stringBuilder.Length <= 30) ? stringBuilder.ToString() : stringBuilder.ToString(0, 30));
                return result.TrimStart();
            }

            /// <summary>
            /// Replaces each tag for a known key with that key's value. A null fields dictionary
            /// skips this step, but the leftover-tag stripping still runs.
            /// </summary>
            private string ReplaceFieldValues(string value, Dictionary<string, string> fields = null)
            {
                string replacedText = value;
                if (fields != null)
                {
                    foreach (KeyValuePair<string, string> field in fields)
                    {
                        replacedText = replacedText.Replace(string.Format(Constants.FieldNameFormat, field.Key), field.Value);
                    }
                }
                return ReplaceEmptyFieldTags(replacedText);
            }

            /// <summary>
            /// A single Regex.Replace pass can leave a new tag behind. For example,
            /// "&lt;&lt;#a&gt;#b&gt;" becomes "&lt;#b&gt;" after the first pass, so the loop
            /// repeats until no tag remains.
            /// </summary>
            private string ReplaceEmptyFieldTags(string value)
            {
                string input = value;
                do
                {
                    input = System.Text.RegularExpressions.Regex.Replace(input, Constants.FieldRegEx, string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                }
                while (System.Text.RegularExpressions.Regex.IsMatch(input, Constants.FieldRegEx));
                return input;
            }
        }

        private readonly Session _session;

        /// <summary>
        /// Replaced with the meeting's configuration on each run; the initial empty list is never
        /// used to number.
        /// </summary>
        private NumberTypeItemList _numberTypeItemList = new NumberTypeItemList();

        private List<OutlineNumberingItem> _outlineNumberingList = new List<OutlineNumberingItem>();

        public OutlineNumbering(Session session)
        {
            _session = session;
        }

        public void RunNumberingOnMeeting(long meetingID)
        {
            Meeting meeting = Meeting.GetMeeting(_session, meetingID);
            if (meeting != null)
            {
                // Numbering runs only when the Numbering flag is set and the Compiled flag is
                // clear. A missing or empty configuration returns without numbering or logging.
                if (FlagUtility.IsFlagSet(meeting.Flags, AgendaMeetingFlags.Numbering) && !FlagUtility.IsFlagSet(meeting.Flags, AgendaMeetingFlags.Compiled))
                {
                    _numberTypeItemList = NumberType.GetNumberingConfigurationForMeeting(_session, meetingID);
                    if (_numberTypeItemList != null && _numberTypeItemList.Count > 0)
                    {
                        SetupOutlineNumberingList();
                        NumberAgendaViewOfMeeting(meetingID);
                    }
                }
                else
                {
                    TraceLogWriter.Write("Meeting: {0} won't be numbered. Check flags: {1}", new object[]
                    {
                        meeting.ID,
                        meeting.Flags
                    });
                }
                return;
            }
            // Reached only when the meeting lookup returns null.
            throw new MeetingNotFoundException(string.Format("Meeting not found: Meeting ID {0}", meetingID));
        }

        /// <summary>
        /// Rebuilds the list from the current configuration; if a level appears twice, lookup by level
        /// picks the first entry.
        /// </summary>
        private void SetupOutlineNumberingList()
        {
            _outlineNumberingList.Clear();
            foreach (NumberTypeItem numberTypeItem in _numberTypeItemList)
            {
                _outlineNumberingList.Add(new OutlineNumberingItem(numberTypeItem));
            }
        }

        private void NumberAgendaViewOfMeeting(long meetingID)
        {
            AgendaSectionList agendaSectionList = Meeting.GetAgendaSectionList(_session, meetingID, OutlineType.Agenda);
            AgendaItemList agendaItemList = Meeting.GetAgendaItemList(_session, meetingID, OutlineType.Agenda);
            SectionTextList sectionTextListByMeetingIdAndOutlineType = SectionText.GetSectionTextListByMeetingIdAndOutlineType(_session, meetingID, OutlineType.Agenda);
            AgendaTextList agendaTextListByMeetingIdAndOutlineType = AgendaText.GetAgendaTextListByMeetingIdAndOutlineType(_session, meetingID, OutlineType.Agenda);
            Tree tree = new Tree(agendaSectionList, agendaItemList);
            // The roots are numbered with the level-1 configuration. Each section recurses one
            // level deeper, so depth in the tree selects the configuration.
            NumberSectionChildren(1, tree.RootNodes, sectionTextListByMeetingIdAndOutlineType, agendaTextListByMeetingIdAndOutlineType);
        }

        private void NumberSectionChildren(int level, List<TreeNode> children, SectionTextList sectionFields, AgendaTextList agendaItemFields)
        {
            // A depth with no configured level is left unnumbered, and so are all nodes beneath
            // it.
            OutlineNumberingItem outlineNumberingItem = GetOutlineNumberingItem(level);
            if (outlineNumberingItem != null)
            {
                outlineNumberingItem.ResetItemCounter();
                foreach (TreeNode child in children)
                {
                    if (child.IsAgendaItem)
                    {
                        NumberItem(outlineNumberingItem, child, agendaItemFields);
                    }
                    else
                    {
                        NumberSection(outlineNumberingItem, child, sectionFields, agendaItemFields);
                    }
                }
            }
        }

        private OutlineNumberingItem GetOutlineNumberingItem(int level)
        {
            OutlineNumberingItem result = null;
            foreach (OutlineNumberingItem outlineNumbering in _outlineNumberingList)
            {
                if (outlineNumbering.Level == level)
                {
                    result = outlineNumbering;
                    break;
                }
            }
            return result;
        }

        private void NumberSection(OutlineNumberingItem numbering, TreeNode sectionNode, SectionTextList sectionFields, AgendaTextList agendaItemFields)
        {
            string sectionNumber = string.Empty;
            bool numberChanged = false;
            // A section hidden from compile does not advance the counter, so visible siblings keep
            // consecutive numbers. Its stored number is cleared if it has one, and its children
            // are still numbered.
            if (sectionNode.VisibleInCompile)
            {
                string fullOutline = GetFullOutline(sectionNode);
                sectionNumber = numbering.GetNextOutlineNumber(fullOutline, GetSectionFields(sectionFields, sectionNode.Section.ID));
                // The section is written back only when its number changes, which keeps unchanged
                // rows untouched.
                if (sectionNumber.CompareTo(sectionNode.Section.Number) != 0)
                {
                    numberChanged = true;
                }
            }
            else if (sectionNode.Section.Number.Length > 0)
            {
                numberChanged = true;
            }
            if (numberChanged)
            {
                sectionNode.Section.Number = sectionNumber;
                AgendaSection.UpdateSectionNumber(_session, sectionNode.Section);
            }
            // The children's level is derived from the configuration's Level rather than the
            // caller's level; the two match because lookup is by level.
            NumberSectionChildren(numbering.Level + 1, sectionNode.Children, sectionFields, agendaItemFields);
        }

        private Dictionary<string, string> GetSectionFields(SectionTextList sectionFields, long sectionID)
        {
            var dictionary = new Dictionary<string, string>();
            foreach (SectionText item in from s in sectionFields
                                         where s.AgendaSectionID == sectionID
                                         select s)
            {
                // When a section has several texts with the same Description, the first one found
                // supplies the field value.
                if (!dictionary.ContainsKey(item.Description))
                {
                    dictionary.Add(item.Description, item.Text);
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Agenda items have no visibility check, so every item in a numbered group advances the
        /// counter and receives a number.
        /// </summary>
        private void NumberItem(OutlineNumberingItem numbering, TreeNode agendaNode, AgendaTextList agendaItemFields)
        {
            string fullOutline = GetFullOutline(agendaNode);
            string nextOutlineNumber = numbering.GetNextOutlineNumber(fullOutline, GetItemFields(agendaItemFields, agendaNode.AgendaItem.ID));
            if (nextOutlineNumber.CompareTo(agendaNode.AgendaItem.Number) != 0)
            {
                agendaNode.AgendaItem.Number = nextOutlineNumber;
                AgendaItem.UpdateAgendaItemNumber(_session, agendaNode.AgendaItem);
            }
        }

        private Dictionary<string, string> GetItemFields(AgendaTextList agendaItemFields, long itemID)
        {
            var dictionary = new Dictionary<string, string>();
            foreach (AgendaText item in from i in agendaItemFields
                                        where i.AgendaItemID == itemID
                                        select i)
            {
                if (!dictionary.ContainsKey(item.Description))
                {
                    dictionary.Add(item.Description, item.Text);
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Only the direct parent's stored section number is used. Parents are numbered before
        /// their children, so this number is already up to date. A root node gets an empty string.
        /// </summary>
        private string GetFullOutline(TreeNode node)
        {
            StringBuilder stringBuilder = new StringBuilder();
            TreeNode parentNode = node.ParentNode;
            if (parentNode != null)
            {
                stringBuilder.Insert(0, parentNode.Section.Number);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Any scheme not listed falls to the default branch and gives decimal digits.
        /// </summary>
        public static string GetOutlineNumberFromScheme(int numberToConvert, AgendaNumberScheme option)
        {
            switch (option)
            {
                case AgendaNumberScheme.RomanNumeralsUppercase:
                    return ConverToRoman(numberToConvert);
                case AgendaNumberScheme.AlphabetUppercase:
                    return ConvertToLetter(numberToConvert, true);
                case AgendaNumberScheme.AlphabetLowercase:
                    return ConvertToLetter(numberToConvert, false);
                case AgendaNumberScheme.RomanNumeralsLowercase:
                    return ConverToRoman(numberToConvert, true);
                case AgendaNumberScheme.Hidden:
                    return string.Empty;
                default:
                    return numberToConvert.ToString();
            }
        }

        /// <summary>
        /// Values above 3999 throw an ArgumentException, and 0 yields an empty string. The
        /// conversion is greedy over values paired with symbols: 14 takes X for 10, leaving 4,
        /// which takes IV, giving XIV.
        /// </summary>
        private static string ConverToRoman(long numberToConvert, bool lowercase = false)
        {
            if (numberToConvert < 0 || numberToConvert > 3999)
            {
                throw new ArgumentException("Value must be between 0 and 3,999");
            }
            int[] numeralValues = new int[13]
            {
                1000,
                900,
                500,
                400,
                100,
                90,
                50,
                40,
                10,
                9,
                5,
                4,
                1
            };
            string[] upperCaseNumerals = new string[13]
            {
                "M",
                "CM",
                "D",
                "CD",
                "C",
                "XC",
                "L",
                "XL",
                "X",
                "IX",
                "V",
                "IV",
                "I"
            };
            string[] lowerCaseNumerals = new string[13]
            {
                "m",
                "cm",
                "d",
                "cd",
                "c",
                "xc",
                "l",
                "xl",
                "x",
                "ix",
                "v",
                "iv",
                "i"
            };
            StringBuilder stringBuilder = new StringBuilder();
            int index = 0;
            while (index < 13)
            {
                while (numberToConvert >= numeralValues[index])
                {
                    numberToConvert -= numeralValues[index];
                    if (lowercase)
                    {
                        stringBuilder.Append(lowerCaseNumerals[index]);
                    }
                    else
                    {
                        stringBuilder.Append(upperCaseNumerals[index]);
                    }
                }
                index++;
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Builds a bijective base-n numeral, where n is the length of the localized alphabet. With
        /// i = number - 1, each step emits the letter at i mod n and moves to the next, less
        /// significant position. For example, n+1 emits the first letter twice.
        /// </summary>
        private static string ConvertToLetter(int numberToConvert, bool isUpperCase)
        {
            string letters = string.Empty;
            string alphabet = isUpperCase ? Localization.Strings.GetString("STR_AM_ALPHABET_UPPERCASE") : Localization.Strings.GetString("STR_AM_ALPHABET_LOWERCASE") ;
            int i = numberToConvert - 1;
            while (i >= 0)
            {
                int digit = i % alphabet.Length;
                letters += alphabet[digit];
                // The -1 makes the system bijective with no zero digit. For n+2, i is n+1, which
                // gives letter 1, and then i becomes (n+1-1)/n-1 = 0, which gives letter 0.
                i = (i - digit) / alphabet.Length - 1;
            }
            // Letters are collected least significant first, so for left-to-right UI cultures they
            // are reversed to put the most significant letter first. Right-to-left cultures keep
            // the collected order.
            if (letters.Length > 1 && !System.Threading.Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                char[] chars = letters.ToCharArray();
                Array.Reverse(chars);
                letters = new string(chars);
            }
            return letters;
        }
    }
}
