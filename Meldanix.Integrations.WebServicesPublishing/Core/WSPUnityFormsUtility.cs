/*
 * Deletes UnityForm documents, stores UnityForm data and builds checked field values for it.
 * DeleteUnityForm loads the document and confirms through ValidateUnityFormInstance that it is an
 * instance of the given template before deleting it through a StorageProvider. StoreUnityForm
 * hands the input to a FormReader backed by a template repository. CreateFieldValue parses a
 * caller value in storage format and then checks the field's mask. Both kinds of failure are
 * raised through ThrowInvalidFieldMsgException as a two-line message.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Forms;
using Meldanix.Core;
using Meldanix.Integrations.Server;
using Meldanix.Common.Forms.Services;
using Meldanix.Core.Forms.UnityAPI;
using Meldanix.Core.Forms;
using System.Text;
using Meldanix.Common.Core;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
    public static class WSPUnityFormsUtility
    {
        public static bool DeleteUnityForm(Meldanix.Core.Session session, long templateID, long dochandle)
        {
            // Retrieve the form 
            Meldanix.Core.Document document = Meldanix.Core.Document.FromID(session, dochandle);
            EISServiceUtil.VerifyArgumentNotNull(document, "Document", dochandle);

            // Vaidate the entered documents type. 
            ValidateUnityFormInstance(session, templateID, dochandle);

            // Delete the document
            Meldanix.Core.StorageProvider provider = new StorageProvider(session);
            // A document that fails the template check never reaches this call, because
            // ValidateUnityFormInstance throws first.
            provider.DeleteDocument(document);

            // Always true when it returns; every failure comes out as an exception rather than
            // false.
            return true;
        }


        private static void ValidateUnityFormInstance(Session session, long templateID, long dochandle)
        {
            // Validate the form template ID
            FormTemplateRepository repository = new FormTemplateRepository(session);
            UnityForm unityForm = repository.GetFormTemplateByID(templateID);
            EISServiceUtil.VerifyArgumentNotNull(unityForm, "UnityForm template", templateID);

            // Validate that the form provided is of this template
            var metaData = FormInstanceData.GetDocumentInstanceData(dochandle);
            var formInstance = repository.GetFormInstance(metaData);

            // The instance is found from the document's stored instance metadata and its template
            // is compared by ID. A document with no form instance and one belonging to another
            // template both get the same message.
            if (formInstance == null || formInstance.Template.ID != unityForm.ID)
            {
                throw new Exception(string.Format("Document {0} is not an instance of UnityForm {1}", dochandle, templateID));
            }
       }

        public static StoreFormResult StoreUnityForm(Session session, UnityForm unityForm, BasicUnityFormInput input, UnityFormDataAdapter dataAdapter)
        {

            IUnityFormRepository repository = new FormTemplateRepository(session);
            // The reader gets the template, the caller's data adapter and the repository, and its
            // SaveFormData result is returned unchanged.
            var formReader = new FormReader(unityForm, dataAdapter, false, repository);
            return formReader.SaveFormData(input);            
        }

        public static FieldValue CreateFieldValue(Meldanix.Common.Forms.FormField formField, object fieldValue)
        {
            // A value is created even for null input; null skips both the parse and the mask
            // check, so the value stays as CreateValue made it.
            Common.Forms.FieldValue value = formField.CreateValue();

            if (fieldValue != null)
            {
                // Validate that the mask is still enforced... OnBase does not enforce a mask of a hidden field when using the UnityAPI 
                SetValueResult result = value.TrySetLocalizedValue(Convert.ToString(fieldValue), ValueFormat.UnityFormStorageFormat);
                // Parsing uses the storage format rather than a user locale. Only InvalidData
                // counts as failure here, and any other result goes on to the mask check.
                if (result == SetValueResult.InvalidData)
                {
                    // Any other data type is reported by its enum name; Integer and BigInteger get
                    // a digit-count wording instead.
                    string typeMessage = formField.DataType.ToString();

                    // Make the types a little more readable for the user
                    if (formField.DataType == FieldDataType.Integer)
                    {
                        typeMessage = "Numeric(Up to 9 Digits)";
                    }
                    else if (formField.DataType == FieldDataType.BigInteger)
                    {
                        typeMessage = "Numeric(Up to 20 Digits)";
                    }

                    ThrowInvalidFieldMsgException(string.Format("Field {0} : The value must be a {1} value.", formField.ID, typeMessage));
                }
                // The mask is checked against the string form of the original object, not against
                // the parsed value.
                ValidateMask(formField, fieldValue);
            }

            return value;
        }
        private static void ValidateMask(Meldanix.Common.Forms.FormField formField, object fieldValue)
        {
            // A field without a mask passes unchecked.
            if (StringUtils.IsNotNullOrEmpty(formField.Mask))
            {
                var maskChecker = new Meldanix.Common.Core.MaskedString();
                // The mask and its static characters are loaded before validating. The error text
                // below tells callers that input must leave those static characters out.
                maskChecker.SetMask(formField.Mask, formField.MaskStatics, Meldanix.Common.Core.MaskedString.Style.StripTrailing, true);
                if (!maskChecker.ValidateString(Convert.ToString(fieldValue), Meldanix.Common.Core.MaskedString.Format.List))
                {
                    ThrowInvalidFieldMsgException(string.Format("Field {0} : The Field has a mask configured as {1}. Please note that the data passed must be of correct data type and contain no static masking characters.", formField.ID, formField.Mask));
                }
            }
        }

        private static void ThrowInvalidFieldMsgException(string errorMsg)
        {
            // The message is the fixed heading on the first line and the specific error on the
            // second, each line ended by a newline.
            StringBuilder sbError = new StringBuilder();
            sbError.AppendLine("Unable to store UnityForm Data");
            sbError.AppendLine(errorMsg);
            throw new Exception(sbError.ToString());
        }
    }
}
