using Meldanix.Common;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Base class for Disconnected objects.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class DisconnectedObject : Element, INotifyPropertyChanging, INotifyPropertyChanged, ICloneable
    {
        #region Private fields

        /// <summary>
        /// The backing value for the Timestamp property.
        /// </summary>
        /// <seealso cref="DisconnectedObject"/>
        private System.Data.Linq.Binary _timestamp = DisconnectedUtility.TimeZero;

        #endregion

        #region Constructor, Destructor, Dispose
        /// <summary>
        /// Construct a new instance. The type will be set to "Unknown".
        /// </summary>
        /// <seealso cref="DisconnectedObject"/>
        internal DisconnectedObject()
        {
            // this ctor exists to allow serialization
            // the DisconnectedType property must exist, so make it Unknown
            SetValue("DisconnectedType", "Unknown");
            this.NeedsResolving = false;
        }

        /// <summary>
        /// Construct a new instance of given type.
        /// </summary>
        /// <param name="type">The concrete type name, for example, Document or Field.</param>
        /// <seealso cref="DisconnectedObject"/>
        protected DisconnectedObject(string type) : base(type)
        {
            // The type name is also kept in the property bag, so GetDisconnectedType can read it
            // from a plain Element.
            SetValue("DisconnectedType", type);
        }

        #endregion

        #region Public and Protected Properties and Methods

        /// <summary>
        /// Gets the element name of the Disconnected Object.
        /// </summary>
        [Category("Element Information")]
        [Description("Specifies the name of the element.")]
        public string ElementName
        {
            /// <summary>
            /// Disconnected Objects element names are not equal to their Name.
            /// The elements are typically named for the type they belong to, 
            /// so this is accessing the element name of the underlying Element object.
            /// </summary>
            get { return base.Name; }
        }

        /// <summary>
        /// Gets the Property Bag of the Disconnected object.
        /// </summary>
        [Browsable(false)]
        public Meldanix.Public.IPropertyBag ElementProperties
        {
            /// <summary>
            /// This is what has been implementing Property Bag on our Disconnected object
            /// this is also why the dynamic extensions do not work and how we need to implement
            /// them in the Core and built-in extensions.
            /// </summary>
            get { return base.Properties; }
        }

        /// <summary>
        /// Raised when a property is getting ready to be changed.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// This forwards to the public event so that LINQ to SQL change tracking, which listens
        /// through the interface, and direct subscribers share one handler list.
        /// </summary>
        event PropertyChangingEventHandler INotifyPropertyChanging.PropertyChanging
        {
            add { PropertyChanging += value; }
            remove { PropertyChanging -= value; }
        }

        /// <summary>
        /// Sends the event that a property is getting ready to be changed.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
            {
                // This is always raised with an empty property name, whichever property is about
                // to change.
                PropertyChanging(this, new PropertyChangingEventArgs(string.Empty));
            }
        }

        /// <summary>
        /// Raised when a property has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { PropertyChanged += value; }
            remove { PropertyChanged -= value; }
        }

        /// <summary>
        /// Sends the event that a property has changed.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Gets a value from the Disconnected Objects Property Bag.
        /// </summary>
        /// <typeparam name="T">The Type of the parameter to get from the Property Bag.</typeparam>
        /// <param name="name">The name of the Property from the Property Bag.</param>
        /// <returns>The value from the Property Bag with the given name and type.</returns>
        public T GetValue<T>([CallerMemberName] string name = null)
        {
            // A missing property returns default(T): 0 for numbers and null for strings.
            return GetValue<T>(name, default(T));
        }

        /// <summary>
        /// Gets a value from the Property Bag under the name of the property the expression reads,
        /// e.g. GetValue(() => this.Name) reads "Name".
        /// </summary>
        internal T GetValue<T>(Expression<Func<T>> property)
        {
            return GetValue<T>(((MemberExpression)property.Body).Member.Name);
        }

        /// <summary>
        /// Gets a value from the Disconnected Objects Property Bag, or a defualt value if there is nothing returned.
        /// </summary>
        /// <typeparam name="T">The Type of the parameter to get from the Property Bag.</typeparam>
        /// <param name="name">The name of the Property from the Property Bag.</param>
        /// <param name="defaultValue">The Value to return if the given name does not exsist in the Property Bag.</param>
        /// <returns>The value from the Property Bag with the given name and type.</returns>
        internal T GetValue<T>(string name, T defaultValue)
        {
            return DisconnectedUtility.Convert<object, T>(GetProperty(name), defaultValue);
        }

        /// <summary>
        /// Gets a Decrypted value from the Disconnected Objects Property Bag,
        /// or a defualt value if there is nothing returned.
        /// </summary>
        /// <param name="name">The name of the Property from the Property Bag.</param>
        /// <returns>A decrypted string value from the Property Bag with the given name.</returns>
        internal string GetDecryptedValue(string name)
        {
            // Decrypt the encrypted value, if there is one.
            string value = GetValue<string>(name);
            // Null and empty stored values both return null without calling Decrypt.
            if (!String.IsNullOrEmpty(value))
            {
                return EncryptionManager.Instance.Decrypt(value);
            }
            return null;
        }

        /// <summary>
        /// Sets the value of a Disconnected Object Property Bag specified by name.
        /// Automatically triggers property-changed events and optionally notifies property changed events to specified alias names.
        /// </summary>
        /// <typeparam name="T">The Type of the parameter to set in the property bag.</typeparam>
        /// <param name="name">The name of the Property from the Property Bag.</param>
        /// <param name="value">The value to set in the Property Bag.</param>
        /// <param name="aliasPropertyNames">Optional names of alias properties to send the property-changed event. Can be null.</param>
        internal bool SetValue<T>(string name, T value, params string[] aliasPropertyNames)
        {
            bool returnVal = false;
            // When Object.Equals finds the value unchanged, nothing is written, no event is
            // raised, and the method returns false.
            if (!Object.Equals(GetProperty(name), value))
            {
                // The Changing event fires before the write and the Changed event after it, so
                // listeners can capture the old state first.
                SendPropertyChanging();
                returnVal = SetProperty(name, value);
                SendPropertyChanged(name);
                // Aliases let a wrapper property stored under a different key be refreshed too, as
                // DataSetValue does with "EncryptedRawValue". Alias events fire after the main
                // one.
                if (aliasPropertyNames != null)
                {
                    foreach (string aliasName in aliasPropertyNames)
                    {
                        SendPropertyChanged(aliasName);
                    }
                }
            }
            return returnVal;
        }

        /// <summary>
        /// Sets a value in the Property Bag under the name of the property the expression reads,
        /// e.g. SetValue(() => this.Name, value) writes "Name".
        /// </summary>
        internal bool SetValue<T>(Expression<Func<T>> property, T value)
        {
            return SetValue(((MemberExpression)property.Body).Member.Name, value);
        }

        /// <summary>
        /// Sets the value of a Disconnected Object Property Bag specified by name as long as the given value is below the specified length.
        /// Automatically triggers property-changed events and optionally notifies property changed events to specified alias names.
        /// </summary>
        /// <param name="name">The name of the Property from the Property Bag.</param>
        /// <param name="value">The value of the string to set in the Property Bag.</param>
        /// <param name="maxLength">The maximum number of characters for the value to set.</param>
        /// <param name="aliasPropertyNames">Optional names of alias properties to send the property-changed event. Can be null.</param>
        /// <seealso cref="GenericDisconnectedObject"/>
        internal bool SetStringValue(string name, string value, int maxLength, params string[] aliasPropertyNames)
        {
            // check the length of the string, if it is too long an exception is raised.
            Guard.IsStringLengthUnderMaximum(value, maxLength);


            // The length check above runs before the equality check, so an over-long value throws
            // even if it equals the current one.
            return SetValue(name, value, aliasPropertyNames);
        }

        /// <summary>
        /// Sets the value of a Disconnected Object Property Bag specified by name.
        /// Automatically triggers property-changed events and optionally notifies property changed events to specified alias names.
        /// All values are converted to upper case.
        /// </summary>
        /// <param name="name">The name of the Property from the Property Bag.</param>
        /// <param name="value">The string value to set in the Property Bag.</param>
        internal bool SetStringUpperInvariant(string name, string value)
        {
            // A null value is stored as an empty string. For example, "abc" is stored as "ABC".
            return SetValue(name, (value ?? String.Empty).ToUpperInvariant());
        }

        /// <summary>
        /// Sets the encrypted value of a Disconnected Object Property Bag specified by name.
        /// </summary>
        /// <param name="name">The name of the Property from the Property Bag.</param>
        /// <param name="value">The unencrypted string value to set in the Property Bag.</param>
        internal bool SetUnencryptedValue(string name, string value)
        {
            // Plain text is encrypted before the comparison, so the change check works on the
            // encrypted text.
            return SetEncryptedValue(name, EncryptionManager.Instance.Encrypt(value));
        }

        /// <summary>
        /// Sets the encrypted value of a Disconnected Object Property Bag specified by name.
        /// </summary>
        /// <param name="name">The name of the Property from the Property Bag.</param>
        /// <param name="value">The encrypted string value to set in the Property Bag.</param>
        internal bool SetEncryptedValue(string name, string value)
        {
            bool returnVal = false;
            // Convert.ToString turns a missing (null) value into an empty string, so setting ""
            // over a missing value raises no events and returns false.
            if (!String.Equals(Convert.ToString(GetProperty(name)), value))
            {
                SendPropertyChanging();
                returnVal = SetProperty(name, value);
                SendPropertyChanged(name);
            }
            return returnVal;
        }

        /// <summary>
        /// Gets or sets a value indicating whether a given element is a child.
        /// Modifying this value generates property-changed events.
        /// </summary>
        [Browsable(false)]
        public bool IsChild
        {
            get
            {
                return base.IsChild;
            }

            set
            {
                // Events are raised only when the flag actually changes.
                if (base.IsChild != value)
                {
                    SendPropertyChanging();
                    base.IsChild = value;
                    SendPropertyChanged("IsChild");
                }
            }
        }

        /// <summary>
        /// Gets or sets the property collection for the given element.
        /// These properties may includeEncryption keys, 
        /// normalized values, and other values.
        /// </summary>
        [Browsable(false)]
        public Meldanix.Public.IPropertyBag Properties
        {
            get
            {
                return base.Properties;
            }
        }

        /// <summary>
        /// Gets or sets the name for this element.
        /// </summary>
        [Browsable(false)]
        public virtual string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        /// <summary>
        /// Gets or sets the Disconneted elements type.
        /// </summary>
        [Category("Disconnected Object Information")]
        internal string DisconnectedType
        {
            get { return GetValue<string>("DisconnectedType"); }
        }

        /// <summary>
        /// Gets a copy of the Disconnected Objects timestamp.
        /// </summary>
        /// <returns>A copy of the Disconnected Objects Timestamp.</returns>
        internal System.Data.Linq.Binary GetTimestamp()
        {
            return _timestamp;
        }

        /// <summary>
        /// The Object sets a new time stamp based on the value passed in.
        /// </summary>
        /// <param name="newTimestamp">A rowversion used for concurrency checking.</param>
        internal void SetTimestamp(System.Data.Linq.Binary newTimestamp)
        {
            // Unlike SetValue, this always raises both events, even when the timestamp is
            // unchanged.
            SendPropertyChanging();
            _timestamp = newTimestamp;
            SendPropertyChanged("Timestamp");
        }

        /// <remarks>
        /// override is required
        /// </remarks>
        /// <inheritDoc />
        public virtual object Clone()
        {
            // throw not implemented exception for convenience purposes only
            // derived classes must implemnet Clone()
            throw new NotImplementedException("ICloneable.Clone() must be overridden by descendant objects.");
        }

        /// <summary>
        /// Properties being cloned must have the GetValue<T> and SetValue<T> calls used, 
        /// so this goes through the current properties and copies them.
        /// </summary>
        /// <typeparam name="T">The type of object from the Disconnected Object Property Bag.</typeparam>
        /// <param name="theClone">A typed clone object to add the properties of the called to object to.</param>
        /// <returns>A Clone of the called Disconnected Object.</returns>
        protected T CloneAssist<T>(T theClone) where T : DisconnectedObject
        {
            // Each entry goes through SetValue, so the clone raises change events for every key
            // that differs from its own defaults.
            foreach (System.Collections.DictionaryEntry property in Properties)
            {
                theClone.SetValue(property.Key.ToString(), property.Value);
            }
            // The timestamp is kept outside the property bag and has to be copied separately.
            theClone.Timestamp = this.Timestamp;
            return theClone;
        }

        /// <summary>
        /// Clones the Disconnected object.
        /// </summary>
        /// <typeparam name="T">The Type of Disconnected object to clone.</typeparam>
        /// <returns>A clone of this Disconnected object.</returns>
        internal T CreateTypedClone<T>() where T : DisconnectedObject, new()
        {
            // The new instance's constructor values, such as DisconnectedType "Unknown", are
            // overwritten by the copied bag.
            T theClone = new T();
            return CloneAssist(theClone);
        }

        /// <summary>
        /// Creates an Update Event conducted on this Disconnected object.
        /// </summary>
        /// <param name="status">
        /// Specifies how the current Disconnected object is changing.
        /// If status is set to RecordStatus.New, it generates a NewUpdateEvent.
        /// If status is set to RecordStatus.Deleted, it generates a DeleteUpdateEvent.
        /// If status is set to RecordStatus.Modified, it generates a ModifyUpdateEvent.
        /// </param>
        /// <returns>The update event, or null if there is none for the status.</returns>
        public UpdateEvent CreateUpdateEvent(RecordStatus status)
        {
            UpdateEvent ev = null;
            // Any status other than New, Modified or Deleted gives null, and so does a subclass
            // that does not override the matching Create method.
            switch (status)
            {
                case RecordStatus.New:
                    ev = CreateNewEvent();
                    break;
                case RecordStatus.Modified:
                    ev = CreateModifiedEvent();
                    break;
                case RecordStatus.Deleted:
                    ev = CreateDeletedEvent();
                    break;
                default:
                    ev = null;
                    break;
            }
            // FieldApplicationID is stamped only when a current data context exists; otherwise the
            // event keeps its own value.
            if (ev != null && OnBaseDataContext.Current != null)
            {
                ev.FieldApplicationID = OnBaseDataContext.Current.CurrentFieldApplicationID;
            }
            return ev;
        }

        /// <summary>
        /// Specifies the Update Event for a New Disconnected Object.
        /// </summary>
        /// <returns>Specializing objects should return a NewUpdateEvent. Returns null by default.</returns>
        protected virtual UpdateEvent CreateNewEvent()
        {
            return null;
        }

        /// <summary>
        /// Specifies the Update Event for a Modified Disconnected Object.
        /// </summary>
        /// <returns>Specializing objects should return a ModifyUpdateEvent. Returns null by default.</returns>
        protected virtual UpdateEvent CreateModifiedEvent()
        {
            return null;
        }

        /// <summary>
        /// Specifies the Update Event for a Deleted Disconnected Object.
        /// </summary>
        /// <returns>Specializing objects should return a DeleteUpdateEvent. Returns null by default.</returns>
        protected virtual UpdateEvent CreateDeletedEvent()
        {
            return null;
        }
        /// <remarks>
        /// Authorized for all.
        /// </remarks>
        public virtual string ToDebugString()
        {
            // start at about double, but only get byte count, not sizeof your Properties
            System.Text.StringBuilder sb = new System.Text.StringBuilder(PropertyNames.Count * 16);
            // The hash code is right-aligned to 13 characters. The initial capacity is 16
            // characters per property name, for example 48 for three names; the builder grows past
            // that as needed.
            sb.AppendFormat("{0,13}", this.GetHashCode());
            sb.AppendFormat(",{0}", GetType().Name);
            foreach (var property in PropertyNames)
            {
                sb.AppendFormat(",{0}={1}", property, base[property]);
            }
            return sb.ToString();
        }

        #endregion // Public
        #region internal members
        
        /// <summary>
        /// Gets and sets a flag that specifies the element requires resolving against 
        /// the data in the local database.
        /// </summary>
        [Browsable(false)]
        internal bool NeedsResolving { get; set; }

        /// <summary>
        /// Virtual Resolve Method the constructs a DisconnectedObject from the local database.
        /// </summary>
        /// <remarks>
        /// This needs to create an unwrapping DataContext.
        /// </remarks>
        /// <returns>Successfully resolved element or not.</returns>
        internal virtual bool Resolve()
        {
            // By default this reports success without touching the local database; subclasses
            // override it to resolve.
            return true;
        }

        /// <summary>
        /// Virtual Resolve Method the constructs a DisconnectedObject from the local database.
        /// </summary>
        /// <param name="context">OnBase Data Context of the current user.</param>
        /// <returns>Successfully resolved element or not.</returns>
        internal virtual bool Resolve(OnBaseDataContext context)
        {
            return true;
        }

        #endregion // internal

        #region helpers

        /// <summary>
        /// Every name is checked rather than stopping at the first miss. The result is true only
        /// when all are present, and also when propertyNames is empty.
        /// </summary>
        public static bool IsElementSchemaMatch(IEnumerable<string> propertyNames, Element element)
        {
            bool isMatch = true;
            foreach (string p in propertyNames)
            {
                isMatch &= element.ContainsProperty(p);
            }
            return isMatch;
        }

        #endregion //helpers

        [Browsable(false)]
        internal abstract ReadOnlyCollection<string> PropertyNames
        {
            get;
        }

        internal string GetStringUppercaseInvariant(string name)
        {
            // string.Empty is passed as the fallback so ToUpperInvariant has a non-null default to
            // work on.
            return GetValue<string>(name, string.Empty).ToUpperInvariant();
        }

        internal DateTime GetDateTimeValue(string name)
        {
            // Dates are stored in the bag as a long epoch value and converted on each read and
            // write.
            return Public.Utility.EpochToDateTime(GetValue<long>(name));
        }

        internal void SetDateTimeValue(string name, DateTime value)
        {
            SetValue(name, Public.Utility.DateTimeToEpoch(value));
        }

        /// <summary>
        /// Each subclass decides where its timestamp is kept; DataSetValue routes it through
        /// GetTimestamp and SetTimestamp.
        /// </summary>
        [Browsable(false)]
        protected abstract System.Data.Linq.Binary Timestamp
        {
            get;
            set;
        }

        public abstract string GetHashString();

        private static class PropertyNameDefinitions
        {
            public const string DisconnectedType = "DisconnectedType";
        }

    }

    internal static class DisconnectedObjectUtility
    {
        internal static string GetDisconnectedType(this Element element)
        {
            // The as cast returns null when the stored value is not a string.
            return element["DisconnectedType"] as string;
        }
    }

}
