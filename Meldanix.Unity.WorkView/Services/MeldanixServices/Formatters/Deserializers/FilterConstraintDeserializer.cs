/*
 * Builds FilterConstraint items from Elements. Each constraint gets its dotted addresses,
 * operator, grouping and connector, with Equal, NoParenthesis and AndConnector as the GetEnum
 * defaults. It then gets only those typed comparison values whose properties are non-null on the
 * element. The Filter property is shared state, so every constraint made by this instance points
 * at whatever Filter was set before the call.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class FilterConstraintDeserializer : FullDeserializer<FilterConstraint, FilterConstraintList>
    {
        /// <summary>
        /// The caller sets this before calling Deserialize. If it changes between calls, later
        /// constraints point at the new Filter while earlier ones keep the old one.
        /// </summary>
        public Filter Filter { get; internal set; }

        public FilterConstraintDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override FilterConstraintList CreateItemList()
        {
            return new FilterConstraintList();
        }

        public override FilterConstraint Deserialize(Element element)
        {
            FilterConstraint filterConstraint = new FilterConstraint(Application)
            {
                Filter = this.Filter,
                DottedAddress = element.GetString("NamedDottedAddress"),
                NumericDottedAddress = element.GetString("NumericDottedAddress"),
                Operator = element.GetEnum("Operator", Operator.Equal),
                Grouping = element.GetEnum("Grouping", Grouping.NoParenthesis),
                Connector = element.GetEnum("Connector", Connector.AndConnector),
                FilterID = element.GetID("FilterId"),
            };

            // Each typed value is copied only when it is present. A missing or null property
            // leaves that field at the constraint's own default.
            if (element.Properties["StringValue"] != null)
            {
                filterConstraint.AlphanumericValue = element.GetString("StringValue");
            }

            if (element.Properties["IntegerValue"] != null)
            {
                filterConstraint.IntegerValue = element.GetLong("IntegerValue");
            }

            if (element.Properties["BooleanValue"] != null)
            {
                filterConstraint.BooleanValue = element.GetBool("BooleanValue");
            }

            if (element.Properties["CurrencyValue"] != null)
            {
                filterConstraint.CurrencyValue = element.GetDecimal("CurrencyValue");
            }

            if (element.Properties["DateTimeValue"] != null)
            {
                filterConstraint.DateTimeValue = element.GetDateTime("DateTimeValue");
            }

            // Unlike AttributeValueDeserializer, this code does not trim the date to its day, so
            // any time part is kept.
            if (element.Properties["DateValue"] != null)
            {
                filterConstraint.DateValue = element.GetDateTime("DateValue");
            }

            if (element.Properties["FloatingPointValue"] != null)
            {
                filterConstraint.FloatingPointValue = element.GetDouble("FloatingPointValue");
            }

            if (element.Properties["DecimalValue"] != null)
            {
                filterConstraint.DecimalValue = element.GetDecimal("DecimalValue");
            }

            if (element.Properties["RelationshipValue"] != null)
            {
                filterConstraint.RelationshipValue = element.GetLong("RelationshipValue");
            }

            if (element.Properties["DocumentValue"] != null)
            {
                filterConstraint.DocumentValue = element.GetID("DocumentValue");
            }

            // Value is read with the untyped GetProperty, while the fields above use typed
            // getters.
            if (element.Properties["Value"] != null)
            {
                filterConstraint.Value = element.GetProperty("Value");
            }

            return filterConstraint;
        }
    }
}
