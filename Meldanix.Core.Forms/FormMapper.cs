using Meldanix.Common;
using Meldanix.Common.Core.UnityForms;
using Meldanix.Common.Core.UnityForms.Attachments;
using Meldanix.Common.Core.UnityForms.CustomActions;
using Meldanix.Common.Core.UnityForms.Translations;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Security;
using Meldanix.Core.Forms;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using FenteLor;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// Maps a UF form MODEL (<see cref="UnityForm"/>) to its corresponding core SECURED sql object (tuple containing 
    /// ufform and ufformrev).
    /// </summary>
    public static class FormMapper
    {
        /// <summary>
        /// Converts the specified <see cref="UnityForm"/>, or a PROXY of the <see cref="UnityForm"/>, into a set of
        /// WCF objects that may be serialized and transferred by WCF.
        /// </summary>
        /// <param name="form">The form. (Proxies are managed by NHibernate.)</param>
        /// <param name="session">The core session this Unity Form object was loaded in.</param>
        /// <param name="revisionType">The <see cref="TemplateRevisionType"/> of the converted form.</param>
        /// <returns>A set of WCF objects that can be serialized and transferred by WCF.</returns>
        public static Tuple<ufform, ufformrev> Convert(UnityForm form, Session session, TemplateRevisionType revisionType)
        {
            // Enum values are stored as their numeric long value, so renumbering Type,
            // DataSourceType or Status changes what is persisted.
            var formPoco =
                new ufform
                {
                    ufformnum = form.ID,
                    formname = form.Title,
                    maxrevnum = form.MaxRevisionNum,
                    itemtypenum = form.ObjectTypeID,
                    ufformtype = (long)form.Type,
                    dstype = (long)form.DataSourceType,
                    primarylcid = form.PrimaryLanguage,
                    localename = form.PrimaryLanguageName,
                    formstatus = (long)form.Status
                };

            // Set form flags
            formPoco.flags = FlagUtility.SetFlag(formPoco.flags, UnityFormFlags.RestrictCreate, form.RestrictCreate);
            formPoco.flags = FlagUtility.SetFlag(formPoco.flags, UnityFormFlags.IsTranslated, form.IsTranslated);
            formPoco.flags = FlagUtility.SetFlag(formPoco.flags, UnityFormFlags.IgnoreFormChangedOnLoad, form.IgnoreFormChangedOnLoad);
            formPoco.flags = FlagUtility.SetFlag(formPoco.flags, UnityFormFlags.BreakBetweenPrintSections, form.BreakBetweenPagesWhenPrinting);
            formPoco.flags = FlagUtility.SetFlag(formPoco.flags, UnityFormFlags.ScaleViewport, form.ScaleViewport);
            formPoco.flags = FlagUtility.SetFlag(formPoco.flags, UnityFormFlags.EnterDisableToSubmitForm, form.IsEnterDisableToSubmitForm);
            formPoco.flags = FlagUtility.SetFlag(formPoco.flags, UnityFormFlags.SpellCheck, form.EnableSpellCheck);
            formPoco.flags = FlagUtility.SetFlag(formPoco.flags, UnityFormFlags.SaveSubmitOnDraft, form.HasDraft);
            formPoco.flags = FlagUtility.SetFlag(formPoco.flags, UnityFormFlags.EnforceKeywordPrivileges, form.EnforceKeywordModificationPrivileges);
            // Note: Persisting language requires IsTranslated to be active (currently only
            // enabled for multi-language forms).
            formPoco.flags = FlagUtility.SetFlag(formPoco.flags, UnityFormFlags.PersistLanguage, form.PersistLanguage);
            // Each SetFlag call takes the previous flags value and returns the updated one, so
            // every flag line must read formPoco.flags and write it back; assigning from a fresh
            // zero would discard the flags set above.
            formPoco.flags = FlagUtility.SetFlag(formPoco.flags, UnityFormFlags.PromptForLanguage, form.PromptForLanguage);

            // The revision record carries the same ufformnum as the form record, so the pair
            // returned below always refers to one form.
            var formRevision =
                new ufformrev
                {
                    ufformnum = form.ID,
                    formrevnum = form.RevisionNum,
                    itemnum = form.TemplateDocumentID,
                    lastmodifieddate = DataSource.GetDataSourceTime(session.DataSourceName),
                    lastmodifieduser = session.User.ID,
                    ufthemenum = form.Theme != null ? form.Theme.ID : 0,
                    revisiontype = (long)revisionType,
                    ufcomment = form.RevisionComment,
                    imagedoctype = form.ConvertToImageDocumentTypeID
                };

            // form revision flags
            formRevision.flags = FlagUtility.SetFlag(formRevision.flags, UnityFormRevisionFlags.StoreImageCopy, form.StoreImageCopyOnSubmit);
            // StopSubmitOnImageConvertFail is only written when StoreImageCopy ended up set;
            // otherwise it keeps the default of a new ufformrev, so the form's setting is dropped
            // when no image copy is stored.
            if (FlagUtility.IsFlagSet(formRevision.flags, UnityFormRevisionFlags.StoreImageCopy))
            {
                // Depends on the StoreImageCopy flag being written first, so this must stay after
                // the line that sets StoreImageCopy.
                formRevision.flags = FlagUtility.SetFlag(formRevision.flags, UnityFormRevisionFlags.StopSubmitOnImageConvertFail, form.StopSubmitOnImageConvertFail);
            }

            // Item1 is the form record and Item2 its revision record; callers read them by
            // position.
            return new Tuple<ufform, ufformrev>(formPoco, formRevision);
        }

        /// <summary>
        /// Gets the UF visual SECURED data items for display/printing.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="template">The template.</param>
        /// <returns>An object collection containing all visual SECURED data items for display/printing.</returns>
        public static IList<uffieldvisual> ConvertToUffieldVisual(UnityForm form, Template template)
        {
            var visual = new List<uffieldvisual>();

            FormVisual formVisual;
            // Produces one record per visual control of the template, in template order. Every
            // control must have a matching visual on the form, or the whole conversion fails with
            // no partial list returned.
            foreach (ControlBase model in template.VisualControls)
            {
                var visualPoco = new uffieldvisual();

                visualPoco.ufformnum = form.ID;
                visualPoco.formrevnum = form.RevisionNum;
                visualPoco.uffieldvisualkey = model.ID;
                // The bound field key is taken from the template control, while image and secured
                // state come from the form's visual with the same ID.
                visualPoco.uffieldkey = model.GetBoundFieldID();

                if (form.TryGetVisual(model.ID, out formVisual))
                {
                    visualPoco.imageitemnum = formVisual.ImageID;
                    // Secured is stored as 1 or 0 rather than as a boolean.
                    visualPoco.secured = formVisual.Secured ? 1 : 0;
                }
                else
                {
                    // A template control with no matching form visual is treated as an
                    // inconsistent form and stops the conversion.
                    throw new InvalidOperationException(string.Format("Failed to locate visual '{0}'.", model.ID));
                }
                visual.Add(visualPoco);
            }

            return visual;
        }

        /// <summary>
        /// Maps the <see cref="UnityForm"/>'s visuals' security permissions to core security SECURED objects.
        /// </summary>
        /// <param name="form">The unity form.</param>
        /// <param name="template">The template of the revision of the form.</param>
        /// <param name="formSecurityManager">The form security manager of the specified form.</param>
        /// <returns>The list of <see cref="ufsecurity"/>.</returns>
        public static IList<ufsecurity> ConvertToUfsecurity(UnityForm form, Template template, FormSecurityManager formSecurityManager)
        {
            var security = new List<ufsecurity>();

            // Produces one record per control and user group mapping; a control with no mappings
            // adds nothing, so an empty result is valid.
            foreach (ControlBase controlBase in template.VisualControls)
            {
                string visualID = controlBase.ID;

                IEnumerable<FormControlUserGroupSecurityTuple> mappings = formSecurityManager.GetSecurityMappingForControl(visualID);
                foreach (FormControlUserGroupSecurityTuple mapping in mappings)
                {
                    var securityPoco = new ufsecurity();

                    securityPoco.ufformnum = form.ID;
                    securityPoco.formrevnum = form.RevisionNum;
                    securityPoco.uffieldvisualkey = visualID;
                    securityPoco.usergroupnum = mapping.UserGroupID;
                    // The permission enum is stored as its raw numeric value in flags.
                    securityPoco.flags = (long)mapping.Permissions;

                    security.Add(securityPoco);
                }
            }

            return security;
        }

        /// <summary>
        /// Gets the fields and its calculated expression from a form's calculated field list.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <returns>A list of uffield and uffieldexp pair.</returns>
        public static IList<Tuple<uffield, uffieldexp>> GetCalculatedFieldsDataObjectList(UnityForm form)
        {
            var list = new List<Tuple<uffield, uffieldexp>>();
            // The sorted list is copied once and shared by every call below, so each calculated
            // field's sequence number is its position in this one form-wide order, whether it sits
            // on the form, in a repeater or in a nested table.
            var sortedCalculatedFields = new List<CalculatedFormField>(form.GetSortedCalculatedFields());
            // Top-level calculated fields come first, then repeater fields, then nested table
            // fields; the list order follows these loops, while seqnum follows the sorted order.
            foreach (var calculatedField in form.CalculatedFields)
            {
                list.Add(MapCalculatedFieldToFieldAndExpression(calculatedField, form, null, sortedCalculatedFields));
            }

            foreach (var calculatedRepeaterField in form.Repeaters)
            {
                foreach (var calculatedField in calculatedRepeaterField.CalculatedFields)
                {
                    var result = MapCalculatedFieldToFieldAndExpression(calculatedField, form, calculatedRepeaterField, sortedCalculatedFields);
                    list.Add(result);
                }
            }

            // Each top-level nested table is walked down through its chain of child tables.
            foreach (var calculatedNestedTable in form.NestedTableFields)
            {
                list.AddRange(CheckChildNestedTableField(calculatedNestedTable, form, sortedCalculatedFields));
            }

            return list;
        }

        /// <summary>
        /// Collects calculated fields from this nested table and then recursively from its single
        /// child table, depth first. The recursion ends when ChildNestedTable is null, so a table
        /// chain that loops back on itself would never end.
        /// </summary>
        private static List<Tuple<uffield, uffieldexp>> CheckChildNestedTableField(
            NestedTableFormField nestedTable, UnityForm form, List<CalculatedFormField> sortedCalculatedFields)
        {
            var childNestedTable = nestedTable.ChildNestedTable;
            var calculatedFieldsWithNestedTables = new List<Tuple<uffield, uffieldexp>>();

            // Check calculated fields in current nested table.
            calculatedFieldsWithNestedTables.AddRange(
                GetMappedNestedCalculatedFields(nestedTable, form, sortedCalculatedFields));
            
            // Check calculated fields in child nested table.
            if (childNestedTable != null)
            {
                calculatedFieldsWithNestedTables.AddRange(
                    CheckChildNestedTableField(childNestedTable, form, sortedCalculatedFields));
            }

            return calculatedFieldsWithNestedTables;
        }

        private static List<Tuple<uffield, uffieldexp>> GetMappedNestedCalculatedFields(
            NestedTableFormField nestedTable, UnityForm form, List<CalculatedFormField> sortedCalculatedFields)
        {
            var fieldAndExpressions = new List<Tuple<uffield, uffieldexp>>();
            
            foreach (var calculatedField in nestedTable.CalculatedFields)
            {
                // The nested table is passed as the repeater argument, so its ID becomes the
                // parent key of each calculated field.
                var result = MapCalculatedFieldToFieldAndExpression(
                    calculatedField, form, nestedTable, sortedCalculatedFields);
                fieldAndExpressions.Add(result);
            }

            return fieldAndExpressions;
        }

        /// <summary>
        /// Gets the data object list from the fields in a <see cref="UnityForm"/>.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <returns>An object collection containing the data object from the fields in the form.</returns>
        public static IList<uffield> GetFieldDataObjectList(UnityForm form)
        {
            var poco = new List<uffield>();

            // Top-level fields get a null parent key.
            foreach (var field in form.Fields)
            {
                poco.Add(ConvertField(field, form, null));
            }

            // yielding repeaters also yields children fields (also fields)
            foreach (var repeater in form.Repeaters)
            {
                // The repeater record is added immediately before its child fields, and each child
                // gets the repeater ID as its parent key.
                poco.Add(ConvertRepeater(repeater, form));
                foreach (var field in repeater.Fields)
                {
                    poco.Add(ConvertField(field, form, repeater.ID));
                }
            }

            foreach (var signature in form.Signatures)
            {
                poco.Add(MapSignatureToField(signature, form));
            }

            foreach (var attachment in form.AttachmentFields)
            {
                poco.Add(MapAttachmentToField(attachment, form));
            }

            // Each nested table record is followed by its own fields and then by its child table
            // chain, again in depth-first order.
            foreach (var nestedTable in form.NestedTableFields)
            {
                poco.Add(ConvertNestedTable(nestedTable, form, null));
                poco.AddRange(AddNestedTableFields(nestedTable, form));
            }

            return poco;
        }

        /// <summary>
        /// For a table chain of A then B, the output order is A's fields, B's record, then B's
        /// fields; A's record is added by the caller.
        /// </summary>
        private static List<uffield> AddNestedTableFields(NestedTableFormField nestedTable, UnityForm form)
        {
            var objects = new List<uffield>();

            objects.AddRange(AddConvertedFormFields(nestedTable, form));
            
            var childNestedTable = nestedTable.ChildNestedTable;
            if (childNestedTable != null)
            {
                // A child table takes its containing table's ID as its parent key, while a
                // top-level table has a null parent key.
                objects.Add(ConvertNestedTable(childNestedTable, form, nestedTable.ID));
                objects.AddRange(AddNestedTableFields(childNestedTable, form));
            }

            return objects;
        }

        private static List<uffield> AddConvertedFormFields(
            NestedTableFormField nestedTable, UnityForm form)
        {
            // nested tables can have fields within them as well.
            var fields = new List<uffield>();

            foreach (FormField item in nestedTable.Fields)
            {
                fields.Add(ConvertField(item, form, nestedTable.ID));
            }

            return fields;
        }

        /// <summary>
        /// SECURED from core.
        /// </summary>
        /// <param name="field">The form's field to be converted to WCF-passable object.</param>
        /// <param name="formmodel">The field's controlling form (MODEL).</param>
        /// <param name="parent">The parent repeater's field ID, or the empty string if parent is a form, or null if not applicable.</param>
        /// <returns>
        /// A WCF-passable data object.
        /// </returns>
        public static uffield ConvertField(this FormField field, UnityForm formmodel, string parent)
        {
            var poco = new uffield();

            // defaults/null
            poco.ufformnum = formmodel.ID;
            poco.formrevnum = formmodel.RevisionNum;
            poco.ufparentkey = parent;

            poco.uffieldkey = field.ID;
            poco.fielddatatype = (long)field.DataType;
            poco.fieldsource = field.FieldSource;
            poco.fieldsourceparam = field.FieldSourceParameter;

            // for now leave the SOURCE parameters as 0
            poco.dstype = (long)0;

            // Auto-incrementing fields are written with field type 3 and skip everything else in
            // this method, so they get no flags, mask, default value, range or dataset settings.
            if (field is AutoIncrementingFormField)
            {
                poco.fieldtype = 3;
            }
            else
            {
                poco.fieldtype = (long)0;
                poco.flags = Meldanix.Common.Core.UnityForms.FormDataMapper.ConvertFieldFlags(field);

                poco.ufmask = field.Mask;

                // Becasue SQL Server 2000 fails to return trailing whitespace in
                // varchar fields, we currently add this \end\ terminator on the end
                // of the FIELD MASK and then remove it when retrieving
                // note that this is a variable length field, this could be avoided
                // if we move to sql server 2005, however with Oracle we would probably
                // be stuck using this nasty \end\ terminator anyway(since we don't support
                // version 8i of Oracle).

                poco.maskstatics = field.MaskStatics + "\\end\\";
                poco.length = field.MaximumLength;

                if (field.DefaultValue != null)
                {
                    // Defaults are stored in the storage format, not the display culture, so the
                    // saved value reads the same whatever the server locale.
                    poco.defaultval = field.DefaultValue.GetNormalizedString(ValueFormat.UnityFormStorageFormat);
                }
                else
                {
                    // A missing default is stored as an empty string, not null.
                    poco.defaultval = string.Empty;
                }
                
                // Only one range is stored. A date range takes priority over a numeric range, and
                // a numeric range over a float range; a field with none stores null.
                if ((field.DateRange.Start.HasValue) || (field.DateRange.End.HasValue))
                {
                    // Format is okay for DATE range becuase we know that the only one that we need is the DATE
                    string range = string.Empty;
                    if (field.DateRange.Start.HasValue)
                    {
                        // The "d" format under the invariant culture gives MM/dd/yyyy.
                        range = field.DateRange.Start.Value.ToString("d", CultureInfo.InvariantCulture);
                    }

                    // The comma is always written, so an open side is left empty. For example, a
                    // date range with only an end of 5 March 2024 is stored as ",03/05/2024", and
                    // one with only a start of 1 to 10 stored numerically as "1,".
                    range += ",";

                    if (field.DateRange.End.HasValue)
                    {
                        range += field.DateRange.End.Value.ToString("d", CultureInfo.InvariantCulture);
                    }

                    poco.ufrange = range;
                }
                else if ((field.NumericRange.Start.HasValue) || (field.NumericRange.End.HasValue))
                {
                    string range = string.Empty;
                    if (field.NumericRange.Start.HasValue)
                    {
                        // The invariant culture keeps a period as the decimal separator, which
                        // matters because a comma separates the two ends.
                        range = field.NumericRange.Start.Value.ToString(CultureInfo.InvariantCulture);
                    }

                    range += ",";

                    if (field.NumericRange.End.HasValue)
                    {
                        range += field.NumericRange.End.Value.ToString(CultureInfo.InvariantCulture);
                    }

                    poco.ufrange = range;
                }
                else if ((field.FloatRange.Start.HasValue) || (field.FloatRange.End.HasValue))
                {
                    string range = string.Empty;
                    if (field.FloatRange.Start.HasValue)
                    {
                        range = field.FloatRange.Start.Value.ToString(CultureInfo.InvariantCulture);
                    }

                    range += ",";

                    if (field.FloatRange.End.HasValue)
                    {
                        range += field.FloatRange.End.Value.ToString(CultureInfo.InvariantCulture);
                    }

                    poco.ufrange = range;
                }
                else
                {
                    poco.ufrange = null;
                }

                // user dataset elements
                poco.ufdatasetnum = field.Datasetnum;

                // The currency format and dataset parent keep their default values when they are
                // null.
                if (field.CurrencyFormat != null)
                {
                    poco.currencyformatnum = field.CurrencyFormat.ID;
                }

                if (field.CascadingDatasetParent != null)
                {
                    poco.datasetparent = field.CascadingDatasetParent.ID;
                }
            }

            return poco;
        }

        /// <summary>
        /// SECURED from core.
        /// </summary>
        /// <param name="repeater">The form's repeater field to be converted to WCF-passable object.</param>
        /// <param name="formmodel">The repeater's controlling form (MODEL).</param>
        /// <returns>
        /// A WCF-passable data object.
        /// </returns>
        public static uffield ConvertRepeater(this RepeaterFormField repeater, UnityForm formmodel)
        {
            // Repeater records have field type 1, no parent key, no flags and no mask, length or
            // range.
            var poco = new uffield
            {
                ufformnum = formmodel.ID,
                formrevnum = formmodel.RevisionNum,
                ufparentkey = null,
                uffieldkey = repeater.ID,
                fieldtype = 1,
                fielddatatype = 0, // string

                dstype = 0,
                fieldsource = repeater.FieldSource,
                fieldsourceparam = repeater.FieldSourceParameter,
                flags = 0,
                ufmask = null,
                maskstatics = null,
                length = 0,
                ufrange = null
            };

            return poco;
        }

        /// <summary>
        /// SECURED from core.
        /// </summary>
        /// <param name="nestedTable">The form's repeater field to be converted to WCF-passable object.</param>
        /// <param name="formmodel">The nested table's controlling form (MODEL).</param>
        /// <param name="parent">The parent repeater's field ID, or the empty string if parent is a form, or null if not applicable.</param>
        /// <returns>
        /// A WCF-passable data object.
        /// </returns>
        public static uffield ConvertNestedTable(this NestedTableFormField nestedTable, UnityForm formmodel, string parent)
        {
            // Nested table records have field type 6. The parent is the containing nested table's
            // ID for child tables and null at the top level.
            var poco = new uffield()
            {
                ufformnum = formmodel.ID,
                formrevnum = formmodel.RevisionNum,
                ufparentkey = parent,
                uffieldkey = nestedTable.ID,
                fieldtype = 6,
                fielddatatype = 0, // string

                dstype = 0,
                fieldsource = nestedTable.FieldSource,
                fieldsourceparam = nestedTable.FieldSourceParameter,
                flags = 0,
                ufmask = null,
                maskstatics = null,
                length = 0,
                ufrange = null
            };

            return poco;
        }

        /// <summary>
        /// SECURED from core.
        /// </summary>
        /// <param name="action">The action to be converted to a WCF-passable object.</param>
        /// <param name="formmodel">The action's controlling form (MODEL).</param>
        /// <param name="sourceElementID">The action's source element ID.</param>
        /// <param name="type">The type of the source element.</param>
        /// <returns>A WCF-passable data object.</returns>
        public static ufaction ConvertToUfAction(this FormSystemAction action, UnityForm formmodel, string sourceElementID, FormElementType type)
        {
            // Enum values in this record are stored as their numeric long values; the sequence
            // number comes from the action and is not renumbered here.
            var poco = new ufaction
            {
                ufactionnum = action.ID,
                ufformnum = formmodel.ID,
                formrevnum = formmodel.RevisionNum,
                ufactiontype = (long)action.SystemActionType,
                targetelementkey = action.TargetElementID,
                targettype = (long)action.TargetElementType,
                actionparam = action.SystemActionParameter,
                sourceelementkey = sourceElementID,
                sourcetype = (long)type,
                eventtype = (long)action.SourceEventType,
                seqnum = action.SequenceNumber
            };

            return poco;
        }

        /// <summary>
        /// Converts the specified <see cref="ReverseLookupAction"/> to list of <see cref="ufactionlookup"/>.
        /// </summary>
        /// <param name="lookupAction">The unity form action to be converted.</param>
        /// <returns>The list of <see cref="ufactionlookup"/>.</returns>
        public static List<ufactionlookup> ConvertToUfActionLookupList(this ReverseLookupAction lookupAction)
        {
            var lookupActionList = new List<ufactionlookup>();

            // Produces one record per search keyword type; an action with no keyword types returns
            // an empty list.
            foreach (var keytypenum in lookupAction.SearchKeywordTypes)
            {
                var lookupActionPoco = new ufactionlookup();

                lookupActionPoco.ufactionnum = lookupAction.ID;
                lookupActionPoco.keytypenum = keytypenum;

                lookupActionList.Add(lookupActionPoco);
            }

            return lookupActionList;
        }

        /// <summary>
        /// Converts the specified core user dataset data object into an equivalent unityform user dataset.
        /// </summary>
        /// <param name="uf">The <see cref="ufdataset"/>.</param>
        /// <returns>A converted <see cref="UFUserDataset"/></returns>
        public static UFUserDataset Convert(ufdataset uf)
        {
            return Meldanix.Common.Forms.DatasetFactory.UFUserDatasetExisting(uf.ufdatasetname, uf.ufdatasetnum);
        }

        /// <summary>
        /// Sequence numbers start at 0 and follow the order of SignedFields. Every record uses the
        /// signature definition's ID, so the field must have a SignatureDefinition.
        /// </summary>
        public static IList<ufsigfields> MapSignatureFormFieldConfigurationToSigFields(UnityForm form, SignatureFormField field)
        {
            var poco = new List<ufsigfields>();
            var sequenceNum = 0;

            foreach (var item in field.SignedFields)
            {
                var sigPoco =
                    new ufsigfields
                    {
                        ufformnum = form.ID,
                        formrevnum = form.RevisionNum,
                        sigdefnum = field.SignatureDefinition.ID,
                        uffieldkey = item.ID,
                        seqnum = sequenceNum
                    };

                sequenceNum++;
                poco.Add(sigPoco);
            }

            return poco;
        }

        /// <summary>
        /// Maps the unity signature form field to a <see cref="uffield"/> core object.
        /// </summary>
        /// <param name="signature">The unity form signature form field.</param>
        /// <param name="form">The unity form containing the signature.</param>
        /// <returns>The core object representing the signature.</returns>
        public static uffield MapSignatureToField(SignatureFormField signature, UnityForm form)
        {
            var xmlObject = new uffield
                               {
                                   ufformnum = form.ID,
                                   formrevnum = form.RevisionNum,
                                   uffieldkey = signature.ID,
                                   fieldtype = (long)FormsFieldType.Signature,
                                   sigdefnum = signature.SignatureDefinition != null ? signature.SignatureDefinition.ID : 0
                               };

            // Required is the only flag set on a signature record.
            xmlObject.flags = FlagUtility.SetFlag(xmlObject.flags, FieldFlags.Required, signature.Required);
            xmlObject.ufparentkey = null;
            xmlObject.fielddatatype = 0;

            // for now leave the SOURCE parameters as 0
            xmlObject.dstype = 0;

            // for a signature, set the fieldsource to the other
            xmlObject.fieldsource = 0;

            xmlObject.fieldsourceparam = null;

            xmlObject.ufmask = null;
            xmlObject.maskstatics = null;
            xmlObject.length = 0;
            xmlObject.ufrange = null;

            return xmlObject;
        }

        public static uffield MapAttachmentToField(AttachmentFormField attachment, UnityForm form)
        {
            var xmlObject = new uffield
                               {
                                   ufformnum = form.ID,
                                   formrevnum = form.RevisionNum,
                                   uffieldkey = attachment.ID,
                                   fieldtype = (long)FormsFieldType.DocumentAttachment,
                                   flags =
                                       (long)
                                       attachment.AttachmentFlags.ConvertToFieldFlags(FieldFlags.None),
                                   sigdefnum = 0,
                                   ufparentkey = null,
                                   fielddatatype = 0,
                                   dstype = 0,
                                   fieldsource = 0,
                                   fieldsourceparam = null,
                                   ufmask = null,
                                   maskstatics = null,
                                   length = 0,
                                   ufrange = null
                               };

            return xmlObject;
        }

        public static ufattachxdoctype MapAttachedFieldToConfiguredDocTypes(UnityForm form, AttachmentFormField field, AttachmentType doc)
        {
            var attachxPoco = new ufattachxdoctype();

            attachxPoco.ufformnum = form.ID;
            attachxPoco.formrevnum = form.RevisionNum;
            attachxPoco.uffieldkey = field.ID;
            attachxPoco.itemtypenum = doc.DocumentTypeID;
            attachxPoco.displayname = doc.DisplayName;
            attachxPoco.buttonlabel = doc.ButtonLabel;

            attachxPoco.flags = FlagUtility.SetFlag(attachxPoco.flags, AttachmentFieldFlags.Required, doc.Required);
            attachxPoco.flags = FlagUtility.SetFlag(attachxPoco.flags, AttachmentFieldFlags.AllowMultiple, doc.AllowMultiple);
            attachxPoco.flags = FlagUtility.SetFlag(attachxPoco.flags, AttachmentFieldFlags.CopyMetadata, doc.InheritCommonKeywords);
            attachxPoco.flags = FlagUtility.SetFlag(attachxPoco.flags, AttachmentFieldFlags.SelectionRestricted, doc.IsDocumentTypeRestricted);
            // The source type conversion starts from the flags already set above, so it must run
            // last or it would lose them.
            attachxPoco.flags = (long)doc.Source.ConvertToAttachmentFieldFlags((AttachmentFieldFlags)attachxPoco.flags);

            return attachxPoco;
        }

        public static IList<ufattachmapping> MapAttachmentKeywordMappings(UnityForm form, AttachmentType doc, long attachdtnum)
        {
            var mappings = new List<ufattachmapping>();

            foreach (var preFilledKeyword in doc.MappedKeywords)
            {
                var mappingPoco = new ufattachmapping();

                mappingPoco.ufattachdtnum = attachdtnum;
                mappingPoco.ufformnum = form.ID;
                mappingPoco.formrevnum = form.RevisionNum;
                mappingPoco.keytypenum = preFilledKeyword.KeyTypeNum;

                // The key set table number is stored only for the next file number source type;
                // for every other type it is 0. Source.ID must convert to a long for that type.
                mappingPoco.keysettablenum = (preFilledKeyword.Source.Type == AttachmentKeywordMappingType.NextFileNumber) ? System.Convert.ToInt64(preFilledKeyword.Source.ID) : 0L;
                mappingPoco.sourcetype = (long)preFilledKeyword.Source.Type;
                mappingPoco.sourcestaticvalue = preFilledKeyword.Source.StaticValue;

                FormFieldBase sourceField = preFilledKeyword.Source.Field;

                // The source field key is stored only for the form field source type and only when
                // a field is present; otherwise it is an empty string, not null.
                mappingPoco.sourceuffieldkey = ((preFilledKeyword.Source.Type == AttachmentKeywordMappingType.FormField) && (sourceField != null)) ? sourceField.ID : string.Empty;

                // the three predefined keyword mapping source types use a
                // keyword type id, not a key set id
                mappingPoco.sourcekeytypenum =
                    ((preFilledKeyword.Source.Type == AttachmentKeywordMappingType.CurrentDate) ||
                    ((preFilledKeyword.Source.Type == AttachmentKeywordMappingType.CurrentDateAndTime)))
                    ? System.Convert.ToInt64(preFilledKeyword.Source.ID)
                    : 0L;

                mappings.Add(mappingPoco);
            }

            return mappings;
        }

        /// <summary>
        /// Maps the calculated field to uffield and uffieldexp.
        /// </summary>
        /// <param name="calculatedField">The calculated field.</param>
        /// <param name="form">The form.</param>
        /// <param name="repeater">The repeater field or null if the form field is not contained in a repeater.</param>
        /// <param name="sortedCalculatedFields">The sorted calculated fields.</param>
        /// <returns>A tuple of uffield and uffieldexp</returns>
        public static Tuple<uffield, uffieldexp> MapCalculatedFieldToFieldAndExpression(CalculatedFormField calculatedField, UnityForm form, RepeaterFormField repeater, IList<CalculatedFormField> sortedCalculatedFields)
        {
            var field = new uffield
                            {
                                ufformnum = form.ID,
                                formrevnum = form.RevisionNum,
                                uffieldkey = calculatedField.ID,
                                fieldtype = (long)FormsFieldType.Calculated,
                                sigdefnum = 0,
                                flags = 0
                            };

            // On the form itself the parent key is an empty string. This differs from ordinary
            // top-level fields, which have a null parent key.
            if (repeater == null)
            {
                field.ufparentkey = string.Empty;
            }
            else
            {
                field.ufparentkey = repeater.ID;
            }

            field.fielddatatype = 0;

            // for now leave the SOURCE parameters as 0
            field.dstype = 0;

            // calculated fields have no field source
            field.fieldsource = 0;

            field.fieldsourceparam = null;

            field.ufmask = null;
            field.maskstatics = null;
            field.length = 0;
            field.ufrange = null;

            var fieldExp = new uffieldexp();

            fieldExp.ufformnum = form.ID;
            fieldExp.formrevnum = form.RevisionNum;
            fieldExp.uffieldkey = calculatedField.ID;

            var expressionSB = new StringBuilder();
            // The expression is written using the invariant culture for both culture arguments, so
            // numbers and separators are stored the same whatever the server locale.
            calculatedField.Expression.WriteTo(expressionSB, CultureInfo.InvariantCulture, CultureInfo.InvariantCulture);
            fieldExp.uffieldexpression = expressionSB.ToString();

            // The result is -1 if the field is missing from the sorted list.
            fieldExp.seqnum = sortedCalculatedFields.IndexOf(calculatedField);

            return new Tuple<uffield, uffieldexp>(field, fieldExp);
        }

        /// <summary>
        /// Maps the given custom action.
        /// </summary>
        /// <param name="form">The unity form.</param>
        /// <returns>The <see cref="ufcustomaction"/>.</returns>
        public static IEnumerable<ufcustomaction> GetCustomActionDataObjects(UnityForm form)
        {
            var customActionList = new List<ufcustomaction>();
            // Sequence numbers start at 0 and follow the order of CustomActions.
            int seqNum = 0;

            foreach (var customAction in form.CustomActions)
            {
                var customActionPoco = new ufcustomaction();

                customActionPoco.ufformnum = form.ID;
                customActionPoco.formrevnum = form.RevisionNum;
                customActionPoco.ufcustomactionname = customAction.Name;
                customActionPoco.ufcustomactiondesc = customAction.Description;
                // The stored flags are the inverse of the model's settings: AutoReverse set to
                // false sets DoNotAutoReverse, and Enabled set to false sets Disabled.
                customActionPoco.flags = FlagUtility.SetFlag(customActionPoco.flags, CustomActionFlags.DoNotAutoReverse, !customAction.AutoReverse);
                customActionPoco.flags = FlagUtility.SetFlag(customActionPoco.flags, CustomActionFlags.Disabled, !customAction.Enabled);
                customActionPoco.seqnum = seqNum++;

                customActionList.Add(customActionPoco);
            }

            return customActionList;
        }

        public static IEnumerable<ufuseractionoption> GetActionOptionsDataObjects(IFormAction action)
        {
            var options = new List<ufuseractionoption>();
            // Produces one record per option pair; an action with no options returns an empty
            // list.
            foreach (KeyValuePair<string, string> optionPair in action.GetOptions())
            {
                var optionPoco = new ufuseractionoption
                                     {
                                         ufuseractionnum = action.ID,
                                         ufoptionname = optionPair.Key,
                                         optionvalue = optionPair.Value
                                     };

                options.Add(optionPoco);
            }

            return options;
        }

        public static IEnumerable<ufuserconditionoption> GetConditionOptionsDataObjects(IFormCondition condition)
        {
            var options = new List<ufuserconditionoption>();
            foreach (KeyValuePair<string, string> optionPair in condition.GetOptions())
            {
                var optionPoco = new ufuserconditionoption
                                     {
                                         ufusercondnum = condition.ID,
                                         ufoptionname = optionPair.Key,
                                         optionvalue = optionPair.Value
                                     };

                options.Add(optionPoco);
            }

            return options;
        }

        #region Translations
        /// <summary>
        /// Converts the translation string to a data POCO.
        /// </summary>
        /// <typeparam name="TReference">Reference type for the translation string.</typeparam>
        /// <param name="source">The source translation string.</param>
        /// <returns>A data POCO for the translation string.</returns>
        public static ufstring ConvertTranslationString<TReference>(this TranslationString<TReference> source) where TReference : TranslationReference
        {
            var poco = new ufstring()
            {
                exportlcid = source.Lcid,
                ufstringnum = source.ID,
                ufstringvalue = source.Value
            };

            return poco;
        }

        /// <summary>
        /// Converts the translation reference to a corresponding data POCO.
        /// </summary>
        /// <param name="source">The source translation reference.</param>
        /// <param name="stringId">The string identifier for this reference.</param>
        /// <returns>A data POCO for the translation reference.</returns>
        public static ufstringref ConvertTranslationReference(this TranslationReference source, long stringId)
        {
            var poco = new ufstringref()
            {
                ufformnum = source.FormId,
                uffieldkey = source.ElementId,
                formrevnum = source.RevisionNum,
                ufstringnum = stringId,
                ufstringtype = (long)source.ReferenceType,
                ufattachdtnum = source.AttachedDocTypeId,
                ufuseractoptnum = source.CustomActionOptionId
            };

            return poco;
        }
        #endregion
    }
}
