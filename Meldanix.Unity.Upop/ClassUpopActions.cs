namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Contains UPOP action generators for a Unity WorkView Class.
    /// </summary>
    public class ClassUpopActions
    {
        /// <summary>
        /// Used to format date/time values when running queries.
        /// </summary>
        private const string DbDateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        /// <summary>
        /// The Unity WorkView Class.
        /// </summary>
        private readonly Meldanix.Unity.WorkView.Class _wvClass;

        internal ClassUpopActions(Meldanix.Unity.WorkView.Class wvClass)
        {
            _wvClass = wvClass;
        }

        /// <summary>
        /// Creates and returns a new OOTB
        /// <see cref="CreateWorkViewObjectGenerator"/>.
        /// </summary>
        public CreateWorkViewObjectGenerator CreateWorkViewObjectGenerator()
        {
            // New objects default to NoPersist creation.
            return new CreateWorkViewObjectGenerator { ClassID = _wvClass.ID, Values = new System.Collections.Generic.List<AttributeValue>(), CreationType = Canvas.Automation.CreationType.NoPersist };
        }

        /// <summary>
        /// Creates and returns a new OOTB
        /// <see cref="OpenWorkViewObjectByAttributeGenerator"/>. With no preset attribute.
        /// </summary>
        public OpenWorkViewObjectByAttributeGenerator OpenWorkViewObjectByAttributeGenerator()
        {
            return new OpenWorkViewObjectByAttributeGenerator { ClassID = _wvClass.ID };
        }


        /// <summary>
        /// Creates and returns a new OOTB
        /// <see cref="OpenWorkViewObjectByAttributeGenerator"/> with a preset attribute value.
        /// </summary>
        /// <param name="attributeValue">
        /// A Meldanix.Unity.WorkView.AttributeValue object that is used to set a AttributeName and AttributeValue.
        /// The provided Meldanix.Unity.WorkView.AttributeValue cannot have a <type /> of <type>Object</type>
        /// or <type>ObjectType</type>.
        /// </param>
        /// <exception cref="System.ArgumentException">
        /// Thrown when the provided <see cref="Meldanix.Unity.WorkView.AttributeValue"/> is null or is of an invalid AttributeType.
        /// </exception>
        public OpenWorkViewObjectByAttributeGenerator OpenWorkViewObjectByAttributeGenerator(Meldanix.Unity.WorkView.AttributeValue attributeValue)
        {
            if (attributeValue == null)
            {
                throw ArgumentExceptions.ObjectNull("attributeValue");
            }
            // Object and ObjectType attributes cannot be used for this lookup. Attribute must be
            // non-null, because it is dereferenced here.
            if (Meldanix.Unity.Upop.OpenWorkViewObjectByAttributeGenerator.IsInvalidAttributeType(attributeValue.Attribute.AttributeType))
            {
                throw ArgumentExceptions.Custom("attributeValue", string.Format("{0} is an invalid attribute type for this action.", attributeValue.Attribute.AttributeType));
            }

            OpenWorkViewObjectByAttributeGenerator generator = new OpenWorkViewObjectByAttributeGenerator() { ClassID = _wvClass.ID, AttributeName = attributeValue.Name };

            // Dates are sent as fixed-format strings and all other types go through
            // Convert.ToString. A null value becomes null in both branches.
            if (attributeValue.Attribute.AttributeType == Meldanix.Unity.WorkView.AttributeType.Date || attributeValue.Attribute.AttributeType == Meldanix.Unity.WorkView.AttributeType.DateTime)
            {
                generator.AttributeValue = GetFormattedDateValue(attributeValue);
            }
            else
            {
                generator.AttributeValue = System.Convert.ToString(attributeValue.Value);
            }

            return generator;
        }

        /// <summary>
        /// Creates and returns a <see cref="OpenWorkViewObjectByIDGenerator"/>
        /// based upon the current object.
        /// </summary>
        /// <param name="workViewObjectID">The Unity WorkView Object ID.</param>
        public OpenWorkViewObjectByIDGenerator OpenWorkViewObjectByIDGenerator(long workViewObjectID)
        {
            return new OpenWorkViewObjectByIDGenerator { ClassID = _wvClass.ID, ObjectID = workViewObjectID };
        }


        /// <summary>
        /// Returns a value suitable for a <c>DateTime</c> <paramref name="attrValue"/>
        /// formatted using <see cref="DbDateFormat"/>.
        /// </summary>
        /// <param name="attrValue">
        /// A <c>DateTime</c> or <c>Date</c> attribute that a
        /// date value is being assigned to.
        /// </param>
        /// <returns>
        /// A date value suitable for use in the supplied <paramref name="attrValue"/>
        /// dateTime or date attribute.
        /// </returns>
        private static string GetFormattedDateValue(Meldanix.Unity.WorkView.AttributeValue attrValue)
        {
            // A null value gives null before the typed date accessors are touched.
            if (attrValue.Value == null)
            {
                return null;
            }

            if (attrValue.Attribute.AttributeType.Equals(Meldanix.Unity.WorkView.AttributeType.Date))
            {
                // The format keeps time and milliseconds even for Date attributes. For example,
                // midnight on 3 March 2021 gives "2021-03-03 00:00:00.000".
                return attrValue.DateValue.ToString(DbDateFormat);
            }


            return attrValue.DateTimeValue.ToString(DbDateFormat);
        }
    }
}
