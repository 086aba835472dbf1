/*
 * Describes a script location as a location type, a numeric ID and an optional name, plus optional
 * free-form trivia and an optional nested sub-location. This lets a location form a chain of
 * increasingly specific positions. FromElement rebuilds such a chain from an element's property
 * bag.
 */
using System;
using System.Linq;

namespace Meldanix.Unity.Common.ScriptLookup
{
    public class ScriptLocation
    {
        public const long ALL_ID = -1;

        public ScriptLocation(LocationType type, long id, string? name) : this(type, id, name, null) { }

        public ScriptLocation(LocationType type, long id, string? name, ScriptLocation? subLocation)
        {
            LocationType = type;
            ID = id;
            Name = name;
            SubLocation = subLocation;
        }

        public LocationType LocationType { get; private set; }

        public long ID { get; private set; }

        public string? Name { get; private set; }

        public string? Trivia { get; set; }

        public ScriptLocation? SubLocation { get; set; }

        public static ScriptLocation FromElement(Meldanix.Public.IElement scriptLocationElement)
        {
            // The stored number is cast to LocationType without a check, so a value outside the
            // defined members still produces a location.
            long type = Convert.ToInt64(scriptLocationElement.Properties[nameof(LocationType)]);
            long id = Convert.ToInt64(scriptLocationElement.Properties[nameof(ID)]);
            string? name = Convert.ToString(scriptLocationElement.Properties[nameof(Name)]);
            string? trivia = scriptLocationElement.Properties.Contains(nameof(Trivia)) ? Convert.ToString(scriptLocationElement.Properties[nameof(Trivia)]) : null;
            // Recursion goes down one SubLocation per level and stops where the property is
            // missing or null.
            var subLocation = scriptLocationElement.Properties.Contains(nameof(SubLocation)) && scriptLocationElement.Properties[nameof(SubLocation)] != null ? FromElement((Meldanix.Public.IElement)scriptLocationElement.Properties[nameof(SubLocation)]) : null;
            return new ScriptLocation((LocationType)type, id, name, subLocation) { Trivia = trivia };
        }
    }
}
