using System;
using System.Collections.Generic;
using System.Globalization;
using Meldanix;
using Meldanix.WorkView;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// Base of the typed attribute values: holds the value as <typeparamref name="T"/> and gives
    /// the string forms (value, database, localized) through the type's overrides.
    /// </summary>
    public abstract class AttributeValue<T> : IAttributeValue {
        /// <summary>
        /// The value a Decimal attribute value holds before one is set: none.
        /// </summary>
        public static readonly decimal? EMPTY_DECIMAL_VALUE = null;

        protected AttributeValue(ISession session, IAttribute attribute, CultureInfo culture) {
            this.Session = session;
            this.Attribute = attribute;
            this.Culture = culture ?? CultureInfo.CurrentCulture;
            this.ActualValue = this.defaultValue;
        }

        #region Properties

        public ISession Session { get; private set; }

        public IAttribute Attribute { get; private set; }

        /// <summary>
        /// The culture the localized string is composed for.
        /// </summary>
        public CultureInfo Culture { get; private set; }

        /// <summary>
        /// The value in its own type.
        /// </summary>
        public T ActualValue { get; protected set; }

        public abstract AttributeType Type { get; }

        /// <summary>
        /// The value before one is set.
        /// </summary>
        protected virtual T defaultValue {
            get { return default(T); }
        }

        public virtual object RawValue {
            get { return this.ActualValue; }
            set { setValue(value == null ? null : value.ToString()); }
        }

        public string Value {
            get { return getValue(this.ActualValue); }
            set { setValue(value); }
        }

        public string DBValue {
            get { return getDBValue(this.ActualValue); }
        }

        public virtual bool IsBlank {
            get { return this.ActualValue == null; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Parses and checks the string and sets <see cref="ActualValue"/>.
        /// </summary>
        protected abstract void setValue(String value);

        /// <summary>
        /// The value's database representation.
        /// </summary>
        protected abstract string getDBValue(T value);

        /// <summary>
        /// The value's string representation in no particular culture.
        /// </summary>
        protected abstract string getValue(T value);

        /// <summary>
        /// The value's string representation in <see cref="Culture"/>.
        /// </summary>
        protected virtual string ComposeLocalizedString(T value) {
            return getValue(value);
        }

        public string GetLocalizedString() {
            return this.IsBlank ? String.Empty : ComposeLocalizedString(this.ActualValue);
        }

        public object Clone() {
            return this.MemberwiseClone();
        }

        public int CompareTo(IAttributeValue other) {
            if (other == null)
                return 1;
            AttributeValue<T> typed = other as AttributeValue<T>;
            if (typed != null)
                return Comparer<T>.Default.Compare(this.ActualValue, typed.ActualValue);
            return String.Compare(this.DBValue, other.DBValue, StringComparison.Ordinal);
        }

        public bool Equals(IAttributeValue other) {
            if (other == null)
                return false;
            if (this.Attribute != null && other.Attribute != null && this.Attribute.ID != other.Attribute.ID)
                return false;
            return CompareTo(other) == 0;
        }

        public override bool Equals(object obj) {
            return Equals(obj as IAttributeValue);
        }

        public override int GetHashCode() {
            return this.ActualValue == null ? 0 : EqualityComparer<T>.Default.GetHashCode(this.ActualValue);
        }

        public override string ToString() {
            return this.Value;
        }

        #endregion
    }
}
