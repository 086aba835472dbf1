/*
 * Parses a dot-separated path of attribute IDs or names, starting at a WorkView class, into the
 * attributes it walks through. Each segment is resolved against the current class, and a segment
 * whose attribute relates to another class moves the search to that class for the next segment.
 * The constructor records the attributes both in order and by segment text, marks the address
 * invalid on a blank or unknown segment, and keeps the text as either its numeric or its named
 * form; the other form is converted on demand. Trim methods build new addresses from the stored
 * text, and enumeration resolves that text again from scratch.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Logging;
using Meldanix.Providers;
using Meldanix.Types;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Providers;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    public class DottedAddress : IEnumerable<IAttribute>, IDottedAddress
    {
        private String DataSourceName;
        IClass _class;
        private String _namedDottedAddress;
        private String _numericDottedAddress;
        private Int64 _length;
        private DottedAddressType _type;
        private readonly IProviderAccess _providerAccess;

        internal DottedAddress(ISession session, IClass wvClass, String dottedAddress, IProviderAccess providerAccess)
            : this(session.DataSourceName, wvClass, dottedAddress, providerAccess) { }
        
        /// <summary>
        /// Maps each segment's text, as written and including any '$' prefix, to its attribute.
        /// Only the first occurrence of a repeated segment is kept.
        /// </summary>
        private Dictionary<String, IAttribute> _addressToAttribute = new Dictionary<string, IAttribute>();
        /// <summary>
        /// Holds every resolved segment in address order, duplicates included; segments that are
        /// blank or unresolved are absent.
        /// </summary>
        private List<IAttribute> _attributesInOrder = new List<IAttribute>();

        internal DottedAddress(String datasourceName, IClass wvClass, String dottedAddress, IProviderAccess providerAccess)
        {
            Guard.VerifyArgumentNotNull(providerAccess, nameof(providerAccess));

            _providerAccess = providerAccess;
            IsValid = true;
            DataSourceName = datasourceName;

            // When no class is given, the starting class comes from the first segment. _class
            // keeps the starting class, while startingClass moves along related classes.
            var startingClass = _class = GetStartingClass(wvClass, dottedAddress);
            bool namedAttributesOnly = true;
            // Splitting "10..12" yields an empty middle segment. It marks the address invalid but
            // does not stop the loop, so later segments are still resolved.
            var splits = dottedAddress.Split(new char[] { '.' });
            foreach (var item in splits)
            {
                if (string.IsNullOrWhiteSpace(item))
                {
                    IsValid = false;
                    continue;
                }
                IAttribute attribute = null;
                var id = item;
                // A leading '$' is stripped before parsing, so "$12" and "12" resolve alike but
                // are stored under different keys.
                if (id.Length > 0 && id[0] == '$')
                    id = id.Substring(1);
                Int64 attributeId = 0L;
                // Segments that parse as Int64 are looked up by ID; any non-numeric segment clears
                // namedAttributesOnly.
                if (Int64.TryParse(id, out attributeId))
                {
                    attribute = findAttribute(startingClass, (Int64)attributeId);
                }
                else
                {
                    namedAttributesOnly = false;
                    attribute = findAttribute(startingClass, id);
                }
                if (attribute == null)
                {
                    IsValid = false;
                    continue;
                }

                // Moves the search along a relation. For example, if segment 10 relates to class
                // 7, the next segment is looked up in class 7; a segment without a relation leaves
                // the class unchanged.
                if (attribute.RelatedClassID > 0L)
                {
                    startingClass = ClassProvider.FromID(DataSourceName, attribute.RelatedClassID);
                }
                if (!_addressToAttribute.ContainsKey(item))
                    _addressToAttribute.Add(item, attribute);
                _attributesInOrder.Add(attribute);
            }
            // Counts every split segment, including blank and unresolved ones, so it can exceed
            // the number of stored attributes. For example, "10.x.12" with x unknown gives 3
            // against 2.
            _length = splits.Length;
            // The flag stays true only when every non-blank segment parsed as a number; the text
            // is then stored as the numeric form. For example, "10.11" is Numeric while "10.Name"
            // is Named.
            if (namedAttributesOnly)
            {
                _numericDottedAddress = dottedAddress;
                _type = DottedAddressType.Numeric;
            }
            else
            {
                _namedDottedAddress = dottedAddress;
                _type = DottedAddressType.Named;
            }
        }

        /// <summary>
        /// Runs from the constructor after DataSourceName is set. With no class, the text before
        /// the first dot is parsed as an attribute ID and that attribute's owning class is used:
        /// "25.30" looks up attribute 25. A non-numeric first segment parses as 0. If no attribute
        /// is found, an ApplicationException is thrown.
        /// </summary>
        private IClass GetStartingClass(IClass wvClass, String dottedAddress)
        {
            if (wvClass == null)
            {
                var startingId = dottedAddress;
                if (dottedAddress.Contains("."))
                    startingId = dottedAddress.Substring(0, dottedAddress.IndexOf('.'));
                var id = 0L;
                Int64.TryParse(startingId, out id);
                var attribute = AttributeProvider.FromID(DataSourceName, id);
                if (attribute != null)
                {
                    wvClass = attribute.Class;
                }
                else
                {
                    if (AttributeProvider.FromID(DataSourceName, id) == null)
                        throw new ApplicationException(string.Format("Unable to determine the starting class for the dotted address: {0}", dottedAddress));
                }
            }
            return wvClass;
        }

        private IAttributeProvider AttributeProvider
        {
            get { return _providerAccess.AttributeProvider; }
        }
        private IClassProvider ClassProvider
        {
            get { return _providerAccess.ClassProvider; }
        }

        #region Public Members

        public IClass Class
        {
            get { return _class; }
        }

        public String NumericDottedAddress
        {
            get
            {
                // Only one form is stored at construction. The missing form is converted through
                // WorkViewUtility on first read and then cached in its field; the named property
                // below works the same way.
                if (String.IsNullOrEmpty(_numericDottedAddress))
                    _numericDottedAddress = WorkViewUtility.NamedDottedAddressToNumericDottedAddress(_providerAccess, DataSourceName, Class, _namedDottedAddress);
                return _numericDottedAddress;
            }
        }

        public String NamedDottedAddress
        {
            get
            {
                if (String.IsNullOrEmpty(_namedDottedAddress))
                    _namedDottedAddress = WorkViewUtility.NumericDottedAddressToNamedDottedAddress(_providerAccess, DataSourceName, Class, _numericDottedAddress);
                return _namedDottedAddress;
            }
        }

        public Boolean IsRelated
        {
            get 
            { 
                // True when the stored text has more than one segment. It checks only the text,
                // not whether any attribute has a related class.
                var current = getCurrentDottedAddress();
                return current.Contains("."); 
            }
        }

        public Int64 Length
        {
            get { return _length; }
        }

        public DottedAddressType Type
        {
            get { return _type; }
        }

        public Boolean IsValid
        {
            get;
            private set;
        }
        
        public IAttribute GetFirstAttribute()
        {
            // Runs the enumerator for one step, so the first segment is resolved again. An empty
            // address gives null.
            foreach(IAttribute attribute in this)
            {
                return attribute;
            }

            return null;
        }
        
        public IReadOnlyList<IAttribute> GetAllDottedAddressAttributes()
        {
            // Returns the internal list itself, typed as read-only. It holds only the segments
            // resolved in the constructor.
            return _attributesInOrder;
        }

        public IAttribute GetLastAttribute(Boolean preferNumericAddress = false)
        {
            // Returns the last attribute resolved in the constructor, or null when none resolved.
            if (_attributesInOrder.Count == 0)
                return null;
            else
                return _attributesInOrder[_attributesInOrder.Count - 1];
        }

        /// <summary>
        /// Gives the class in which the last segment is looked up. With one attribute it is the
        /// starting class; otherwise it is the related class of the next-to-last attribute, so for
        /// 10.11.12 it is attribute 11's RelatedClass.
        /// </summary>
        public IClass GetLastAttributeClass()
        {
            if (_attributesInOrder.Count == 0)
                return null;
            else if (_attributesInOrder.Count == 1)
                return Class;

            return _attributesInOrder[_attributesInOrder.Count - 2].RelatedClass;
        }

        public IDottedAddress TrimEnd(TrimEndProps props)
        {
            // Works on the stored text, not on the attribute list. LastAttribute drops the final
            // segment, so "10.11.12" becomes "10.11". NonStockAttribute keeps only the first
            // segment, giving "10". The starting class stays the same.
            var current = getCurrentDottedAddress();
            var lastSeperatorIndex = current.LastIndexOf('.');
            if (lastSeperatorIndex > 0)
            {
                switch (props)
                {
                    case TrimEndProps.LastAttribute:
                        current = current.Remove(lastSeperatorIndex);
                        break;
                    case TrimEndProps.NonStockAttribute:
                        var attributeSeperatorIndex = current.IndexOf('.');
                        current = current.Substring(0, attributeSeperatorIndex);
                        break;
                }
            }
            else
            {
                // With no dot, or a dot only at index 0, the text becomes empty. The new address
                // then holds one blank segment, so its constructor marks it invalid.
                current = string.Empty;
            }

            return new DottedAddress(DataSourceName, Class, current, _providerAccess);
        }

        public IDottedAddress TrimStart(TrimStartProps props, Int64 StockAttributeClassID = 0L)
        {
            // FirstAttribute drops the first segment and starts from the class that segment
            // relates to: "10.11.12" becomes "11.12" on attribute 10's related class.
            // LastAttribute keeps only the final segment and starts from its class.
            var current = getCurrentDottedAddress();
            IClass newClass = null;

            var lastSeperatorIndex = current.LastIndexOf('.');
            if (lastSeperatorIndex > 0)
            {
                switch (props)
                {
                    case TrimStartProps.FirstAttribute:
                        var firstSeperatorIndex = current.IndexOf('.');
                        var trimmedAttribute = current.Remove(firstSeperatorIndex);
                        current = current.Substring(firstSeperatorIndex + 1);

                        // The removed text is looked up in _addressToAttribute, so it must match a
                        // stored key exactly, including any '$'.
                        IAttribute attribute = null;
                        if (!this._addressToAttribute.TryGetValue(trimmedAttribute, out attribute))
                            throw new Exception(string.Format("Unable to find Attribute from specified address ({0})", trimmedAttribute));
                        newClass = ClassProvider.FromID(DataSourceName, attribute.RelatedClassID);
                        break;
                    case TrimStartProps.LastAttribute:
                        current = current.Substring(lastSeperatorIndex + 1);
                        IAttribute attr = null;
                        // The final segment is found by its stored text first and by name across
                        // the data source second; a numeric segment that is not a stored key is
                        // looked up by name.
                        if (!this._addressToAttribute.TryGetValue(current, out attr))
                        {
                            attr = AttributeProvider.FromName(DataSourceName, current);
                            if(attr == null)
                                throw new Exception(string.Format("Unable to find Attribute from specified address ({0})", current));
                        }
                        // For a StockAttribute, the caller's StockAttributeClassID (default 0)
                        // picks the new class; any other attribute uses its own ClassID.
                        var classId = StockAttributeClassID;
                        if (!(attr is StockAttribute))
                            classId = attr.ClassID;

                        newClass = ClassProvider.FromID(DataSourceName, classId);
                        break;
                }
            }
            else
            {
                // A single-segment or empty address trims to an empty address on the same class.
                current = string.Empty;
                newClass = Class;
            }

            return new DottedAddress(DataSourceName, newClass, current, _providerAccess);
        }

        #endregion

        /// <summary>
        /// The named form is returned whenever it is set. With preferNumericAddress true, the named
        /// text goes into address, and a non-empty numeric form then overwrites it. Otherwise the
        /// result is the numeric form, or an empty string.
        /// </summary>
        private String getCurrentDottedAddress(Boolean preferNumericAddress = false)
        {
            var address = String.Empty;
            if (!String.IsNullOrEmpty(_namedDottedAddress))
            {
                if (preferNumericAddress) //Use Numeric instead
                    address = _namedDottedAddress;
                else
                    return _namedDottedAddress;
            }
            if (!String.IsNullOrEmpty(_numericDottedAddress))
            {
                address = _numericDottedAddress;
            }

            return address;
        }

        /// <summary>
        /// Name lookup order: the class's own attributes, then a lookup by name across the data
        /// source, then each class that extends this one, stopping at the first match. On failure
        /// it writes to ErrorViewerWriter and returns null, which the constructor turns into
        /// IsValid false.
        /// </summary>
        private IAttribute findAttribute(IClass wvClass, String attributeName)
        {
            IAttribute attr = wvClass.Attributes.Find(attributeName);
            if (attr == null)
                attr = AttributeProvider.FromName(DataSourceName, attributeName);
            if (attr == null)
            {
                foreach (IClass childClass in wvClass.IsExtendedBy)
                {
                    attr = childClass.Attributes.Find(attributeName);
                    if (attr != null)
                        break;
                }
                if (attr == null)
                    ErrorViewerWriter.WriteMessage("Could not find Attribute with the specified name: " + attributeName);
            }
            return attr;
        }

        /// <summary>
        /// ID lookup tries the data source first and the class's attributes second, the reverse of
        /// the name lookup; extending classes are still searched last.
        /// </summary>
        private IAttribute findAttribute(IClass wvClass, Int64 attributeId)
        {
            IAttribute attr = AttributeProvider.FromID(DataSourceName, attributeId);
            if (attr == null)
                attr = wvClass.Attributes.Find(attributeId);
            if (attr == null)
            {
                foreach (IClass childClass in wvClass.IsExtendedBy)
                {
                    attr = childClass.Attributes.Find(attributeId);
                    if (attr != null)
                        break;
                }
                if (attr == null)
                    ErrorViewerWriter.WriteMessage("Could not find Attribute with the specified id: " + attributeId.ToString());
            }
            return attr;
        }

        /// <summary>
        /// Resolves the stored text again on each enumeration rather than replaying
        /// _attributesInOrder. Here the class's own attributes are tried before the provider for
        /// both IDs and names, and extending classes are not searched.
        /// </summary>
        public IEnumerator<IAttribute> GetEnumerator()
        {
            var currentClass = this.Class;
            var current = getCurrentDottedAddress();
            // An empty stored text yields no attributes.
            if (String.IsNullOrEmpty(current))
                yield break;

            var parts = current.Split(new char[] { '.' });
            foreach (var segment in parts)
            {
                var part = segment;
                if (part.Length > 0 && part[0] == '$')
                    part = part.Substring(1);
                IAttribute attr = null;
                Int64 id = 0L;
                if (Int64.TryParse(part, out id))
                {
                    attr = currentClass.Attributes.Find(id);
                    if (attr == null)
                        attr = AttributeProvider.FromID(DataSourceName, id);
                }
                else
                {
                    attr = currentClass.Attributes.Find(part);
                    if (attr == null)
                        attr = AttributeProvider.FromName(DataSourceName, part);
                }
                // An unresolved segment fails this guard mid-enumeration, whereas the constructor
                // marks the address invalid and moves on.
                Guard.VerifyArgumentNotNull(attr, "Attribute/Stock Attribute");
                if (attr.RelatedClassID > 0L)
                    currentClass = ClassProvider.FromID(DataSourceName, attr.RelatedClassID);

                yield return attr;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
