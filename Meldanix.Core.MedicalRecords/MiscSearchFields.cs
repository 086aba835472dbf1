/*
 * Defines five concrete search-field kinds for filtering medical records: a date range, a currency
 * amount, a single date, an option picked by a 64-bit number, and a yes/no flag. Each derives from
 * SearchField, whose constructor stamps the matching SearchFieldType. Each kind keeps a static
 * serializer and deserializer that start from the base field list and add the kind's own
 * properties, so Serialize and the static Deserialize convert between the object and an Element.
 * SetValue parses text into the typed value and leaves the field unchanged when parsing fails.
 * Equality and hashing combine the base comparison with the kind's own properties.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;

using Meldanix.Common.Canvas;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Types.Serialization;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Range filter whose two ends are optional on their own; either end alone is enough for
    /// HasValue to report a value.
    /// </summary>
    public class DateRangeField : SearchField, IEquatable<DateRangeField>
    {
        /// <summary>
        /// Built once per type at type initialization: the five base SearchField properties, then
        /// FromDate and ToDate written as nullable values so that an unset end is carried as
        /// absent.
        /// </summary>
        private static readonly ElementSerializer<DateRangeField> _serializer = DateRangeField.SerializeBase<DateRangeField>()
            .AddNullableValue("FromDate")
            .AddNullableValue("ToDate")
            .CreateSerializer();

        /// <summary>
        /// Lists the same names as the serializer, so both ends survive a Serialize/Deserialize
        /// round trip.
        /// </summary>
        private static readonly ElementDeserializer<DateRangeField> _deserializer = DateRangeField.DeserializeBase<DateRangeField>()
            .SetFromNullableValue("FromDate")
            .SetFromNullableValue("ToDate")
            .CreateDeserializer();

        public DateRangeField()
            : base(SearchFieldType.DateRange)
        {
        }

        /// <summary>
        /// The FROM date of the range of dates being searched.
        /// </summary>
        public DateTime? FromDate { get; set; }

        /// <summary>
        /// The TO date of the range of dates being searched.
        /// </summary>
        public DateTime? ToDate { get; set; }

        public override Boolean HasValue()
        {
            return FromDate.HasValue || ToDate.HasValue;
        }

        /// <summary>
        /// A single text input fills only FromDate, and ToDate keeps whatever it held. Parsing uses
        /// DateTime.TryParse with the current culture, and text it rejects leaves both ends as they
        /// were.
        /// </summary>
        public override void SetValue(String value)
        {
            DateTime dateTime;
            if (DateTime.TryParse(value, out dateTime))
            {
                FromDate = dateTime;
            }
        }

        /// <summary>
        /// Hides the base static Deserialize with new so callers get a typed DateRangeField;
        /// SearchField.Deserialize dispatches here when the element's SearchFieldType is DateRange.
        /// </summary>
        public new static DateRangeField Deserialize(Element element, Session session)
        {
            return DateRangeField._deserializer.CreateFromElement(element, session);
        }

        public override Element Serialize()
        {
            return DateRangeField._serializer.CreateElement(this);
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }
            DateRangeField dateRangeField = obj as DateRangeField;
            if (dateRangeField == null)
            {
                return false;
            }
            // base.Equals compares label, meta data type, field type, CanDuplicate and connector,
            // and only then are the dates checked; two unset FromDate values count as equal.
            if (base.Equals(obj)
                && this.FromDate == dateRangeField.FromDate)
            {
                // ToDate rules: both unset is equal, both set compares the values, and exactly one
                // set is unequal.
                if (!this.ToDate.HasValue && !dateRangeField.ToDate.HasValue)
                    return true;
                if (this.ToDate.HasValue && dateRangeField.ToDate.HasValue)
                    return this.ToDate == dateRangeField.ToDate;

                return false;

            }
            return false;
        }

        /// <summary>
        /// Typed overload reached through IEquatable; it applies the same rules as Equals(Object).
        /// </summary>
        public bool Equals(DateRangeField dateRangeField)
        {
            if (dateRangeField == null)
            {
                return false;
            }
            if (base.Equals(dateRangeField)
                && this.FromDate == dateRangeField.FromDate)
            {
                if (!this.ToDate.HasValue && !dateRangeField.ToDate.HasValue)
                    return true;
                if (this.ToDate.HasValue && dateRangeField.ToDate.HasValue)
                    return this.ToDate == dateRangeField.ToDate;

                return false;
            }
            return false;
        }

        public override Int32 GetHashCode()
        {
            // XOR of the base hash and both ends. An unset nullable hashes to zero, so equal
            // fields give equal hashes. When FromDate and ToDate hold the same value, their hashes
            // cancel and the result equals the base hash.
            Int32 hash = base.GetHashCode() ^ this.FromDate.GetHashCode() ^ this.ToDate.GetHashCode();
            return hash.GetHashCode();
        }
    }

    /// <summary>
    /// Amount filter that pairs an optional decimal with a comparison operator.
    /// </summary>
    public class CurrencyField : SearchField, IEquatable<CurrencyField>
    {
        /// <summary>
        /// Value is written as nullable and Operator as a plain property, after the base
        /// properties; the deserializer below reads the same names.
        /// </summary>
        private static readonly ElementSerializer<CurrencyField> _serializer = CurrencyField.SerializeBase<CurrencyField>()
            .AddNullableValue("Value")
            .AddProperty("Operator")
            .CreateSerializer();

        private static readonly ElementDeserializer<CurrencyField> _deserializer = CurrencyField.DeserializeBase<CurrencyField>()
            .SetFromNullableValue("Value")
            .SetProperty("Operator")
            .CreateDeserializer();

        public CurrencyField()
            : base(SearchFieldType.Currency)
        {
            // Starts with no operator, so GetSqlOperator returns None until one is chosen.
            this.Operator = SearchFieldOperator.None;
        }

        public Decimal? Value { get; set; }

        public SearchFieldOperator Operator { get; set; }

        /// <summary>
        /// Maps StartWith to None and returns every other operator as set. For example, Operator =
        /// StartWith yields None, and any other operator comes back unchanged.
        /// </summary>
        public override SearchFieldOperator GetSqlOperator()
        {
            SearchFieldOperator sqlNumericOperator = this.Operator;
            if (sqlNumericOperator == SearchFieldOperator.StartWith)
            {
                sqlNumericOperator = SearchFieldOperator.None;
            }
            return sqlNumericOperator;
        }

        public override Boolean HasValue()
        {
            return this.Value.HasValue;
        }

        /// <summary>
        /// Decimal.TryParse uses the current culture; text that fails to parse leaves Value as it
        /// was, so a new field still reports no value.
        /// </summary>
        public override void SetValue(String value)
        {
            Decimal decimalValue;
            if (Decimal.TryParse(value, out decimalValue))
            {
                this.Value = decimalValue;
            }
        }

        public new static CurrencyField Deserialize(Element element, Session session)
        {
            return CurrencyField._deserializer.CreateFromElement(element, session);
        }

        public override Element Serialize()
        {
            return CurrencyField._serializer.CreateElement(this);
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }
            CurrencyField currencyField = obj as CurrencyField;
            if (currencyField == null)
            {
                return false;
            }
            // Equal only when the base properties, the amount (two nulls match) and the operator
            // all match.
            return base.Equals(obj)
                && this.Value == currencyField.Value
                && this.Operator == currencyField.Operator;
        }

        public bool Equals(CurrencyField currencyField)
        {
            if (currencyField == null)
            {
                return false;
            }
            return base.Equals(currencyField)
                && this.Value == currencyField.Value
                && this.Operator == currencyField.Operator;
        }

        public override Int32 GetHashCode()
        {
            // XOR of base, amount and operator hashes; a null amount contributes zero, consistent
            // with the equality above.
            Int32 hash = base.GetHashCode() ^ this.Value.GetHashCode() ^ this.Operator.GetHashCode();
            return hash.GetHashCode();
        }
    }

    /// <summary>
    /// Single-date filter with a comparison operator; it has the same shape as CurrencyField but
    /// holds a DateTime.
    /// </summary>
    public class DateField : SearchField, IEquatable<DateField>
    {
        private static readonly ElementSerializer<DateField> _serializer = DateField.SerializeBase<DateField>()
            .AddNullableValue("Value")
            .AddProperty("Operator")
            .CreateSerializer();

        private static readonly ElementDeserializer<DateField> _deserializer = DateField.DeserializeBase<DateField>()
            .SetFromNullableValue("Value")
            .SetProperty("Operator")
            .CreateDeserializer();

        public DateField()
            : base(SearchFieldType.Date)
        {
            // Starts with no operator, so an unset field contributes None to the query.
            this.Operator = SearchFieldOperator.None;
        }

        public DateTime? Value { get; set; }

        public SearchFieldOperator Operator { get; set; }

        /// <summary>
        /// As in CurrencyField, StartWith becomes None and all other operators pass through
        /// unchanged.
        /// </summary>
        public override SearchFieldOperator GetSqlOperator()
        {
            SearchFieldOperator sqlNumericOperator = this.Operator;
            if (sqlNumericOperator == SearchFieldOperator.StartWith)
            {
                sqlNumericOperator = SearchFieldOperator.None;
            }
            return sqlNumericOperator;
        }

        public override Boolean HasValue()
        {
            return this.Value.HasValue;
        }

        /// <summary>
        /// DateTime.TryParse with the current culture; a rejected string leaves Value untouched,
        /// and an accepted one replaces it.
        /// </summary>
        public override void SetValue(String value)
        {
            DateTime dateTimeValue;
            if (DateTime.TryParse(value, out dateTimeValue))
            {
                this.Value = dateTimeValue;
            }
        }

        public new static DateField Deserialize(Element element, Session session)
        {
            return DateField._deserializer.CreateFromElement(element, session);
        }

        public override Element Serialize()
        {
            return DateField._serializer.CreateElement(this);
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }
            DateField dateField = obj as DateField;
            if (dateField == null)
            {
                return false;
            }
            return base.Equals(obj)
                && this.Value == dateField.Value
                && this.Operator == dateField.Operator;
        }

        public bool Equals(DateField dateField)
        {
            if (dateField == null)
            {
                return false;
            }
            return base.Equals(dateField)
                && this.Value == dateField.Value
                && this.Operator == dateField.Operator;
        }

        public override Int32 GetHashCode()
        {
            Int32 hash = base.GetHashCode() ^ this.Value.GetHashCode() ^ this.Operator.GetHashCode();
            return hash.GetHashCode();
        }
    }

    /// <summary>
    /// Filter on one option chosen by a 64-bit identifier, plus a CanSearchAll flag that takes part
    /// in serialization, equality and hashing.
    /// </summary>
    public class OptionField : SearchField, IEquatable<OptionField>
    {
        /// <summary>
        /// CanSearchAll is written as a plain property and Value as nullable, both after the base
        /// properties.
        /// </summary>
        private static readonly ElementSerializer<OptionField> _serializer = OptionField.SerializeBase<OptionField>()
            .AddProperty("CanSearchAll")
            .AddNullableValue("Value")
            .CreateSerializer();

        private static readonly ElementDeserializer<OptionField> _deserializer = OptionField.DeserializeBase<OptionField>()
            .SetProperty("CanSearchAll")
            .SetFromNullableValue("Value")
            .CreateDeserializer();

        public OptionField()
            : base(SearchFieldType.Option)
        {
            // New option fields start with CanSearchAll set to true; deserialization overwrites it
            // with the stored value.
            this.CanSearchAll = true;
        }

        public Int64? Value { get; set; }

        public Boolean CanSearchAll { get; set; }

        public override Boolean HasValue()
        {
            return this.Value.HasValue;
        }

        /// <summary>
        /// Int64.TryParse rejects non-numeric and out-of-range text, and in that case leaves Value
        /// unchanged.
        /// </summary>
        public override void SetValue(String value)
        {
            Int64 int64Value;
            if (Int64.TryParse(value, out int64Value))
            {
                this.Value = int64Value;
            }
        }

        public new static OptionField Deserialize(Element element, Session session)
        {
            return OptionField._deserializer.CreateFromElement(element, session);
        }

        public override Element Serialize()
        {
            return OptionField._serializer.CreateElement(this);
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }
            OptionField optionField = obj as OptionField;
            if (optionField == null)
            {
                return false;
            }
            return base.Equals(obj)
                && this.Value == optionField.Value
                && this.CanSearchAll == optionField.CanSearchAll;
        }

        public bool Equals(OptionField optionField)
        {
            if (optionField == null)
            {
                return false;
            }
            return base.Equals(optionField)
               && this.Value == optionField.Value
               && this.CanSearchAll == optionField.CanSearchAll;
        }

        public override Int32 GetHashCode()
        {
            Int32 hash = base.GetHashCode() ^ this.Value.GetHashCode() ^ this.CanSearchAll.GetHashCode();
            return hash.GetHashCode();
        }
    }


    /// <summary>
    /// Yes/no filter that always counts as having a value and does not use an operator.
    /// </summary>
    public class BooleanField : SearchField, IEquatable<BooleanField>
    {
        private static readonly ElementSerializer<BooleanField> _serializer = BooleanField.SerializeBase<BooleanField>()
            .AddProperty("Value")
            .CreateSerializer();

        private static readonly ElementDeserializer<BooleanField> _deserializer = BooleanField.DeserializeBase<BooleanField>()
            .SetProperty("Value")
            .CreateDeserializer();

        public BooleanField()
            : base(SearchFieldType.Boolean)
        {
            // Runs after the base constructor has set CanDuplicate to true, so Boolean fields end
            // up non-duplicable.
            CanDuplicate = false;
        }

        public Boolean Value { get; set; }

        public override SearchFieldOperator GetSqlOperator()
        {
            // Any operator is ignored; the field offers none of its own.
            return SearchFieldOperator.None;
        }

        public override Boolean HasValue()
        {
            // Always true because a bool cannot be unset; a new field therefore filters on false
            // until SetValue or deserialization changes it.
            return true;
        }

        public override void SetValue(String value)
        {
            Boolean boolValue;
            // Only text that Boolean.TryParse accepts, such as "true" or "False", changes Value;
            // anything else, including "1", leaves it as it was.
            if (Boolean.TryParse(value, out boolValue))
            {
                this.Value = boolValue;
            }
        }

        public new static BooleanField Deserialize(Element element, Session session)
        {
            return BooleanField._deserializer.CreateFromElement(element, session);
        }

        public override Element Serialize()
        {
            return BooleanField._serializer.CreateElement(this);
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }
            BooleanField booleanField = obj as BooleanField;
            if (booleanField == null)
            {
                return false;
            }
            return base.Equals(obj)
                && this.Value == booleanField.Value;
        }

        public bool Equals(BooleanField booleanField)
        {
            if (booleanField == null)
            {
                return false;
            }
            return base.Equals(booleanField)
                && this.Value == booleanField.Value;
        }

        public override Int32 GetHashCode()
        {
            Int32 hash = base.GetHashCode() ^ this.Value.GetHashCode();
            return hash.GetHashCode();
        }
    }
}
