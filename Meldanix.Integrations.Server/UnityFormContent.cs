/*
 * Writes a form-based document to an IFormatWriter in a fixed order: document properties,
 * top-level fields, repeaters, nested tables, then attachments. Operation items from
 * _operationItems decide which fields, repeaters and tables are written and under which canonical
 * names. Top-level items have parent ID 0, and fields inside a repeater or table are selected by
 * that container's op item ID. Each item's ID must match exactly one element of the form
 * definition, or an exception is thrown. Empty values and empty containers are passed to
 * markOperationItemAsMissingIfRequired, and getValidationErrors later groups what the dictionary
 * holds into messages by type and container.
 */
using Meldanix.Common.Forms;
using Meldanix.Core;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Integrations.Server
{
    public partial class UnityFormContent : DocumentContent
    {
        /// <summary>
        /// Section names used as object tags by the writers below. UNITYFORMID is the key for the
        /// form definition's ID inside the properties object.
        /// </summary>
        internal const string UNITYFORMPROPERTIES = "UnityFormProperties";
        internal const string FIELDS = "Fields";
        internal const string REPEATERS = "Repeaters";
        internal const string NESTEDTABLES = "NestedTables";
        internal const string UNITYFORMID = "unityFormId";

        /// <summary>
        /// Message templates in which {0} is the op item's ObjectName. GetExceptionMessageMissing
        /// picks one of them when GetExactlyOne finds no match.
        /// </summary>
        internal const string MISSING_FIELD = "Missing field with ID {0}";
        internal const string MISSING_REPEATER = "Missing repeater with ID {0}";
        internal const string MISSING_NESTED_TABLE = "Missing nested table with ID {0}";

        /// <summary>
        /// Picked by GetExceptionMessageMultiple when an ID matches more than one element of the
        /// form definition.
        /// </summary>
        internal const string MULTIPLE_FIELD = "More than one field with ID {0}";
        internal const string MULTIPLE_REPEATER = "More than one repeater with ID {0}";
        internal const string MULTIPLE_NESTED_TABLE = "More than one nested table with ID {0}";

        //error messages for validation: Validate Field Placement
        //error types
        private const string STR_UNITYFIELD = "Unityform field";
        /// <summary>
        /// These type labels and the qualifiers below are passed to AppendValidationErrorMessages.
        /// A qualifier is paired with the canonical name of the container that holds the fields.
        /// </summary>
        private const string STR_UNITYREPEATER = "Unityform repeater";

        //qualifier to identify where error was thrown
        private const string STR_REPEATER = "repeater";

        /// <summary>
        /// Labels for the nested table level and the subtable level of validation messages.
        /// </summary>
        private const string STR_UNITYNESTEDTABLE = "Unityform nested table";
        private const string STR_NESTEDTABLE = "nested table";
        private const string STR_NESTEDSUBTABLE = "nested subtable";

        /// <summary>
        /// Supplies both the form definition and its top-level values. It is set once in the
        /// constructor.
        /// </summary>
        Common.Forms.FormInstance _unityFormInstance;
        /// <summary>
        /// A common shape for the TryGetFieldValue methods of the form instance, repeater items and
        /// nested table items. It lets WriteFields read values from any of them.
        /// </summary>
        private delegate bool TryGetFieldValue(FormField field, out FieldValue value);

        public UnityFormContent(Session session, Common.Forms.FormInstance formInstance, Document document,
          IMessageGeneratorType opItems, SerializerOptions arguments = null)
            : base(session, document, opItems, arguments)
        {
            this._unityFormInstance = formInstance;
        }

        /// <summary>
        /// Each call writes its own section in turn. The properties, fields, repeaters and nested
        /// tables sections are each wrapped in one object tag.
        /// </summary>
        protected override void WriteDocumentDetails(IFormatWriter formatWriter)
        {
            WriteUnityFormProperties(formatWriter);
            WriteUnityFormFields(formatWriter);
            WriteUnityFormRepeaters(formatWriter);
            WriteUnityFormNestedTables(formatWriter);
            WriteAttachments(formatWriter);
        }

        private void WriteUnityFormProperties(IFormatWriter formatWriter)
        {
            formatWriter.WriteStartIndicator(FormatWriterTagType.Object, UNITYFORMPROPERTIES);

            // The form definition's ID comes first, followed by identity, type, date and MIME type
            // values of the underlying document.
            WriteKeyAndValue(formatWriter, UNITYFORMID, _unityFormInstance.Form.ID.ToString(), FormatWriterTagType.Element);
            WriteKeyAndValue(formatWriter, "documentHandle",
              this._document.ID.ToString(), FormatWriterTagType.Element);
            WriteKeyAndValue(formatWriter, "docName", this._document.NameLocalized, FormatWriterTagType.Element);
            WriteKeyAndValue(formatWriter, "docTypeName",
              this._document.DocumentType.NameLocalized, FormatWriterTagType.Element);
            WriteKeyAndValue(formatWriter, "docTypeNumber", this._document.DocumentType.ID.ToString(),
                FormatWriterTagType.Element);
            WriteKeyAndValue(formatWriter, "docDate",
                EISServiceUtil.GetDateAsString(this._document.DocumentDate), FormatWriterTagType.Element);
            WriteKeyAndValue(formatWriter, "dateStored",
                EISServiceUtil.GetDateTimeAsUTCString(this._document.DateStored), FormatWriterTagType.Element);
            WriteKeyAndValue(formatWriter, "mimeType",
                DocumentUtility.GetMIMEType(this._document), FormatWriterTagType.Element);
            // The docpop URL and the document bytes are written only when the serializer options
            // ask for them.
            if (_serializerOptions.IncludeCurrentDocumentDocPop)
            {
                WriteKeyAndValue(formatWriter, "docpopURL",
                    DocumentUtility.ExtractDocumentURL(this._session, this._document), FormatWriterTagType.Element);
            }
            if (_serializerOptions.IncludeCurrentDocumentBytes)
            {
                WriteKeyAndValue(formatWriter, "documentBytes",
                    DocumentUtility.ExtractDocumentBytes(this._session, this._document), FormatWriterTagType.Element);
            }

            // Workflow properties are written before the end indicator, so they sit inside the
            // properties object.
            WriteWorkflowProperties(formatWriter);

            formatWriter.WriteEndIndicator(FormatWriterTagType.Object);
        }

        /// <summary>
        /// The form's top-level fields, read from the form instance; fields inside repeaters and
        /// nested tables are written with those.
        /// </summary>
        private void WriteUnityFormFields(IFormatWriter formatWriter)
        {
            formatWriter.WriteStartIndicator(FormatWriterTagType.Object, FIELDS);

            // The parent ID is left at its default of 0, so only top-level field op items are
            // selected here.
            WriteFields(formatWriter, _unityFormInstance.Form.Fields, _unityFormInstance.TryGetFieldValue);

            formatWriter.WriteEndIndicator(FormatWriterTagType.Object);
        }

        private void WriteUnityFormRepeaters(IFormatWriter formatWriter)
        {
            formatWriter.WriteStartIndicator(FormatWriterTagType.Object, REPEATERS);

            // Both variables are declared outside the loop and passed by ref. Whatever
            // TryGetRepeaterItems leaves in them carries over to the next repeater.
            long nextItemIndex = 0;
            IEnumerable<RepeaterItem> items = null;

            // Only repeaters whose op items have parent ID 0 are written.
            foreach (EISGatewayOpItem opItem in this._operationItems.GetChildOpItemsOfType(0,
                EISFieldType.UnityFormRepeater))
            {
                string repeaterid = opItem.ObjectName;
                // Throws if no repeater, or more than one repeater, in the form definition has
                // this ID.
                RepeaterFormField repeater = GetExactlyOne(_unityFormInstance.Form.Repeaters.Where(rptr => rptr.ID == repeaterid),
                    EISFieldType.UnityFormRepeater, repeaterid);
                string canonicalName = opItem.CanonicalName;

                // The array is opened before the items are fetched. If fetching fails, an empty
                // array is still written under the canonical name.
                formatWriter.WriteStartIndicator(FormatWriterTagType.Array, canonicalName);

                if (this._unityFormInstance.TryGetRepeaterItems(repeater, ref nextItemIndex, ref items, false))
                {
                    foreach (var item in items)
                    {
                        formatWriter.WriteStartIndicator(FormatWriterTagType.ObjectWithinArray, canonicalName);

                        // Passing the repeater's op item ID limits the fields to those configured
                        // under this repeater. Values are read from each item in turn.
                        WriteFields(formatWriter, repeater.Fields, item.TryGetFieldValue, opItem.ID);

                        formatWriter.WriteEndIndicator(FormatWriterTagType.ObjectWithinArray);
                    }
                }
                else
                {
                    // Runs only when TryGetRepeaterItems returns false, so no items were written.
                    markOperationItemAsMissingIfRequired(opItem);
                }

                formatWriter.WriteEndIndicator(FormatWriterTagType.Array);
            }

            formatWriter.WriteEndIndicator(FormatWriterTagType.Object);
        }

        private void WriteUnityFormNestedTables(IFormatWriter formatWriter)
        {
            formatWriter.WriteStartIndicator(FormatWriterTagType.Object, NESTEDTABLES);

            // Nested tables follow the same parent-0 selection as repeaters.
            foreach (var opItem in this._operationItems.GetChildOpItemsOfType(0, EISFieldType.UnityNestedTable))
            {
                string nestedTableId = opItem.ObjectName;
                NestedTableFormField nestedTable = GetExactlyOne(
                  _unityFormInstance.Form.NestedTableFields.Where(nstd => nstd.ID == nestedTableId),
                  EISFieldType.UnityNestedTable, nestedTableId);
                NestedTableInstance nestedTableInstance = null;

                // Unlike repeaters, a false return writes nothing for this table: no array and no
                // missing mark.
                if (this._unityFormInstance.TryGetNestedTableInstanceData(nestedTable, ref nestedTableInstance, false))
                {
                    // A table with no items is still written as an empty array, but its op item is
                    // flagged.
                    if (nestedTableInstance.Items.Count == 0)
                    {
                        markOperationItemAsMissingIfRequired(opItem);
                    }
                    WriteUnityFormNestedTableInstance(formatWriter, nestedTableInstance, nestedTable,
                        opItem.CanonicalName, opItem.ID);
                }
            }

            formatWriter.WriteEndIndicator(FormatWriterTagType.Object);
        }

        /// <summary>
        /// Writes one array of items, each item holding its fields. When a subtable op item is
        /// configured under this table's op item, it recurses into each item's subtable.
        /// </summary>
        private void WriteUnityFormNestedTableInstance(IFormatWriter formatWriter, NestedTableInstance instance,
            NestedTableFormField table, string tableName, long parentID)
        {
            formatWriter.WriteStartIndicator(FormatWriterTagType.Array, tableName);

            foreach (NestedTableItemInstance item in instance.Items)
            {
                formatWriter.WriteStartIndicator(FormatWriterTagType.ObjectWithinArray, tableName);

                WriteFields(formatWriter, table.Fields, item.TryGetFieldValue, parentID);

                // The lookup does not depend on the current item. Every item of this table
                // therefore gets its subtable written under the same child op item and canonical
                // name.
                EISGatewayOpItem childOpItem = this._operationItems.Find(opitem =>
                    opitem.ObjectType == EISFieldType.UnityNestedSubTable && opitem.ParentObjectID == parentID);
                if (childOpItem != null)
                {
                    // A configured subtable op item requires the table definition to have a child
                    // table. The recursive call then passes the child op item's ID, so the
                    // subtable's own field op items are selected.
                    EISServiceUtil.VerifyArgumentNotNull(table.ChildNestedTable, "nestedSubTable", childOpItem.ObjectID);
                    if (item.SubTable.Items.Count == 0)
                    {
                        markOperationItemAsMissingIfRequired(childOpItem);
                    }
                    WriteUnityFormNestedTableInstance(formatWriter, item.SubTable, table.ChildNestedTable,
                        childOpItem.CanonicalName, childOpItem.ID);
                }

                formatWriter.WriteEndIndicator(FormatWriterTagType.ObjectWithinArray);
            }

            formatWriter.WriteEndIndicator(FormatWriterTagType.Array);
        }

        /// <summary>
        /// For each field op item under parentOpItemID, this finds the single matching definition,
        /// reads its value through the supplied delegate, flags it if empty, and writes it.
        /// </summary>
        private void WriteFields(IFormatWriter formatWriter, IEnumerable<FormField> fields, 
            TryGetFieldValue tryGetFieldValue, long parentOpItemID = 0)
        {
            foreach (EISGatewayOpItem opItem in this._operationItems.GetChildOpItemsOfType(parentOpItemID, 
                EISFieldType.UnityFormField))
            {
                FormField field = GetExactlyOne<FormField>(fields.Where(ff => ff.ID == opItem.ObjectName),
                    EISFieldType.UnityFormField, opItem.ObjectName);
                FieldValue value = null;

                // The boolean result is ignored. Only the value that comes back is checked.
                tryGetFieldValue(field, out value);
                // A null value, or one whose Value renders as an empty string, counts as missing.
                // For example, a text field holding "" is flagged but still written as "".
                if (value is null || string.IsNullOrEmpty(value.Value.ToString()))
                {
                    markOperationItemAsMissingIfRequired(opItem);
                }
                // The field is written even when it is missing, so its key is always present in
                // the output.
                WriteField(formatWriter, opItem.CanonicalName, value, field.DataType);
            }
        }

        private void WriteField(IFormatWriter formatWriter, string name, FieldValue value,
            FieldDataType dataType)
        {
            // A null value is written as a null element whatever the field's data type is.
            if (value == null)
            {
                WriteKeyAndValue(formatWriter, name, null, FormatWriterTagType.Element);
                return;
            }

            switch (dataType)
            {
                // Date and DateTime both require the value to be a boxed DateTime for these casts.
                // Date writes only the date, and DateTime writes a UTC string.
                case FieldDataType.Date:
                    WriteKeyAndValue(formatWriter, name,
                        EISServiceUtil.GetDateAsString((DateTime)value.Value), FormatWriterTagType.Element);
                    break;
                case FieldDataType.DateTime:
                    WriteKeyAndValue(formatWriter, name,
                        EISServiceUtil.GetDateTimeAsUTCString((DateTime)value.Value), FormatWriterTagType.Element);
                    break;
                case FieldDataType.Decimal:
                    // The value must be a boxed double for this cast. The output always has six
                    // decimal places, for example 12.5 becomes "12.500000". Formatting uses the
                    // invariant culture, so the decimal separator is always a period.
                    WriteKeyAndValue(formatWriter, name,
                        string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000000}", (double)value.Value), FormatWriterTagType.Element);
                    break;
                default:
                    // Every other data type is written with the value's ToString result.
                    WriteKeyAndValue(formatWriter, name, value.Value.ToString(), FormatWriterTagType.Element);
                    break;
            }
        }

        /// <summary>
        /// The filtered sequence may be enumerated up to three times, by Any, Count and ElementAt.
        /// For example, two fields with ID "f1" give a Count of 2, which throws "More than one
        /// field with ID f1".
        /// </summary>
        private T GetExactlyOne<T>(IEnumerable<T> list, EISFieldType fieldType, string id)
        {
            if (!list.Any())
                throw new Exception(GetExceptionMessageMissing(fieldType, id));
            if (list.Count() > 1)
                throw new Exception(GetExceptionMessageMultiple(fieldType, id));
            var item = list.ElementAt(0);
            EISServiceUtil.VerifyArgumentNotNull(item, id);
            return item;
        }

        /// <summary>
        /// For any field type other than the three handled here, message stays empty, so the
        /// exception text is an empty string.
        /// </summary>
        private string GetExceptionMessageMissing(EISFieldType fieldType, string id)
        {
            string message = string.Empty;
            switch (fieldType)
            {
                case EISFieldType.UnityFormField:
                    message = MISSING_FIELD; break;
                case EISFieldType.UnityFormRepeater:
                    message = MISSING_REPEATER; break;
                case EISFieldType.UnityNestedTable:
                    message = MISSING_NESTED_TABLE; break;
            }
            return string.Format(message, id);
        }

        /// <summary>
        /// Mirrors GetExceptionMessageMissing, with the same empty-string result for other field
        /// types.
        /// </summary>
        private string GetExceptionMessageMultiple(EISFieldType fieldType, string id)
        {
            string message = string.Empty;
            switch (fieldType)
            {
                case EISFieldType.UnityFormField:
                    message = MULTIPLE_FIELD; break;
                case EISFieldType.UnityFormRepeater:
                    message = MULTIPLE_REPEATER; break;
                case EISFieldType.UnityNestedTable:
                    message = MULTIPLE_NESTED_TABLE; break;
            }
            return string.Format(message, id);
        }

        /// <summary>
        /// Collects messages in a fixed order: top-level fields, repeaters, fields inside each
        /// flagged repeater, nested tables, then fields inside each flagged nested table and its
        /// subtable.
        /// </summary>
        protected override List<string> getValidationErrors()
        {
            var result = new List<string>();

            // Parent ID 0 limits this call to top-level field op items.
            EISServiceUtil.AppendValidationErrorMessages(this.GetMissingItemsByParentID(EISFieldType.UnityFormField, 0),
                STR_UNITYFIELD, result);
            EISServiceUtil.AppendValidationErrorMessages(this.GetMissingItems(EISFieldType.UnityFormRepeater),
                STR_UNITYREPEATER, result);

            // Selects repeater op items whose dictionary value is true. Only those have their
            // child fields reported, tagged with the repeater qualifier and the repeater's
            // canonical name.
            var missingRepeaters = this._requiredItemsDictionary.Where(kvp => kvp.Key.ObjectType == EISFieldType.UnityFormRepeater && kvp.Value).Select(kv => kv.Key);
            if (missingRepeaters.Any())
            {
                foreach (var repeater in missingRepeaters)
                {
                    EISServiceUtil.AppendValidationErrorMessages(this.GetMissingItemsByParentID(EISFieldType.UnityFormField, repeater.ID),
                        STR_UNITYFIELD, result, STR_REPEATER, repeater.CanonicalName);
                }
            }

            EISServiceUtil.AppendValidationErrorMessages(this.GetMissingItems(EISFieldType.UnityNestedTable),
                STR_UNITYNESTEDTABLE, result);
            // The same selection as for repeaters, applied to nested tables.
            var missingNestedTables = this._requiredItemsDictionary.Where(kvp => kvp.Key.ObjectType == EISFieldType.UnityNestedTable && kvp.Value).Select(kv => kv.Key);
            if (missingNestedTables.Any())
            {
                foreach (var nestedTable in missingNestedTables)
                {
                    EISServiceUtil.AppendValidationErrorMessages(this.GetMissingItemsByParentID(EISFieldType.UnityFormField, nestedTable.ID),
                        STR_UNITYFIELD, result, STR_NESTEDTABLE, nestedTable.CanonicalName);
                    // The subtable is looked up whatever its own dictionary value is, and only the
                    // first match is used. When nothing matches, FirstOrDefault returns a default
                    // pair whose Key is null.
                    var nestedSubTable = this._requiredItemsDictionary.FirstOrDefault(kvp => kvp.Key.ObjectType == EISFieldType.UnityNestedSubTable
                      && kvp.Key.ParentObjectID == nestedTable.ID);
                    // The cast to object makes this a plain reference check for the default pair's
                    // null key.
                    if ((object)nestedSubTable.Key != null)
                    {
                        EISServiceUtil.AppendValidationErrorMessages(this.GetMissingItemsByParentID(EISFieldType.UnityFormField, nestedSubTable.Key.ID),
                            STR_UNITYFIELD, result, STR_NESTEDSUBTABLE, nestedSubTable.Key.CanonicalName);
                    }
                }
            }

            // The list is empty when no messages were appended.
            return result;
        }
    }
}
