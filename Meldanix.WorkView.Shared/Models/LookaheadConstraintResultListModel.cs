using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.WorkView.Shared.Models
{
    public class LookaheadConstraintResultListModel
    {
        /// <summary>
        /// Starts as an empty list, so a response with no matches serializes as an empty list
        /// rather than null.
        /// </summary>
        public List<LookaheadConstraintResultModel> Results { get; set; } = new List<LookaheadConstraintResultModel>();

        /// <summary>
        /// True when matches were cut off at MaxResultsAllowed, so ResultCount may be less than the
        /// full match count.
        /// </summary>
        public bool HasExceededMaxResults { get; set; }
        public long MaxResultsAllowed { get; set; }
        public long ResultCount { get; set; }

        /// <summary>
        /// Actual Attribute Type ID of the DisplayName so that client does not need to parse it.
        /// If set to 0, that means they failed to specify one.
        /// </summary>
        public long DisplayValueAttributeType { get; set; }

        /// <summary>
        /// Dictionary of ColumnNames (k) and their corresponding AttributeTypeIds (v).
        /// </summary>
        public Dictionary<string, long> AttributeTypes { get; set; } = new Dictionary<string, long>();

        /// <summary>
        /// The list as the Canvas filter service sends it: its values under their property names,
        /// AttributeTypes and each result's MAACValues as lists of Key/Value entries, and the
        /// results as a list of BackingValue, DisplayName and MAACValues.
        /// </summary>
        public Element ToElement()
        {
            var element = new Element("LookaheadResults");
            element[nameof(HasExceededMaxResults)] = HasExceededMaxResults;
            element[nameof(MaxResultsAllowed)] = MaxResultsAllowed;
            element[nameof(ResultCount)] = ResultCount;
            element[nameof(DisplayValueAttributeType)] = DisplayValueAttributeType;
            element.Properties.Add(nameof(AttributeTypes), entries(nameof(AttributeTypes), AttributeTypes));
            var results = new ElementList(nameof(Results));
            foreach (LookaheadConstraintResultModel result in Results ?? new List<LookaheadConstraintResultModel>())
            {
                var resultElement = new Element("Result");
                resultElement[nameof(result.BackingValue)] = result.BackingValue;
                resultElement[nameof(result.DisplayName)] = result.DisplayName;
                resultElement.Properties.Add(nameof(result.MAACValues), entries(nameof(result.MAACValues), result.MAACValues));
                results.Add(resultElement);
            }
            element.Properties.Add(nameof(Results), results);
            return element;
        }

        private static ElementList entries<T>(string name, IEnumerable<KeyValuePair<string, T>> values)
        {
            var list = new ElementList(name);
            foreach (KeyValuePair<string, T> value in values ?? new Dictionary<string, T>())
            {
                var entry = new Element("Entry");
                entry["Key"] = value.Key;
                entry["Value"] = value.Value;
                list.Add(entry);
            }
            return list;
        }
    }
}
