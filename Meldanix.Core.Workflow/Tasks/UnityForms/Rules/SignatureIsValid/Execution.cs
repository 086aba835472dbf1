/*
 * A workflow rule that decides whether the signatures on a Unity Form document are valid. Execute
 * first requires the work item to be a document whose first page has a Unity Forms PDF or TIFF
 * display type. It then loads the stored form instance and its template revision and checks either
 * every signature field or one configured field. A signature is valid when the data adapter
 * returns a stored value whose hash, recomputed over the loaded instance, matches the stored hash
 * ordinally. The rule yields True with Success or False with Error; when the item is not a form,
 * the instance is missing, or the field is not found, it yields None with a trace message.
 */
using Meldanix.Common.Core.Diagnostics;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms;
using Meldanix.Workflow;
using Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Rules.SignatureIsValid;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;

namespace Meldanix.Core.Workflow.Tasks.UnityForms.Rules.SignatureIsValid
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Rules.SignatureIsValid.Configuration;

    class Execution : ExecutionBase<Configuration, IWorkItem>
    {

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull( sessionIn , "sessionIn" );
            Guard.VerifyArgumentNotNull( item , "item" );
            Guard.VerifyArgumentNotNull( configuration , "configuration" );
            Guard.VerifyArgumentNotNull( args , "args" );

            var session = (Session) sessionIn;
            var result = ExecutionResult.None;
            // Status starts as Error, so every path that does not reach a successful check leaves
            // Error in place.
            args.LastExecutionStatus = LastExecutionStatus.Error;

            if(IsUnityForm(item))
            {
                var repo = new FormTemplateRepository( session );
                // Retrieve form instance information from Document Handle ID
                var data = FormInstanceData.GetDocumentInstanceData( item.ID );
                // Returns null when the document has no stored instance, which the check below
                // reports through the trace.
                var instance = repo.GetFormInstance( data );

                if( instance != null )
                {
                    // The form ID in the Form Instance is actually the Form Revision ID.
                    var form = repo.GetFormTemplateByID( instance.Template.ID , instance.Template.RevisionNum , true , true );
                    // Store the form on the document's work item
                    var da = repo.GetFormDataAdapterForDocument( form , item.ID );

                    FormFieldBase field = null;
                    // Hashes are computed against the loaded instance, so all checks must run
                    // inside this using block before it is disposed.
                    using( var loadedForm = FormInstance.LoadInstance( form , da ) )
                    {
                        bool success = false;
                        bool fieldNotFound = false;
                        // With the all-signatures flag, success stays false when the form has no
                        // signatures at all, so an empty signature list gives False. The loop
                        // stops at the first invalid signature.
                        if( configuration.AllSignaturesValidFlag )
                        {
                            // Check all signatures in the form
                            foreach( SignatureFormField sig in form.Signatures )
                            {
                                if( !IsSignatureValid( sig , loadedForm , da ) )
                                {
                                    success = false;
                                    break;
                                }
                                else
                                {
                                    success = true;
                                }
                            }
                        }
                        else
                        {
                            // Check the specified signature field only.
                            if( form.TryGetFieldByID( configuration.FieldID , out field ) )
                            {
                                SignatureFormField value = field as SignatureFormField;

                                // If the specified field is not a signature field, the signature will 
                                // not be valid.
                                success = IsSignatureValid( value , loadedForm , da );
                            }
                            else
                            {
                                fieldNotFound = true;
                            }
                        }

                        // perform error check here instead of inside the first for loop because
                        // it seems cleaner
                        if( fieldNotFound )
                        {
                            args.WorkflowTrace.Write( "Invalid field specified '{0}'",  configuration.FieldID );
                            args.LastExecutionStatus = LastExecutionStatus.Error;
                            result = ExecutionResult.None;
                        }
                        else if( success )
                        {
                            args.LastExecutionStatus = LastExecutionStatus.Success;
                            result = ExecutionResult.True;
                        }
                        else
                        {
                            args.LastExecutionStatus = LastExecutionStatus.Error;
                            result = ExecutionResult.False;
                        }
                    }
                }
                else
                {
                    args.WorkflowTrace.Write("Failed to locate form instance '{0}'." , item.ID );
                }
            }
            else
            {
                args.WorkflowTrace.Write("This document is not a Unity Form.  Form - Signature Is Valid can only be used on a Unity Form.");
            }
            return result;
        }

        private Boolean IsUnityForm(IWorkItem content)
        {
            bool result;

            if( content is Document document )
            {
                var privileges = new List<Meldanix.DocumentPrivilege>();
                privileges.Add( Meldanix.DocumentPrivilege.ReadPermanentRenditions );
                privileges.Add( Meldanix.DocumentPrivilege.ReadRevisionMetadata );
                // Privilege checks for reading renditions and revision metadata are overridden
                // only within this using block.
                using( document.Session.Security.OverrideDocumentTypePrivilegeChecks( privileges ) )
                {
                    // A latest default rendition with no pages counts as not a form; otherwise
                    // only the first page's display type is checked.
                    result = document.DefaultRenditionOfLatestRevision.Pages.Count > 0 &&
                        (document.DefaultRenditionOfLatestRevision.Pages[0].DisplayTypeID == Meldanix.DisplayType.UnityFormsPDFDocument ||
                        document.DefaultRenditionOfLatestRevision.Pages[0].DisplayTypeID == Meldanix.DisplayType.UnityFormsTiffDocument);
                }
            }
            else
            {
                return false;
            }

            return result;
        }

        /// <summary>
        /// A missing or null stored signature counts as invalid. The comparison is ordinal and
        /// case-sensitive, so a stored "ABC" does not match a computed "abc".
        /// </summary>
        private Boolean IsSignatureValid(SignatureFormField signature, FormInstance instance, UnityFormDataAdapter da)
        {
            bool result = false;

            if( da.TryGetSignatureValue( signature , out var value ) && value != null )
            {
                var computedHash = value.HashAlgorithm.CalculateSignatureHash( signature , instance );
                result = computedHash.Equals( value.Hash , StringComparison.Ordinal );
            }

            return result;
        }

    }
}
