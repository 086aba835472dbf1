using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// The configuration of a task: named values, the task's XML configuration document, its
    /// related item configuration and its form fields. Every change raises BeforeChanged and
    /// Changed (the latter held back while firing is suspended), and the callbacks registered
    /// for the changed property.
    /// </summary>
    public class TaskConfigurationImpl : ITaskConfigurationInternal
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>(StringComparer.Ordinal);
        private readonly Dictionary<string, List<Action<TaskConfigurationChangedEventArgs>>> _callbacks =
            new Dictionary<string, List<Action<TaskConfigurationChangedEventArgs>>>(StringComparer.Ordinal);
        private string _xml;
        private IRelatedTaskConfiguration _relatedConfiguration;
        private IFormField[] _formFieldsConfiguration;
        private bool _isReadOnly;
        private int _suspendCount;
        private bool _changedWhileSuspended;

        public event EventHandler BeforeChanged;

        public event EventHandler<TaskConfigurationChangedEventArgs> Changed;

        /// <summary>Gets the values by name; changes made here raise no events.</summary>
        public IDictionary<string, object> Properties => _properties;

        public object this[string name]
        {
            get
            {
                object value;
                return _properties.TryGetValue(name, out value) ? value : null;
            }
            set { SetValue(name, value); }
        }

        public string Xml
        {
            get => _xml;
            set
            {
                string old = _xml;
                if (old == value)
                {
                    return;
                }
                OnBeforeChanged();
                _xml = value;
                OnChanged(new TaskConfigurationChangedEventArgs(nameof(Xml), old, value));
            }
        }

        /// <summary>Gets or sets <see cref="Xml"/> as GZip-compressed UTF-8; null stands for no document.</summary>
        public byte[] CompressedXml
        {
            get
            {
                if (_xml == null)
                {
                    return null;
                }
                using (var output = new MemoryStream())
                {
                    using (var zip = new GZipStream(output, CompressionMode.Compress))
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(_xml);
                        zip.Write(bytes, 0, bytes.Length);
                    }
                    return output.ToArray();
                }
            }
            set
            {
                if (value == null)
                {
                    Xml = null;
                    return;
                }
                using (var input = new GZipStream(new MemoryStream(value), CompressionMode.Decompress))
                using (var reader = new StreamReader(input, Encoding.UTF8))
                {
                    Xml = reader.ReadToEnd();
                }
            }
        }

        public IRelatedTaskConfiguration RelatedConfiguration
        {
            get => _relatedConfiguration;
            set
            {
                IRelatedTaskConfiguration old = _relatedConfiguration;
                if (ReferenceEquals(old, value))
                {
                    return;
                }
                OnBeforeChanged();
                _relatedConfiguration = value;
                OnChanged(new TaskConfigurationChangedEventArgs(nameof(RelatedConfiguration), old, value));
            }
        }

        public IFormField[] FormFieldsConfiguration
        {
            get => _formFieldsConfiguration;
            set
            {
                IFormField[] old = _formFieldsConfiguration;
                if (ReferenceEquals(old, value))
                {
                    return;
                }
                OnBeforeChanged();
                _formFieldsConfiguration = value;
                OnChanged(new TaskConfigurationChangedEventArgs(nameof(FormFieldsConfiguration), old, value));
            }
        }

        /// <summary>Gets or sets the property bag type, held under WFPropBagType.</summary>
        public PropertyBagType WFPropertyBagType
        {
            get => WorkflowCommonUtils.GetWFPropertyBagType(this);
            set => Set(WorkflowCommonUtils.WFPropBagTypeKey, (long)value);
        }

        /// <summary>Gets or sets a value indicating whether changes are refused.</summary>
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set => _isReadOnly = value;
        }

        public void Set(string key, bool value) => SetValue(key, value);
        public void Set(string key, long value) => SetValue(key, value);
        public void Set(string key, string value) => SetValue(key, value);
        public void Set(string key, DateTime value) => SetValue(key, value);
        public void Set(string key, IItemID value) => SetValue(key, value);
        public void Set(string key, bool[] value) => SetValue(key, value);
        public void Set(string key, long[] value) => SetValue(key, value);
        public void Set(string key, string[] value) => SetValue(key, value);
        public void Set(string key, IItemID[] value) => SetValue(key, value);
        public void Set(string key, DateTime[] value) => SetValue(key, value);
        public void Set(string key, IItemIDOrNameWrapper[] value) => SetValue(key, value);
        public void Set(string key, IFormField[] value) => SetValue(key, value);

        public bool TryGetValue(string key, out bool value)
        {
            object raw;
            if (TryGetRaw(key, out raw))
            {
                if (raw is bool b)
                {
                    value = b;
                    return true;
                }
                if (raw is string s && Boolean.TryParse(s, out b))
                {
                    value = b;
                    return true;
                }
                if (raw is IConvertible && !(raw is string))
                {
                    value = Convert.ToInt64(raw, CultureInfo.InvariantCulture) != 0;
                    return true;
                }
            }
            value = default;
            return false;
        }

        public bool TryGetValue(string key, out long value)
        {
            object raw;
            if (TryGetRaw(key, out raw))
            {
                if (raw is long l)
                {
                    value = l;
                    return true;
                }
                if (raw is string s)
                {
                    return Int64.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
                }
                if (raw is IConvertible && !(raw is DateTime))
                {
                    value = Convert.ToInt64(raw, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            value = default;
            return false;
        }

        public bool TryGetValue(string key, out string value)
        {
            object raw;
            if (TryGetRaw(key, out raw) && (raw == null || raw is string || raw is IConvertible))
            {
                value = raw == null ? null : Convert.ToString(raw, CultureInfo.InvariantCulture);
                return true;
            }
            value = null;
            return false;
        }

        public bool TryGetValue(string key, out DateTime value)
        {
            object raw;
            if (TryGetRaw(key, out raw))
            {
                if (raw is DateTime d)
                {
                    value = d;
                    return true;
                }
                if (raw is string s)
                {
                    return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out value);
                }
            }
            value = default;
            return false;
        }

        public bool TryGetValue(string key, out IItemID value) => TryGetAs(key, out value);
        public bool TryGetValue(string key, out long[] value) => TryGetAs(key, out value);
        public bool TryGetValue(string key, out bool[] value) => TryGetAs(key, out value);
        public bool TryGetValue(string key, out string[] value) => TryGetAs(key, out value);
        public bool TryGetValue(string key, out IItemID[] value) => TryGetAs(key, out value);
        public bool TryGetValue(string key, out DateTime[] value) => TryGetAs(key, out value);
        public bool TryGetValue(string key, out IItemIDOrNameWrapper[] value) => TryGetAs(key, out value);
        public bool TryGetValue(string key, out IFormField[] value) => TryGetAs(key, out value);

        /// <summary>
        /// Reads the value as T through the typed overload for bool, long, string and DateTime
        /// (with their conversions); any other T is returned when the stored value is a T.
        /// </summary>
        public bool TryGetValue<T>(string key, out T value)
        {
            object typed;
            bool found;
            if (typeof(T) == typeof(bool))
            {
                found = TryGetValue(key, out bool b);
                typed = b;
            }
            else if (typeof(T) == typeof(long))
            {
                found = TryGetValue(key, out long l);
                typed = l;
            }
            else if (typeof(T) == typeof(string))
            {
                found = TryGetValue(key, out string s);
                typed = s;
            }
            else if (typeof(T) == typeof(DateTime))
            {
                found = TryGetValue(key, out DateTime d);
                typed = d;
            }
            else
            {
                found = TryGetRaw(key, out typed) && (typed == null || typed is T);
            }
            value = found && typed != null ? (T)typed : default(T);
            return found;
        }

        public bool Remove(string key)
        {
            object old;
            if (key == null || !_properties.TryGetValue(key, out old))
            {
                return false;
            }
            VerifyIsReadWrite();
            OnBeforeChanged();
            _properties.Remove(key);
            OnChanged(new TaskConfigurationChangedEventArgs(key, old, null));
            return true;
        }

        public bool ContainsKey(string key)
        {
            return key != null && _properties.ContainsKey(key);
        }

        public XmlDocument GetXmlDocument()
        {
            return GetXmlDocument(null);
        }

        public XmlDocument GetXmlDocument(string defaultXml)
        {
            string xml = String.IsNullOrEmpty(_xml) ? defaultXml : _xml;
            if (String.IsNullOrEmpty(xml))
            {
                return null;
            }
            var document = new XmlDocument { XmlResolver = null };
            SecureXmlDocument.SecureLoadXml(document, xml);
            return document;
        }

        public void Clear()
        {
            VerifyIsReadWrite();
            OnBeforeChanged();
            _properties.Clear();
            _xml = null;
            _relatedConfiguration = null;
            _formFieldsConfiguration = null;
            OnChanged(new TaskConfigurationChangedEventArgs(null, null, null));
        }

        public void SetFrom(ITaskConfiguration other, IEnumerable<string> excludePropertyNames)
        {
            var exclude = new HashSet<string>(excludePropertyNames ?? Enumerable.Empty<string>(), StringComparer.Ordinal);
            SuspendChangedEventsFiring();
            try
            {
                foreach (KeyValuePair<string, object> entry in other)
                {
                    if (!exclude.Contains(entry.Key))
                    {
                        SetValue(entry.Key, entry.Value);
                    }
                }
                if (!exclude.Contains(nameof(Xml)))
                {
                    Xml = other.Xml;
                }
                if (!exclude.Contains(nameof(RelatedConfiguration)))
                {
                    RelatedConfiguration = other.RelatedConfiguration?.Clone();
                }
                if (!exclude.Contains(nameof(FormFieldsConfiguration)))
                {
                    FormFieldsConfiguration = other.FormFieldsConfiguration;
                }
            }
            finally
            {
                ResumeChangedEventsFiring();
            }
        }

        public void SuspendChangedEventsFiring()
        {
            _suspendCount++;
        }

        /// <summary>
        /// Ends one suspension; when the last one ends and something changed meanwhile, Changed
        /// is raised once with no property name.
        /// </summary>
        public void ResumeChangedEventsFiring()
        {
            if (_suspendCount == 0)
            {
                return;
            }
            _suspendCount--;
            if (_suspendCount == 0 && _changedWhileSuspended)
            {
                _changedWhileSuspended = false;
                Changed?.Invoke(this, new TaskConfigurationChangedEventArgs(null, null, null));
            }
        }

        public void RegisterPropertyChangedCallback(string propertyName, EventHandler<TaskConfigurationChangedEventArgs> handler, bool useCurrentSynchronizationContext = false)
        {
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }
            SynchronizationContext context = useCurrentSynchronizationContext ? SynchronizationContext.Current : null;
            Action<TaskConfigurationChangedEventArgs> callback = context == null
                ? (Action<TaskConfigurationChangedEventArgs>)(e => handler(this, e))
                : e => context.Post(o => handler(this, e), null);

            List<Action<TaskConfigurationChangedEventArgs>> list;
            if (!_callbacks.TryGetValue(propertyName, out list))
            {
                list = new List<Action<TaskConfigurationChangedEventArgs>>();
                _callbacks.Add(propertyName, list);
            }
            list.Add(callback);
        }

        /// <summary>
        /// Orders by the number of values, then by the names and values, then by the XML; 0 when
        /// both hold the same configuration.
        /// </summary>
        public int CompareTo(ITaskConfiguration other)
        {
            if (other == null)
            {
                return 1;
            }
            var mine = _properties.OrderBy(o => o.Key, StringComparer.Ordinal).ToList();
            var theirs = other.OrderBy(o => o.Key, StringComparer.Ordinal).ToList();
            int result = mine.Count.CompareTo(theirs.Count);
            for (int i = 0; result == 0 && i < mine.Count; i++)
            {
                result = String.CompareOrdinal(mine[i].Key, theirs[i].Key);
                if (result == 0)
                {
                    result = String.CompareOrdinal(ValueText(mine[i].Value), ValueText(theirs[i].Value));
                }
            }
            return result != 0 ? result : String.CompareOrdinal(_xml ?? String.Empty, other.Xml ?? String.Empty);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _properties.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void SetValue(string key, object value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            object old;
            bool had = _properties.TryGetValue(key, out old);
            if (had && Equals(old, value))
            {
                return;
            }
            VerifyIsReadWrite();
            OnBeforeChanged();
            _properties[key] = value;
            OnChanged(new TaskConfigurationChangedEventArgs(key, old, value));
        }

        private bool TryGetRaw(string key, out object value)
        {
            value = null;
            return key != null && _properties.TryGetValue(key, out value);
        }

        private bool TryGetAs<T>(string key, out T value) where T : class
        {
            object raw;
            if (TryGetRaw(key, out raw) && (raw == null || raw is T))
            {
                value = (T)raw;
                return true;
            }
            value = null;
            return false;
        }

        private void VerifyIsReadWrite()
        {
            if (_isReadOnly)
            {
                throw new InvalidOperationException("The task configuration is read-only.");
            }
        }

        private void OnBeforeChanged()
        {
            BeforeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnChanged(TaskConfigurationChangedEventArgs e)
        {
            List<Action<TaskConfigurationChangedEventArgs>> list;
            if (e.PropertyName != null && _callbacks.TryGetValue(e.PropertyName, out list))
            {
                foreach (var callback in list.ToArray())
                {
                    callback(e);
                }
            }

            if (_suspendCount > 0)
            {
                _changedWhileSuspended = true;
                return;
            }
            Changed?.Invoke(this, e);
        }

        private static string ValueText(object value)
        {
            if (value is IEnumerable sequence && !(value is string))
            {
                return String.Join("\u001f", sequence.Cast<object>().Select(ValueText));
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? String.Empty;
        }
    }
}
