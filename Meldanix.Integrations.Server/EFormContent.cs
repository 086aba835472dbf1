/*
 * Serializes an electronic form document by writing the base document details and then a Fields
 * object built from the operation items. GetFieldsForSerialization sorts the EForm items into
 * top-level fields and repeated groups, reads each field's values from the document, checks each
 * field against the document type, and flags required items that have no value.
 * getValidationErrors turns those flags into messages, so it reports only what this pass recorded.
 * Unless isRegularEForm holds, no values are collected and both sections of Fields are written
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Core.HTML;

namespace Meldanix.Integrations.Server
{
    public class EFormContent : DocumentContent
    {
        #region constants
        const string STR_REPEATED = "Repeated";
        const string STR_FIELDS = "Fields";
        const string STR_UNGROUPEDHEADER = "_Ungrouped_";
        const string STR_EFORMFIELD = "EForm field";
        const string STR_GROUP = "group";
        #endregion

        #region properties
        /// <summary>
        /// The same document handed to the base constructor, kept here for reading form field
        /// values and the rendition check.
        /// </summary>
        private Meldanix.Core.Document _documentEForm;
        /// <summary>
        /// Used only for its DocumentTypeID in exception messages.
        /// </summary>
        private Meldanix.Core.ElectronicForm _eForm;

        #endregion

        #region constructor
        public EFormContent(Meldanix.Core.Session session, Meldanix.Core.Document document, Meldanix.Core.ElectronicForm eForm,
            IMessageGeneratorType opItems, SerializerOptions arguments = null)
            : base(session, document, opItems, arguments)
        {
            _documentEForm = document;
            _eForm = eForm;
        }
        #endregion

        #region override methods
        protected override void WriteDocumentDetails(IFormatWriter formatWriter)
        {
            base.WriteDocumentDetails(formatWriter);
            WriteEFormFields(formatWriter);
        }

        private void WriteEFormFields(IFormatWriter formatWriter)
        {
            // Through JsonFormatWriter the output is Fields { StandAlone { ... }, Repeated {
            // groupName { childName_Collection: [ ... ] } } }, because array names get a
            // _Collection suffix.
            formatWriter.WriteStartIndicator(FormatWriterTagType.Object, STR_FIELDS);

            // Computed after Fields has been opened, so an exception for a missing field
            // definition aborts with that object already started.
            var serializedFields = GetFieldsForSerialization();

            formatWriter.WriteStartIndicator(FormatWriterTagType.Object, "StandAlone");

            foreach (var field in serializedFields.StandaloneFields)
            {
                WriteStandAlone(formatWriter, field.Key, field.Value);
            }

            formatWriter.WriteEndIndicator(FormatWriterTagType.Object);

            formatWriter.WriteStartIndicator(FormatWriterTagType.Object, STR_REPEATED);
            foreach (var repeatedField in serializedFields.RepeatedFields_Records)
            {
                WriteRepeatedFields(formatWriter, repeatedField);
            }
            formatWriter.WriteEndIndicator(FormatWriterTagType.Object);

            formatWriter.WriteEndIndicator(FormatWriterTagType.Object);

        }

        /// <summary>
        /// A group holds one dictionary per entry, mapping a child's CanonicalName to its row
        /// values; each child becomes an array and each row value one element of it.
        /// </summary>
        private void WriteRepeatedFields(IFormatWriter formatWriter, EFormUtility.RepeatedFields repeatedField)
        {
            formatWriter.WriteStartIndicator(FormatWriterTagType.Object, repeatedField.Name);
            foreach (var repeatedEFormFields in repeatedField.RepeatedEFormField)
            {
                foreach (var attributeField in repeatedEFormFields)
                {
                    formatWriter.WriteStartIndicator(FormatWriterTagType.Array, attributeField.Key);
                    foreach (var serializedFieldValue in attributeField.Value)
                    {
                        // ElementWithinArray has no case in JsonFormatWriter.WriteStartIndicator,
                        // so no property name is written and the value goes straight into the
                        // array.
                        WriteKeyAndValue(formatWriter, attributeField.Key, serializedFieldValue, FormatWriterTagType.ElementWithinArray);
                    }
                    formatWriter.WriteEndIndicator(FormatWriterTagType.Array);
                }
            }
            formatWriter.WriteEndIndicator(FormatWriterTagType.Object);
        }

        private EFormUtility.EFormFields GetFieldsForSerialization()
        {
            var serializedFields = new EFormUtility.EFormFields();
            if (isRegularEForm())
            {
               
                // Fields are keyed by (ObjectName, parent ID) and groups by (ObjectName, own ID),
                // so a child field belongs to a group when its parent ID equals the group's ID.
                // Values are CanonicalName, the name used in the output. Indexer assignment lets a
                // later item with the same key replace an earlier one.
                var standaloneEForms = new Dictionary<Tuple<string, long>, string>();
                var groupedEForms = new Dictionary<Tuple<string, long>, string>();
                var ungroupedEForms = new Dictionary<Tuple<string, long>, string>();
                foreach (var operationItem in _operationItems)
                {
                    switch (operationItem.ObjectType)
                    {
                        case EISFieldType.EFormField:
                            standaloneEForms[new Tuple<string, long>(operationItem.ObjectName, operationItem.ParentObjectID)] = operationItem.CanonicalName;
                            break;
                        case EISFieldType.EFormRepeatedField:
                            // Groups named _Ungrouped_ are collected apart and processed before
                            // named groups; the two loops below differ only in their exception
                            // text.
                            if (String.Equals(operationItem.ObjectName, STR_UNGROUPEDHEADER, StringComparison.InvariantCulture))
                            {
                                ungroupedEForms[new Tuple<string, long>(operationItem.ObjectName, operationItem.ID)] = operationItem.CanonicalName;
                            }
                            else
                            {
                                groupedEForms[new Tuple<string, long>(operationItem.ObjectName, operationItem.ID)] = operationItem.CanonicalName;
                            }
                            break;
                        default:
                            break;
                    }
                }

                // formFieldValues holds what is stored on this document; allFormFields describes
                // the document type and is used only to check that a field is defined.
                var formFieldValues = HTMLServices.GetDocumentFields(_session, _documentEForm);
                var allFormFields = HTMLServices.CreateFormFieldData(_session, _documentEForm.DocumentType, Encoding.UTF8, true);

                foreach (var standaloneField in standaloneEForms)
                {
                    // Only top-level fields (parent ID 0) are written standalone; fields under a
                    // group are picked up by the repeated loops.
                    if (standaloneField.Key.Item2 == 0)
                    {
                        
                        var staFieldName = standaloneField.Key.Item1;
                        if (!allFormFields.FieldNames.Contains(staFieldName))
                        {
                            // A field absent from the document type aborts serialization with an
                            // exception instead of being reported as missing.
                            throw new Exception(string.Format("Field '{0}' is not found on EForm DocumentType {1}", staFieldName, _eForm.DocumentTypeID));
                        }

                        //check if eform field has a value
                        var staStandaloneFieldValues = formFieldValues.GetValues(staFieldName).ToList();
                        if (staStandaloneFieldValues.Count == 0)
                        {
                            // The dictionary kept only the CanonicalName, so the op item is found
                            // again by parent 0 and name to flag it.
                            EISGatewayOpItem opItem = _operationItems.Find(op => op.ParentObjectID == 0 && op.ObjectName == staFieldName);
                            this.markOperationItemAsMissingIfRequired(opItem);
                        }

                        // Stored even when the list is empty, so the field still appears in the
                        // output.
                        serializedFields.StandaloneFields[standaloneField.Value] = staStandaloneFieldValues;
                    }

                }

                // Each group becomes one RepeatedFields named by its CanonicalName, holding a
                // single dictionary of its child fields.
                foreach (var urField in ungroupedEForms)
                {
                    var newRepeatedField = new EFormUtility.RepeatedFields(urField.Value);
                    serializedFields.RepeatedFields_Records.Add(newRepeatedField);

                    // Children are the EForm field items whose parent ID equals this group's ID.
                    var igrChildren = standaloneEForms.Where(sta => sta.Key.Item2 == urField.Key.Item2);
                    var jsonEformValues = new Dictionary<string, List<string>>();

                    foreach (var child in igrChildren)
                    {
                        var childFiledName = child.Key.Item1;
                        //get all fields with this child.Key.Item1
                        var countOfFieldNames = formFieldValues.FieldNames.Count(fn => IsRowFieldName(fn, childFiledName));

                        //if there is no field o the document type
                        if (allFormFields.FieldNames.Count(fn => IsRowFieldName(fn, childFiledName)) == 0)
                        {
                            throw new Exception(string.Format("Ungrouped Field does not contain a child field '{0}' in EForm DocumentType {1}", childFiledName, _eForm.DocumentTypeID));
                        }

                        var childFieldValuesForUngrouped = new List<string>();
                        // Rows are read by suffix 1 through the count of matching names. For child
                        // Amount with Amount_1, Amount_2 and Amount_3 on the document, the count
                        // is 3 and the list holds the first value of each, in that order.
                        for (int index = 1; index <= countOfFieldNames; index++)
                        {
                            childFieldValuesForUngrouped.Add(formFieldValues.GetFirstValue($"{childFiledName}_{index}"));
                        }

                        // A child counts as missing when no row has a non-empty value, which
                        // includes having no rows at all.
                        if (childFieldValuesForUngrouped.Find(val => !String.IsNullOrEmpty(val)) == null)
                        {
                            EISGatewayOpItem opItem = _operationItems.Find(op => op.ParentObjectID == urField.Key.Item2 && op.ObjectName == childFiledName);
                            this.markOperationItemAsMissingIfRequired(opItem);
                        }
                        jsonEformValues[child.Value] = childFieldValuesForUngrouped;
                       
                    }
                    // Added even when the group has no children, giving an empty group object in
                    // the output.
                    newRepeatedField.RepeatedEFormField.Add(jsonEformValues);
                }

                // Named groups follow the same steps as the ungrouped ones; their exception text
                // also names the group.
                foreach (var grField in groupedEForms)
                {
                    var grGroupName = grField.Key.Item1;
                    var newRepeatedField = new EFormUtility.RepeatedFields(grField.Value);
                    serializedFields.RepeatedFields_Records.Add(newRepeatedField);

                    var igrChildren = standaloneEForms.Where(sta => sta.Key.Item2 == grField.Key.Item2);
                    var jsonEformValues = new Dictionary<string, List<string>>();

                    foreach (var child in igrChildren)
                    {
                        
                        var childFieldName = child.Key.Item1;
                        //get all fields with this child.Key.Item1
                        var countOfFieldNames = formFieldValues.FieldNames.Count(fn => IsRowFieldName(fn, childFieldName));

                        //if there is no field o the document type
                        if (allFormFields.FieldNames.Count(fn => IsRowFieldName(fn, childFieldName)) == 0)
                        {
                            throw new Exception(string.Format("Grouped Field '{0}' does not contain a child field '{1}' in EForm DocumentType {2}", grGroupName, childFieldName, _eForm.DocumentTypeID));
                        }

                        var childFieldValuesForGrouped = new List<string>();
                        for (int index = 1; index <= countOfFieldNames; index++)
                        {
                            childFieldValuesForGrouped.Add(formFieldValues.GetFirstValue($"{childFieldName}_{index}"));
                        }

                        if (childFieldValuesForGrouped.Find(val => !String.IsNullOrEmpty(val)) == null)
                        {
                            EISGatewayOpItem opItem = _operationItems.Find(op => op.ParentObjectID == grField.Key.Item2 && op.ObjectName == childFieldName);
                            this.markOperationItemAsMissingIfRequired(opItem);
                        }

                        jsonEformValues[child.Value] = childFieldValuesForGrouped;
                        
                    }
                    newRepeatedField.RepeatedEFormField.Add(jsonEformValues);

                }
            }

            return serializedFields;
        }

        /// <summary>
        /// True only when the latest revision's default rendition displays as an EForm and has a
        /// page collection whose first entry is set.
        /// </summary>
        private bool isRegularEForm()
        {
            bool bIsRegularEform = false;
            if (_documentEForm.DefaultRenditionOfLatestRevision.FileType.DisplayType == DisplayType.EForm
            && _documentEForm.DefaultRenditionOfLatestRevision.Pages != null && _documentEForm.DefaultRenditionOfLatestRevision.Pages[0] != null)
            {
                bIsRegularEform = true;
            }
            return bIsRegularEform;
        }

        /// <summary>
        /// True when the field name is the child name followed by "_" and a row number.
        /// </summary>
        private static bool IsRowFieldName(string fieldName, string childFieldName)
        {
            // With child Amount, Amount_12 matches. Amount_ fails the length check and
            // Amount_Total_1 fails the digit check, so rows of a child whose name extends
            // another's are not counted for the shorter one.
            var prefix = childFieldName + "_";
            return fieldName != null
                && fieldName.StartsWith(prefix, StringComparison.Ordinal)
                && fieldName.Length > prefix.Length
                && fieldName.Substring(prefix.Length).All(char.IsDigit);
        }

        protected override List<string> getValidationErrors()
        {
            List<string> errorMessages = base.getValidationErrors();
            
            // Top-level EForm fields are those with parent ID 0, the same set written in the
            // standalone pass.
            IEnumerable<EISGatewayOpItem> missingItems = this.GetMissingItemsByParentID(EISFieldType.EFormField, 0);
            EISServiceUtil.AppendValidationErrorMessages(missingItems, STR_EFORMFIELD, errorMessages);

            // Each repeated group's required children are reported separately, tagged with the
            // group's CanonicalName.
            var groupedFields = this._operationItems.FindAll(op => op.ObjectType == EISFieldType.EFormRepeatedField);
            if (groupedFields != null)
            {
                foreach (EISGatewayOpItem groupField in groupedFields)
                {
                    missingItems = this.GetMissingItemsByParentID(EISFieldType.EFormField, groupField.ID);
                    EISServiceUtil.AppendValidationErrorMessages(missingItems, STR_EFORMFIELD, errorMessages, STR_GROUP, groupField.CanonicalName);
                }
            }
            return errorMessages;
        }

        #endregion
    }
}
