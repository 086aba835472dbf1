/*
 * Base for message content that writes an object through an IFormatWriter and then validates it.
 * FormatData calls the subclass's formatData first and getValidationErrors second. While
 * formatting, subclasses call markOperationItemAsMissingIfRequired, and validation reads those
 * flags back through GetMissingItems or GetMissingItemsByParentID. Any validation message makes
 * FormatData throw after the data has already been written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Core;
using Meldanix.Data.Legacy;


namespace Meldanix.Integrations.Server
{
    public abstract class OnBaseObjectContent : IMessageContent
    {
        // Common data members
        protected Session _session;
        /// <summary>
        /// Taken from the operation and ordered by CanonicalName in the constructor.
        /// </summary>
        protected EISGatewayOpItemList _operationItems;
        protected SerializerOptions _serializerOptions = new SerializerOptions();
        protected IMessageGeneratorType _msgGeneratorType;
        /// <summary>
        /// Maps each required op item to true while it has a value and to false once flagged
        /// missing. The comparer matches on ID only, so a lookup with another object carrying the
        /// same ID finds the entry.
        /// </summary>
        protected Dictionary<EISGatewayOpItem,bool> _requiredItemsDictionary = new Dictionary<EISGatewayOpItem, bool>(new OpItemComparer());

        #region constructor
        public OnBaseObjectContent(Session session, IMessageGeneratorType msgGeneratorType, SerializerOptions serializerOptions)
        {
            _session = session;
            _msgGeneratorType = msgGeneratorType;
            _operationItems = msgGeneratorType.Operation.OpItems;
            // Sorted before the required map is built; subclasses walk _operationItems in this
            // order.
            _operationItems.Sort((opitem1, opitem2) => string.Compare(opitem1.CanonicalName, opitem2.CanonicalName));
           
            // A null argument keeps the default options created by the field initializer.
            if (serializerOptions != null)
            {
                _serializerOptions = serializerOptions;
            }

            this.loadrequiredItemDictionary();
            
        }

        private void loadrequiredItemDictionary()
        {
            var requiredFields = this._operationItems.Where(opitem => opitem.IsRequired);
            foreach (var requiredField in requiredFields)
            {
                // Add throws if two required items share an ID, because the comparer treats them
                // as the same key.
                _requiredItemsDictionary.Add(requiredField, true);
            }
        }
        #endregion

        #region helpers
        protected abstract void formatData(IFormatWriter formatWriter);
        protected abstract List<string> getValidationErrors();
        public abstract long MessageObjectID { get; }

        protected void WriteKeyAndValue(IFormatWriter formatWriter, string key, string value, FormatWriterTagType tag = FormatWriterTagType.Element)
        {
            formatWriter.WriteStartIndicator(tag, key);
            formatWriter.WriteString(value);
            formatWriter.WriteEndIndicator(tag);
        }

        protected void markOperationItemAsMissingIfRequired(EISGatewayOpItem opitem)
        {
            // Items that are not required are ignored, so only required items can ever be reported
            // missing.
            if (this._requiredItemsDictionary.ContainsKey(opitem))
            {
                this._requiredItemsDictionary[opitem] = false;
            }
        }

        protected IEnumerable<EISGatewayOpItem> GetMissingItems(EISFieldType fieldType)
        {
            return _requiredItemsDictionary.Where(kvp => kvp.Key.ObjectType == fieldType && kvp.Value == false).Select(kv => kv.Key);
        }

        protected IEnumerable<EISGatewayOpItem> GetMissingItemsByParentID(EISFieldType fieldType,long parentID = 0)
        {
            // Parent ID 0 selects top-level items; a group's ID selects that group's children.
            return _requiredItemsDictionary.Where(kvp => kvp.Key.ObjectType == fieldType && kvp.Key.ParentObjectID == parentID && kvp.Value == false).Select(kv => kv.Key);
        }
        protected void WriteAttachments(IFormatWriter formatWriter)
        {
            // Attachments is written only when related documents are enabled and at least one was
            // added; otherwise it is omitted.
            if (_serializerOptions.IncludeRelatedDocument)
            {
                if(_serializerOptions.RelatedDocuments.Count > 0)
                {
                    formatWriter.WriteStartIndicator(FormatWriterTagType.Object, "Attachments");
                    foreach(var attch in _serializerOptions.RelatedDocuments)
                    {
                        formatWriter.WriteStartIndicator(FormatWriterTagType.Object, "Attachment");
                        writedocumentProperties(formatWriter, attch, _serializerOptions.IncludeRelatedDocumentDocPopURL, _serializerOptions.IncludeRelatedDocumentBytes);
                        formatWriter.WriteEndIndicator(FormatWriterTagType.Object);
                    }
                    formatWriter.WriteEndIndicator(FormatWriterTagType.Object);
                }
 
            }
        }

        protected void WriteWorkflowProperties(IFormatWriter formatWriter)
        {
            formatWriter.WriteStartIndicator(FormatWriterTagType.Object, "Properties");
            // Properties is always written, and stays empty when no workflow properties are set.
            if (_serializerOptions.WorkflowProperties != null)
            {
                foreach (var item in _serializerOptions.WorkflowProperties)
                {
                    formatWriter.WriteStartIndicator(FormatWriterTagType.Object, "Property");

                    // A null value, or one whose ToString is empty, is written as an empty string.
                    string val = item.Value?.ToString();
                    if (String.IsNullOrEmpty(val))
                    {
                        WriteKeyAndValue(formatWriter, "Name", item.Key, FormatWriterTagType.Element);
                        WriteKeyAndValue(formatWriter, "Value", string.Empty, FormatWriterTagType.Element);
                    }
                    else
                    {
                        WriteKeyAndValue(formatWriter, "Name", item.Key, FormatWriterTagType.Element);
                        WriteKeyAndValue(formatWriter, "Value", val, FormatWriterTagType.Element);
                    }

                    formatWriter.WriteEndIndicator(FormatWriterTagType.Object);

                }

            }
            formatWriter.WriteEndIndicator(FormatWriterTagType.Object);
        }
        protected void writedocumentProperties(IFormatWriter formatWriter, Document document,bool includeDocPop, bool includeDocBytes)
        {

            WriteKeyAndValue(formatWriter, "documentHandle", document.ID.ToString(), FormatWriterTagType.Element);
            WriteKeyAndValue(formatWriter, "docName", document.NameLocalized, FormatWriterTagType.Element);
            WriteKeyAndValue(formatWriter, "docTypeName", document.DocumentType.NameLocalized, FormatWriterTagType.Element);
            WriteKeyAndValue(formatWriter, "docTypeNumber", document.DocumentType.ID.ToString(), FormatWriterTagType.Element);
            WriteKeyAndValue(formatWriter, "docDate", EISServiceUtil.GetDateAsString(document.DocumentDate), FormatWriterTagType.Element);
            WriteKeyAndValue(formatWriter, "dateStored", EISServiceUtil.GetDateTimeAsUTCString(document.DateStored), FormatWriterTagType.Element);
            WriteKeyAndValue(formatWriter, "docStatus", document.Status.ToString(), FormatWriterTagType.Element);
            WriteKeyAndValue(formatWriter, "mimeType", DocumentUtility.GetMIMEType(document), FormatWriterTagType.Element);
            // docpopURL and documentBytes are added only on request, after the fixed eight
            // properties.
            if (includeDocPop)
            {
                WriteKeyAndValue(formatWriter, "docpopURL", DocumentUtility.ExtractDocumentURL(_session, document),FormatWriterTagType.Element);
            }
            if (includeDocBytes)
            {
                WriteKeyAndValue(formatWriter, "documentBytes", DocumentUtility.ExtractDocumentBytes(_session, document),FormatWriterTagType.Element);
            }
        }

        #endregion

        #region IMessageContent implementation
        public void FormatData(IFormatWriter formatWriter)
        {
            formatData(formatWriter);
            // Runs after formatting because the missing flags are set while formatting.
            List<string> errorMessages = getValidationErrors();
            if(errorMessages.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                // The message is the object ID line followed by one error per line.
                sb.AppendLine(String.Format("Failed to serialize object with id {0}", MessageObjectID));
                sb.AppendLine(String.Join(Environment.NewLine, errorMessages));
                throw new Exception(sb.ToString());
            }
        }
        #endregion
    }
}
