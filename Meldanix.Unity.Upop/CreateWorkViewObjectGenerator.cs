namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Generates the UPOP actions required to show, store, and notify on the
    /// creation of a new WorkView object.
    /// </summary>
    public class CreateWorkViewObjectGenerator : UpopGenerator, IUpopLinkGenerator
    {
        /// <summary>
        /// Gets and sets the WorkView Class ID for which data will be stored.
        /// </summary>
        public long ClassID { get; internal set; }

        /// <summary>
        /// Gets the attribute values to store for the new WorkView object.
        /// </summary>
        public System.Collections.Generic.IList<AttributeValue> Values { get; internal set; }

        /// <summary>
        /// Returns the Automation Type on UPOP processing.
        /// </summary>
        internal Meldanix.Canvas.Automation.CreationType CreationType { get; set; }

        /// <summary>
        /// Constructs a new CreateWorkViewObject instance.
        /// </summary>
        internal CreateWorkViewObjectGenerator()
        {
            // Starts empty. Validate requires at least one value before a link is produced.
            Values = new System.Collections.Generic.List<AttributeValue>();
        }

        /// <summary>
        /// Adds the supplied attribute value to the <see cref="Values"/> collection.
        /// </summary>
        /// <param name="dottedAddress">
        /// The Attribute's Dotted Address.
        /// </param>
        /// <param name="value">
        /// The Attribute Value.
        /// </param>
        /// <exception cref="System.ArgumentException">
        /// Thrown when dottedAddress is <c>null</c> or empty.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Thrown when value is <c>null</c> or empty.
        /// </exception>
        public void AddAttributeValue(string dottedAddress, string value)
        {
            // The AttributeValue constructor repeats these checks, but checking here reports the
            // failure before any object is created.
            if (string.IsNullOrEmpty(dottedAddress))
            {
                throw ArgumentExceptions.StringNullOrEmpty("dottedAddress", dottedAddress);
            }

            if (string.IsNullOrEmpty(value))
            {
                throw ArgumentExceptions.StringNullOrEmpty("value", value);
            }

            var attrVal = new AttributeValue(dottedAddress, value);
            // Duplicate dotted addresses are not detected, and each one is added as a separate
            // value.
            Values.Add(attrVal);
        }

        /// <summary>
        /// Creates a UPOP Link that, when invoked, will show, create, and notify
        /// on the creation of a new WorkView object of the specified type with
        /// the attribute values that have been added.
        /// </summary>
        /// <returns>
        /// The URL of the UPOP command.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when no AttributeValues have been supplied.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when the ClassID is less than or equal to 0, or an Attribute Value's dotted address or value is empty.
        /// </exception>
        public string CreateUpopLink()
        {
            // Validate throws before any action is built when the class ID or the values are bad.
            Validate();
            return CreateUpopLink(LoadValues());
        }

        /// <summary>
        /// Returns a Meldanix.Canvas.Automation.CreateWorkviewObjectAction.
        /// </summary>
        private Meldanix.Canvas.Automation.CreateWorkviewObjectAction LoadValues()
        {
            // Converted to a new list, so the built action is not tied to Values.
            var astValues = new System.Collections.Generic.List<Meldanix.Canvas.Automation.UpopAttributeValue>();
            foreach(AttributeValue val in Values)
            {
                astValues.Add(val.ToUpopAttributeValue());
            }

            return new Meldanix.Canvas.Automation.CreateWorkviewObjectAction()
            {
                ClassId = ClassID,
                CreationType = CreationType,
                Values = astValues
            };

        }

        /// <summary>
        /// Validates the WorkView object before creating a UPOP Action.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when no AttributeValues have been supplied.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when the ClassID is less than or equal to 0, or an Attribute Value's dotted address or value is empty.
        /// </exception>
        private void Validate()
        {
            if (ClassID <= 0)
            {
                throw new System.InvalidOperationException("ClassID must be greater than zero.");
            }

            // A creation link without any attribute values is refused.
            if (Values.Count == 0)
            {
                throw new System.InvalidOperationException("Must have at least one Attribute Value");
            }

            // validate attributes
            foreach (var attrVal in Values)
            {
                // Values can be replaced or edited through the internal setter, so they are
                // checked again here. Whitespace-only entries, which the constructor lets through,
                // are rejected at this point.
                if (string.IsNullOrEmpty(attrVal.DottedAddress) || attrVal.DottedAddress.Trim().Length == 0)
                {
                    throw new System.InvalidOperationException("DottedAddress in Attribute Value must not be null or empty");
                }
                if (string.IsNullOrEmpty(attrVal.Value) || attrVal.Value.Trim().Length == 0)
                {
                    throw new System.InvalidOperationException("Value in Attribute Value must not be null or empty");
                }
            }
        }
    }
}
