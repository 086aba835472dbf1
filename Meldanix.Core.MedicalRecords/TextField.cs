/*
 * Free-text search field that stores a single string Value and picks its SQL operator from that
 * value. Serialization and deserialization reuse the base SearchField element layout and add the
 * Value property. Equality requires both the base fields and Value to match, and GetHashCode
 * combines the same two parts.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using System;

namespace Meldanix.Core.MedicalRecords
{
    public class TextField :
        SearchField,
        IEquatable<TextField>
    {
        #region Fields

        /// <summary>
        /// Built once and shared by every TextField; it writes the base properties plus Value.
        /// </summary>
        private static ElementSerializer<TextField> _serializer = SearchField.SerializeBase<TextField>()
            .AddProperty("Value")
            .CreateSerializer();

        /// <summary>
        /// Mirrors the serializer by reading the base properties and then Value, so the two
        /// property lists must change together.
        /// </summary>
        private static ElementDeserializer<TextField> _deserializer = SearchField.DeserializeBase<TextField>()
            .SetProperty("Value")
            .CreateDeserializer();

        /// <summary>
        /// Asterisk and question mark are the only characters treated as wildcards.
        /// </summary>
        private static char[] WildCards = new[] { '*', '?' };

        #endregion

        #region Constructors

        public TextField()
            : base(SearchFieldType.Text)
        { }

        #endregion

        #region Public Properties

        public string Value { get; set; }

        #endregion

        #region Overrides

        public static TextField Deserialize(Element element, Session session)
        {
            return _deserializer.CreateFromElement(element, session);
        }

        /// <summary>
        /// A Value containing any wildcard switches the operator from Equals to Contains: "smi*"
        /// yields Contains, "smith" yields Equals.
        /// </summary>
        public override SearchFieldOperator GetSqlOperator()
        {
            var retVal = SearchFieldOperator.Equals;

            if (HasWildcard())
            {
                retVal = SearchFieldOperator.Contains;
            }

            return retVal;
        }

        /// <summary>
        /// Null and empty strings both count as no value, which also excludes the field from
        /// GetSubsetHasValue and HasFieldValue.
        /// </summary>
        public override bool HasValue()
        {
            return this.Value.IsNotNullOrEmpty();
        }

        public override void SetValue(string value)
        {
            Value = value;
        }
        #endregion

        public bool HasWildcard()
        {
            return this.Value.IndexOfAny(WildCards) > -1;
        }
        #region public

        public override Element Serialize()
        {
            return _serializer.CreateElement(this);
        }

        /// <summary>
        /// Two TextFields are equal only when the base comparison passes and Value matches by
        /// ordinal string comparison; an argument that is not a TextField is never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            TextField other = obj as TextField;
            if (other == null)
            {
                return false;
            }

            return base.Equals(obj) && Value == other.Value;
        }

        public bool Equals(TextField textField)
        {
            if (textField == null)
            {
                return false;
            }

            // Use the equatable on the base class and verify this value is the same as the one incoming.

            return base.Equals(textField) && Value == textField.Value;
        }

        public override int GetHashCode()
        {
            // A null Value hashes as zero, since Equals accepts two null Values as equal.
            return (base.GetHashCode() ^ (this.Value == null ? 0 : this.Value.GetHashCode())).GetHashCode();
        }

        #endregion

    }
}
