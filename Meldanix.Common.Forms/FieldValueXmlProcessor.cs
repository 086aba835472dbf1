/*
 * Reads and writes a form instance's field values in an XML document rooted at FormData, kept in
 * memory until GetXmlString serializes it. Plain fields are Field elements found by their id
 * attribute. Repeaters and nested tables are elements holding Item rows, and each row holds Field
 * elements for that repeater's or table's fields. Values are written with GetNormalizedString in
 * the storage format and read back through FormDataMapper.ParseStoredValue, so both directions
 * must agree on that format.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Meldanix.Common.Core.UnityForms;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The field values of a form instance as the form document's XML holds them: one element a
    /// field, and one element a repeater with an item element a row, each value in the forms'
    /// storage format (<see cref="ValueFormat.UnityFormStorageFormat"/>).
    /// </summary>
    public class FieldValueXmlProcessor
    {
        /// <summary>
        /// Element and attribute names of the stored XML; reading and writing both use them, so
        /// changing one leaves documents written before the change unreadable here.
        /// </summary>
        private const string RootName = "FormData";
        private const string FieldName = "Field";
        private const string RepeaterName = "Repeater";
        private const string ItemName = "Item";
        private const string NestedTableName = "NestedTable";
        private const string IdName = "id";
        private const string KeyName = "key";

        /// <summary>
        /// The whole document, created by a constructor and changed in place by the Write methods.
        /// </summary>
        private readonly XDocument _document;

        /// <summary>The values of a new form: none.</summary>
        public FieldValueXmlProcessor()
        {
            _document = new XDocument(new XElement(RootName));
        }

        /// <summary>The values the form document's XML holds; an empty stream holds none.</summary>
        public FieldValueXmlProcessor(Stream stream)
        {
            // A null stream, or a seekable one of length zero, gives an empty FormData root
            // instead of letting XDocument.Load fail on no content.
            if (stream == null || (stream.CanSeek && stream.Length == 0))
            {
                _document = new XDocument(new XElement(RootName));
                return;
            }
            if (stream.CanSeek)
            {
                // Rewinds so a stream that was already read or written to its end still loads from
                // its start.
                stream.Position = 0;
            }
            _document = XDocument.Load(stream);
            if (_document.Root == null)
            {
                _document.Add(new XElement(RootName));
            }
        }

        /// <summary>The XML the form document stores.</summary>
        public string GetXmlString()
        {
            // DisableFormatting adds no indentation or line breaks, so field text is written
            // exactly as set.
            return _document.ToString(SaveOptions.DisableFormatting);
        }

        public bool TryGetValue(FormField field, out FieldValue value)
        {
            // Only direct children of the root are searched, so fields inside repeater or nested
            // table rows are not found here.
            XElement element = FindChild(_document.Root, FieldName, field.ID);
            if (element == null)
            {
                // A missing element means the field was never written; a field written blank
                // returns true with a blank value instead.
                value = null;
                return false;
            }
            value = ReadValue(field, element);
            return true;
        }

        public void WriteValue(FormField field, FieldValue value)
        {
            XElement element = FindChild(_document.Root, FieldName, field.ID);
            if (element == null)
            {
                element = new XElement(FieldName, new XAttribute(IdName, field.ID));
                _document.Root.Add(element);
            }
            // A null value writes empty text, which ReadValue reads back as a blank value, so the
            // element still exists afterwards.
            element.Value = value == null ? string.Empty : value.GetNormalizedString(ValueFormat.UnityFormStorageFormat);
        }

        public bool TryGetRepeaterValue(RepeaterFormField repeater, out long repeaterItemKey, out IEnumerable<RepeaterItem> repeaterItems)
        {
            XElement element = FindChild(_document.Root, RepeaterName, repeater.ID);
            if (element == null)
            {
                repeaterItemKey = 0;
                repeaterItems = null;
                return false;
            }
            // A missing or unreadable key attribute leaves the key at zero, because TryParse sets
            // its out value to 0 when it fails.
            long.TryParse((string)element.Attribute(KeyName), out repeaterItemKey);
            // Rows are read at once into a list, so later writes to the document do not change the
            // returned items.
            repeaterItems = ReadItems(repeater, element);
            return true;
        }

        public void WriteRepeaterValue(RepeaterFormField repeater, long repeaterItemKey, IEnumerable<RepeaterItem> repeaterItems)
        {
            XElement element = FindChild(_document.Root, RepeaterName, repeater.ID);
            if (element != null)
            {
                // The old element and all its rows are dropped and a new one is appended, so a
                // rewrite also moves the repeater to the end of the root.
                element.Remove();
            }
            _document.Root.Add(WriteItems(repeater, repeaterItemKey, repeaterItems));
        }

        /// <summary>
        /// A nested table is held like a repeater: one item element a row (its key the row's ID),
        /// and in a row the element of its child table, if it has one.
        /// </summary>
        public bool TryGetNestedTableInstance(NestedTableFormField nestedTableField, out NestedTableInstance instance)
        {
            // Returns false both when the table field is null and when no element is stored for
            // it.
            instance = ReadNestedTable(nestedTableField, FindChild(_document.Root, NestedTableName, nestedTableField.ID));
            return instance != null;
        }

        private static NestedTableInstance ReadNestedTable(NestedTableFormField nestedTableField, XElement element)
        {
            if (nestedTableField == null || element == null)
            {
                return null;
            }
            NestedTableInstance instance = new NestedTableInstance(nestedTableField);
            foreach (XElement itemElement in element.Elements(ItemName))
            {
                long id;
                // The row ID comes from the key attribute; an unreadable one gives 0.
                long.TryParse((string)itemElement.Attribute(KeyName), out id);
                List<RepeaterFieldValue> values = new List<RepeaterFieldValue>();
                foreach (FormField field in nestedTableField.Fields)
                {
                    XElement fieldElement = FindChild(itemElement, FieldName, field.ID);
                    // Each row gets an entry for every field of the table; a field with no element
                    // gets a null value, not a blank one.
                    values.Add(new RepeaterFieldValue { Field = field, Value = fieldElement == null ? null : ReadValue(field, fieldElement) });
                }
                NestedTableFormField child = nestedTableField.ChildNestedTable;
                // The child table is looked up inside this row's item element, so each row carries
                // its own child rows; the recursion goes one level down for each ChildNestedTable.
                NestedTableInstance subTable = child == null ? null : ReadNestedTable(child, FindChild(itemElement, NestedTableName, child.ID));
                instance.Items.Add(NestedTableItemInstance.CreateAddedItem(nestedTableField, id, values, subTable));
                // Keeps the counter one above the highest row ID read, so rows with IDs 3 and 7
                // give 8 and new rows get unused IDs.
                instance.ItemIDCounter = Math.Max(instance.ItemIDCounter, id + 1);
            }
            return instance;
        }

        private static XElement WriteItems(RepeaterFormField repeater, long repeaterItemKey, IEnumerable<RepeaterItem> repeaterItems)
        {
            // The key attribute written here is the one TryGetRepeaterValue reads back as the
            // repeater's item key.
            XElement element = new XElement(RepeaterName, new XAttribute(IdName, repeater.ID), new XAttribute(KeyName, repeaterItemKey));
            // A null item list writes a repeater element with no rows.
            foreach (RepeaterItem item in repeaterItems ?? Enumerable.Empty<RepeaterItem>())
            {
                // A null item key is written as an empty attribute, which ReadItems reads back as
                // an empty string, not null.
                XElement itemElement = new XElement(ItemName, new XAttribute(KeyName, item.Key ?? string.Empty));
                foreach (RepeaterFieldValue fieldValue in item.Values)
                {
                    // A value without a field is skipped, since its element needs the field's ID.
                    if (fieldValue.Field == null)
                    {
                        continue;
                    }
                    itemElement.Add(new XElement(FieldName, new XAttribute(IdName, fieldValue.Field.ID),
                        fieldValue.Value == null ? string.Empty : fieldValue.Value.GetNormalizedString(ValueFormat.UnityFormStorageFormat)));
                }
                element.Add(itemElement);
            }
            return element;
        }

        private static List<RepeaterItem> ReadItems(RepeaterFormField repeater, XElement element)
        {
            List<RepeaterItem> items = new List<RepeaterItem>();
            int index = 0;
            foreach (XElement itemElement in element.Elements(ItemName))
            {
                List<RepeaterFieldValue> values = new List<RepeaterFieldValue>();
                foreach (FormField field in repeater.Fields)
                {
                    XElement fieldElement = FindChild(itemElement, FieldName, field.ID);
                    values.Add(new RepeaterFieldValue { Field = field, Value = fieldElement == null ? null : ReadValue(field, fieldElement) });
                }
                // Items are numbered by their order in the XML, starting at 0, independent of
                // their key attribute.
                items.Add(new RepeaterItem(repeater, index++, (string)itemElement.Attribute(KeyName), values));
            }
            return items;
        }

        private static FieldValue ReadValue(FormField field, XElement element)
        {
            FieldValue value = new FieldValue(field.DataType);
            // Empty text leaves Value null, so the result is blank; only non-empty text goes
            // through the stored-value parser.
            if (element.Value.Length > 0)
            {
                value.Value = FormDataMapper.ParseStoredValue(field.DataType, element.Value);
            }
            return value;
        }

        private static XElement FindChild(XElement parent, string name, string id)
        {
            // IDs are compared with the control ID comparer, and the first match wins when an ID
            // repeats; an element without an id attribute reads as null.
            return parent.Elements(name).FirstOrDefault(e => ControlBase.IDComparer.Equals((string)e.Attribute(IdName), id));
        }
    }
}
