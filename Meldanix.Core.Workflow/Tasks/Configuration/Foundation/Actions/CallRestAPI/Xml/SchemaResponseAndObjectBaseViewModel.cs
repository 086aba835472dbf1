using Meldanix.Common.Core.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI.Xml;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI.Xml
{
    /// <summary>
    /// Base for schema nodes that own an ordered list of child objects and fields. Each child view
    /// model wraps one child XML element, and the child list and the XML child order are kept in
    /// step by every mutating method here.
    /// </summary>
    public abstract class SchemaResponseAndObjectBaseViewModel : SchemaItemBaseViewModel, ISchemaResponseAndObjectBase
    {
        private readonly IRepository _repository;
        /// <summary>
        /// Always mutated together with the XML element's children, so an index in this list is
        /// meant to match a position among the XML children.
        /// </summary>
        private readonly ObservableCollection<SchemaItemBaseViewModel> _children;
        private readonly ReadOnlyObservableCollection<SchemaItemBaseViewModel> _childrenAsReadOnly;

        public SchemaResponseAndObjectBaseViewModel(SchemaItemBaseViewModel? parent, XmlElement xmlElement, IRepository repository)
            : base(parent, xmlElement)
        {
            _repository = repository;
            _children = new ObservableCollection<SchemaItemBaseViewModel>();
            _childrenAsReadOnly = new ReadOnlyObservableCollection<SchemaItemBaseViewModel>(_children);

            // Runs after the collections are created because Initialize adds into _children.
            Initialize(xmlElement);
        }

        /// <summary>
        /// Gets the list of child items.
        /// </summary>
        public ReadOnlyObservableCollection<SchemaItemBaseViewModel> Children
        {
            get { return _childrenAsReadOnly; }
        }

        IReadOnlyList<ISchemaItemBase> ISchemaResponseAndObjectBase.Children
        {
            get { return _childrenAsReadOnly; }
        }

        private void Initialize(XmlElement xmlElement)
        {
            // Only direct "o" and "f" children are read, in document order, so the list order
            // matches the XML order. Anything that is not "o" becomes a field view model.
            foreach (XmlElement xmlChild in xmlElement.SelectNodes("o|f"))
            {
                if (string.Equals(xmlChild.LocalName, "o", StringComparison.Ordinal))
                {
                    _children.Add(new SchemaObjectViewModel(this, xmlChild, _repository));
                }
                else
                {
                    _children.Add(new SchemaFieldViewModel(this, xmlChild, _repository));
                }
            }
        }

        /// <summary>
        /// Adds an object to the end of the list of children.
        /// </summary>
        /// <param name="name">The name of the object.</param>
        /// <param name="isArray">Whether the object represents an array of objects.</param>
        /// <param name="isNullable">Whether the object is nullable.</param>
        /// <returns>The added object.</returns>
        public SchemaObjectViewModel AddObject(string name, bool isArray, bool isNullable)
        {
            return InsertObject(atIndex: null, name, isArray, isNullable);
        }

        /// <summary>
        /// Inserts an object at the specified index in the list of children.
        /// </summary>
        /// <param name="atIndex">The zero-based index at which the object should be inserted,
        /// or null to insert at the end of the list of children.</param>
        /// <param name="name">The name of the object.</param>
        /// <param name="isArray">Whether the object represents an array of objects.</param>
        /// <param name="isNullable">Whether the object is nullable.</param>
        /// <returns>The inserted object.</returns>
        public SchemaObjectViewModel InsertObject(int? atIndex, string name, bool isArray, bool isNullable)
        {
            // The element is created in the same document but is not attached until the end of the
            // method. The view model setters therefore write attributes onto a detached element
            // first.
            XmlElement xmlObject = _xmlElement.OwnerDocument.CreateElement("o");
            SchemaObjectViewModel childObjectVM = new SchemaObjectViewModel(this, xmlObject, _repository);
            childObjectVM.Name = name;
            childObjectVM.IsArray = isArray;
            childObjectVM.IsNullable = isNullable;

            // A null index appends. An index is passed unchecked to ObservableCollection.Insert,
            // which throws when it is negative or past the count, and in that case the XML is left
            // unchanged.
            if (atIndex != null)
            {
                _children.Insert(atIndex.Value, childObjectVM);
                InsertChildXmlElement(atIndex.Value, xmlObject);
            }
            else
            {
                _children.Add(childObjectVM);
                _xmlElement.AppendChild(xmlObject);
            }

            return childObjectVM;
        }

        /// <summary>
        /// Adds a field to the end of the list of children.
        /// </summary>
        /// <param name="name">The name of the field.</param>
        /// <param name="isArray">Whether the field represents an array of values.</param>
        /// <param name="isNullable">Whether the field is nullable.</param>
        /// <param name="dataType">The data type to use for interpreting the field value.</param>
        public SchemaFieldViewModel AddField(string name, bool isArray, bool isNullable, FieldDataType dataType)
        {
            // Unmapped fields pass keyword type ID 0 and no property or constant value.
            // InsertField ignores these for MappingType.None.
            return InsertField(atIndex: null, name, isArray, isNullable, dataType, MappingType.None, 0, propertyName: null, constantValue: null);
        }

        /// <summary>
        /// Inserts a field at the specified index in the list of children.
        /// </summary>
        /// <param name="atIndex">The zero-based index at which the field should be inserted,
        /// or null to insert at the end of the list of children.</param>
        /// <param name="name">The name of the field.</param>
        /// <param name="isArray">Whether the field represents an array of values.</param>
        /// <param name="isNullable">Whether the field is nullable.</param>
        /// <param name="dataType">The data type to use for interpreting the field value.</param>
        public SchemaFieldViewModel InsertField(int? atIndex, string name, bool isArray, bool isNullable, FieldDataType dataType)
        {
            return InsertField(atIndex, name, isArray, isNullable, dataType, MappingType.None, 0, propertyName: null, constantValue: null);
        }

        /// <summary>
        /// Adds a field that maps to a keyword type to the end of the list of children.
        /// </summary>
        /// <param name="name">The name of the field.</param>
        /// <param name="isArray">Whether the field represents an array of values.</param>
        /// <param name="isNullable">Whether the field is nullable.</param>
        /// <param name="dataType">The data type to use for interpreting the field value.</param>
        /// <param name="keywordTypeID">The ID of the keyword type to which the field maps.</param>
        public SchemaFieldViewModel AddFieldMappedToKeywordType(string name, bool isArray, bool isNullable, FieldDataType dataType, long keywordTypeID)
        {
            return InsertField(atIndex: null, name, isArray, isNullable, dataType, MappingType.KeywordType, keywordTypeID, propertyName: null, constantValue: null);
        }

        /// <summary>
        /// Inserts a field that maps to a keyword type at the specified index in the list of children.
        /// </summary>
        /// <param name="atIndex">The zero-based index at which the field should be inserted,
        /// or null to insert at the end of the list of children.</param>
        /// <param name="name">The name of the field.</param>
        /// <param name="isArray">Whether the field represents an array of values.</param>
        /// <param name="isNullable">Whether the field is nullable.</param>
        /// <param name="dataType">The data type to use for interpreting the field value.</param>
        /// <param name="keywordTypeID">The ID of the keyword type to which the field maps.</param>
        public SchemaFieldViewModel InsertFieldMappedToKeywordType(int? atIndex, string name, bool isArray, bool isNullable, FieldDataType dataType, long keywordTypeID)
        {
            return InsertField(atIndex, name, isArray, isNullable, dataType, MappingType.KeywordType, keywordTypeID, propertyName: null, constantValue: null);
        }

        /// <summary>
        /// Adds a field that maps to a property name to the end of the list of children.
        /// </summary>
        /// <param name="name">The name of the field.</param>
        /// <param name="isArray">Whether the field represents an array of values.</param>
        /// <param name="isNullable">Whether the field is nullable.</param>
        /// <param name="dataType">The data type to use for interpreting the field value.</param>
        /// <param name="propertyName">The name of the property to which the field maps.</param>
        public SchemaFieldViewModel AddFieldMappedToPropertyName(string name, bool isArray, bool isNullable, FieldDataType dataType, string propertyName)
        {
            return InsertField(atIndex: null, name, isArray, isNullable, dataType, MappingType.PropertyName, 0, propertyName, constantValue: null);
        }

        /// <summary>
        /// Inserts a field that maps to a property name at the specified index in the list of children.
        /// </summary>
        /// <param name="atIndex">The zero-based index at which the field should be inserted,
        /// or null to insert at the end of the list of children.</param>
        /// <param name="name">The name of the field.</param>
        /// <param name="isArray">Whether the field represents an array of values.</param>
        /// <param name="isNullable">Whether the field is nullable.</param>
        /// <param name="dataType">The data type to use for interpreting the field value.</param>
        /// <param name="propertyName">The name of the property to which the field maps.</param>
        public SchemaFieldViewModel InsertFieldMappedToPropertyName(int? atIndex, string name, bool isArray, bool isNullable, FieldDataType dataType, string propertyName)
        {
            return InsertField(atIndex, name, isArray, isNullable, dataType, MappingType.PropertyName, 0, propertyName, constantValue: null);
        }

        /// <summary>
        /// Adds a field that maps to a constant value to the end of the list of children.
        /// </summary>
        /// <param name="name">The name of the field.</param>
        /// <param name="isArray">Whether the field represents an array of values.</param>
        /// <param name="isNullable">Whether the field is nullable.</param>
        /// <param name="dataType">The data type to use for interpreting the field value.</param>
        /// <param name="constantValue">The constant value to which the field maps.</param>
        public SchemaFieldViewModel AddFieldMappedToConstantValue(string name, bool isArray, bool isNullable, FieldDataType dataType, string constantValue)
        {
            return InsertField(atIndex: null, name, isArray, isNullable, dataType, MappingType.Constant, 0, propertyName: null, constantValue);
        }

        /// <summary>
        /// Inserts a field that maps to a constant value at the specified index in the list of children.
        /// </summary>
        /// <param name="atIndex">The zero-based index at which the field should be inserted,
        /// or null to insert at the end of the list of children.</param>
        /// <param name="name">The name of the field.</param>
        /// <param name="isArray">Whether the field represents an array of values.</param>
        /// <param name="isNullable">Whether the field is nullable.</param>
        /// <param name="dataType">The data type to use for interpreting the field value.</param>
        /// <param name="constantValue">The constant value to which the field maps.</param>
        public SchemaFieldViewModel InsertFieldMappedToConstantValue(int? atIndex, string name, bool isArray, bool isNullable, FieldDataType dataType, string constantValue)
        {
            return InsertField(atIndex, name, isArray, isNullable, dataType, MappingType.Constant, 0, propertyName: null, constantValue);
        }

        /// <summary>
        /// Shared worker for all Add and Insert field overloads. Only the mapping value that
        /// matches mappingType is written, and the other arguments are ignored.
        /// </summary>
        private SchemaFieldViewModel InsertField(int? atIndex, string name, bool isArray, bool isNullable, FieldDataType dataType, MappingType mappingType, long keywordTypeID, string? propertyName, string? constantValue)
        {
            XmlElement xmlField = _xmlElement.OwnerDocument.CreateElement("f");
            SchemaFieldViewModel childFieldVM = new SchemaFieldViewModel(this, xmlField, _repository);
            childFieldVM.Name = name;
            childFieldVM.IsArray = isArray;
            childFieldVM.IsNullable = isNullable;
            childFieldVM.DataType = dataType;

            childFieldVM.MappingType = mappingType;
            // Any mapping type not listed here, including None, sets only MappingType and leaves
            // the mapping values unset.
            switch (mappingType)
            {
                case MappingType.KeywordType:
                    childFieldVM.KeywordTypeID = keywordTypeID;
                    break;
                case MappingType.PropertyName:
                    // The null-forgiving operator assumes callers with PropertyName mapping always
                    // pass a name.
                    childFieldVM.PropertyName = propertyName!;
                    break;
                case MappingType.Constant:
                    childFieldVM.ConstantValue = constantValue;
                    break;
            }

            if (atIndex != null)
            {
                _children.Insert(atIndex.Value, childFieldVM);
                InsertChildXmlElement(atIndex.Value, xmlField);
            }
            else
            {
                _children.Add(childFieldVM);
                _xmlElement.AppendChild(xmlField);
            }

            return childFieldVM;
        }

        /// <summary>
        /// Moves a child element from one index to a new index in the list of children.
        /// </summary>
        /// <param name="fromIndex">The zero-based index of the child element to move.</param>
        /// <param name="toIndex">The zero-based index that the child element should have after the move.</param>
        public void MoveChild(int fromIndex, int toIndex)
        {
            // toIndex is read as a position in the list before removal. Once the item is removed,
            // later positions shift down by one. Example: with 5 items, moving index 1 to 4
            // removes it and then inserts it at 3, so it lands just before the item that was at 4.
            if (toIndex > fromIndex)
            {
                toIndex--;
            }

            var childVM = _children[fromIndex];
            // RemoveChild detaches both the view model and its XML element, so the reinsert below
            // does not produce a duplicate.
            RemoveChild(childVM);
            _children.Insert(toIndex, childVM);
            // This uses the same index as the list. That is only correct while XML child positions
            // equal list positions.
            InsertChildXmlElement(toIndex, childVM.XmlElement);
        }

        /// <summary>
        /// Performs a deep copy of the specified object into this object at the specified index.
        /// </summary>
        /// <param name="sourceObjectVM">The source object from which copying will be performed.</param>
        /// <param name="atIndex">The zero-based index where the copied object should be placed,
        /// or null to insert at the end of the list of children.</param>
        public void CopyObjectInto(SchemaObjectViewModel sourceObjectVM, int? atIndex)
        {
            // A null source is silently ignored and nothing is inserted.
            if (sourceObjectVM == null)
            {
                return;
            }

            // The new object is placed at atIndex, but its nested children are always appended
            // inside it. Source order is preserved because Children is walked in order.
            var objectVM = InsertObject(atIndex, sourceObjectVM.Name, sourceObjectVM.IsArray, sourceObjectVM.IsNullable);

            foreach (var childVM in sourceObjectVM.Children)
            {
                switch (childVM.SchemaItemType)
                {
                    case SchemaItemType.Object:
                        // Recurses for nested objects. Children of any other schema item type are
                        // skipped.
                        objectVM.CopyObjectInto((SchemaObjectViewModel)childVM, atIndex: null);
                        break;
                    case SchemaItemType.Field:
                        objectVM.CopyFieldInto((SchemaFieldViewModel)childVM, atIndex: null);
                        break;
                }
            }
        }

        /// <summary>
        /// Performs a deep copy of the specified field into this object at the specified index.
        /// </summary>
        /// <param name="sourceFieldVM">The source field from which copying will be performed.</param>
        /// <param name="atIndex">The zero-based index where the copied field should be placed,
        /// or null to insert at the end of the list of children.</param>
        /// <returns><see langword="true"/> if the copy was successful; otherwise <see langword="false"/>.</returns>
        public bool CopyFieldInto(SchemaFieldViewModel sourceFieldVM, int? atIndex)
        {
            // Null input or an unknown mapping type returns false and adds nothing.
            if (sourceFieldVM == null)
            {
                return false;
            }

            switch (sourceFieldVM.MappingType)
            {
                case MappingType.None:
                    this.InsertField(atIndex, sourceFieldVM.Name, sourceFieldVM.IsArray, sourceFieldVM.IsNullable, sourceFieldVM.DataType);
                    break;
                case MappingType.KeywordType:
                    this.InsertFieldMappedToKeywordType(atIndex, sourceFieldVM.Name, sourceFieldVM.IsArray, sourceFieldVM.IsNullable, sourceFieldVM.DataType, sourceFieldVM.KeywordTypeID);
                    break;
                case MappingType.PropertyName:
                    this.InsertFieldMappedToPropertyName(atIndex, sourceFieldVM.Name, sourceFieldVM.IsArray, sourceFieldVM.IsNullable, sourceFieldVM.DataType, sourceFieldVM.PropertyName);
                    break;
                case MappingType.Constant:
                    this.InsertFieldMappedToConstantValue(atIndex, sourceFieldVM.Name, sourceFieldVM.IsArray, sourceFieldVM.IsNullable, sourceFieldVM.DataType, sourceFieldVM.ConstantValue);
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Removes the specified child item.
        /// </summary>
        /// <param name="item">The child item to be removed.</param>
        public void RemoveChild(SchemaItemBaseViewModel item)
        {
            // Removes the item from both the list and the XML. XmlNode.RemoveChild throws if the
            // element is not a child of this element.
            _children.Remove(item);
            _xmlElement.RemoveChild(item.XmlElement);
        }

        /// <summary>
        /// Places an XML child at a list-style index. A negative index is clamped to the first
        /// position, and an index at or beyond the child count appends.
        /// </summary>
        private void InsertChildXmlElement(int index, XmlElement? xmlElement)
        {
            if (xmlElement == null)
            {
                return;
            }

            if (index < 0)
            {
                index = 0;
            }

            // ChildNodes counts every node type, including comments and whitespace, so positions
            // only line up with _children when the element holds nothing but o/f elements.
            if (index >= _xmlElement.ChildNodes!.Count)
            {
                _xmlElement.AppendChild(xmlElement);
            }
            else
            {
                // This cast throws if the node at that position is not an element.
                var currentChild = (XmlElement)_xmlElement.ChildNodes[index]!;
                _xmlElement.InsertBefore(xmlElement, currentChild);
            }
        }
    }
}
