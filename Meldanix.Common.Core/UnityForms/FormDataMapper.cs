/*
 * Rebuilds the in-memory forms model from a form's stored database rows. CreateForm is the main
 * path. It gets form and revision settings from CreateFormHeader. It then makes repeaters and
 * nested tables in one pass over the field rows, and data, calculated, signature and attachment
 * fields in a second pass. Links that name other fields (dataset parents, signed fields, autofill
 * sources) are resolved only after every field sits in FieldsByID. AddConfiguredAttachments and
 * AddCustomActions work on a form that already holds its fields, so they belong after CreateForm.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Common.Forms;
using FenteLor;
using Meldanix.Common.Core.UnityForms.CustomActions;

namespace Meldanix.Common.Core.UnityForms
{
    /// <summary>
    /// Builds the forms model from the stored rows of a form: the reverse of the core form
    /// mapper (FormMapper), for one session and the repository that loads the rows.
    /// </summary>
    public class FormDataMapper
    {
        /// <summary>
        /// Used only to look up currency formats in CreateFormField; when it is null, fields keep
        /// no currency format.
        /// </summary>
        private readonly ISession _session;
        private readonly UnityFormRepositoryBase _repository;

        /// <summary>
        /// The session may be null, which only drops currency formats; the repository is just
        /// stored.
        /// </summary>
        public FormDataMapper(ISession session, UnityFormRepositoryBase repository)
        {
            _session = session;
            _repository = repository;
        }

        /// <summary>
        /// The flags column of a data field's uffield row.
        /// </summary>
        public static long ConvertFieldFlags(FormField field)
        {
            // Required is the only flag written: a required field gives FieldRequired, any other
            // gives None.
            FieldFlags flags = field.Required ? FieldFlags.FieldRequired : FieldFlags.None;
            return (long)flags;
        }

        /// <summary>
        /// A data field from its uffield row: the reverse of the form mapper's ConvertField. The
        /// cascading data set parent names another field of the form, so it is left to the
        /// caller that has the form's fields.
        /// </summary>
        public FormField CreateFormField(uffield data)
        {
            // Only the auto-incrementing type gets a subclass; every other fieldtype value,
            // including ones CreateForm routes elsewhere, yields a plain FormField.
            FormField field = data.fieldtype == (long)FormsFieldType.AutoIncrementing
                ? new AutoIncrementingFormField()
                : new FormField();
            field.ID = data.uffieldkey;
            // The stored long is narrowed to int before the enum cast, so it must hold one of the
            // enum's int values.
            field.DataType = (FieldDataType)(int)data.fielddatatype;
            field.FieldSource = data.fieldsource;
            field.FieldSourceParameter = data.fieldsourceparam;
            field.Datasetnum = data.ufdatasetnum;
            // Auto-incrementing fields keep just the ID, data type, source and dataset set above;
            // required, mask, length, default, range and currency stay at their defaults.
            if (field is AutoIncrementingFormField)
            {
                return field;
            }

            field.Required = (data.flags & (long)FieldFlags.FieldRequired) != 0;
            field.Mask = data.ufmask;
            // The mapper ends the mask statics with a \end\ terminator so that trailing blanks
            // survive the database; it is taken off here.
            const string terminator = "\\end\\";
            // A null statics column reads as empty, so the EndsWith check below cannot throw.
            string statics = data.maskstatics ?? string.Empty;
            // Ordinal, and only one terminator is removed: "(___) \end\" becomes "(___) " with its
            // trailing blank kept, while text without the terminator is kept whole.
            field.MaskStatics = statics.EndsWith(terminator, StringComparison.Ordinal)
                ? statics.Substring(0, statics.Length - terminator.Length)
                : statics;
            field.MaximumLength = data.length;
            // A null or empty stored default leaves DefaultValue unset rather than holding an
            // empty value.
            if (!string.IsNullOrEmpty(data.defaultval))
            {
                // Typed by the field's data type; text that does not parse as that type stays a
                // string inside the FieldValue.
                field.DefaultValue = new FieldValue(field.DataType) { Value = ParseStoredValue(field.DataType, data.defaultval) };
            }
            // Which range (date, whole number or float) gets filled depends on DataType, set
            // above.
            SetRange(field, data.ufrange);
            // Zero or a negative number means no currency format; a missing session also skips the
            // lookup.
            if (data.currencyformatnum > 0 && _session != null)
            {
                field.CurrencyFormat = _session.DataSource.CurrencyFormatProvider.GetCurrencyFormatByID(data.currencyformatnum);
            }
            return field;
        }

        /// <summary>
        /// A signature definition from its row.
        /// </summary>
        public Meldanix.Common.Core.Signatures.SignatureDefinition CreateSignatureDefinition(signaturedefinition data)
        {
            // Only the number and name are carried over from the row.
            return new Meldanix.Common.Core.Signatures.SignatureDefinition
            {
                ID = data.sigdefnum,
                Name = data.sigdefinitionname
            };
        }

        /// <summary>
        /// A signature field from its uffield row and the definition the row names (sigdefnum):
        /// the reverse of the form mapper's MapSignatureToField, where required is the only flag.
        /// </summary>
        public SignatureFormField CreateSignatureFormField(uffield data, Meldanix.Common.Core.Signatures.SignatureDefinition definition)
        {
            // The definition may be null when CreateForm found no definition row for the row's
            // sigdefnum; SignedFields stays empty here and is filled by CreateForm.
            return new SignatureFormField
            {
                ID = data.uffieldkey,
                SignatureDefinition = definition,
                Required = (data.flags & (long)FieldFlags.Required) != 0
            };
        }

        /// <summary>
        /// Gives the form's attachment fields their document types and each type its keyword
        /// mappings, from the stored rows (the reverse of the form mapper's
        /// MapAttachedFieldToConfiguredDocTypes and MapAttachmentKeywordMappings). Rows of a field
        /// the form does not hold are passed over.
        /// </summary>
        public void AddConfiguredAttachments(UnityForm form, IEnumerable<ufattachxdoctype> attachedDocuments, IEnumerable<ufattachmapping> attachmentMappings)
        {
            // Keys use the form's ID comparer; fields with a null ID are left out, and on
            // duplicate IDs the first field wins.
            var fields = new Dictionary<string, AttachmentFormField>(ControlBase.IDComparer);
            foreach (AttachmentFormField field in form.AttachmentFields)
            {
                if (field.ID != null && !fields.ContainsKey(field.ID))
                {
                    fields.Add(field.ID, field);
                }
            }

            foreach (ufattachxdoctype row in attachedDocuments)
            {
                AttachmentFormField field;
                // Rows with no field key, or naming a field the form lacks, add nothing.
                if (row.uffieldkey == null || !fields.TryGetValue(row.uffieldkey, out field))
                {
                    continue;
                }
                var flags = (AttachmentFieldFlags)row.flags;
                var mappings = new List<AttachmentMapping>();
                // The mapping rows are scanned once per document type row, so the sequence must be
                // enumerable more than once; rows link to a type by ufattachdtnum.
                foreach (ufattachmapping mapping in attachmentMappings)
                {
                    if (mapping.ufattachdtnum == row.ufattachdtnum)
                    {
                        mappings.Add(CreateAttachmentMapping(form, mapping));
                    }
                }
                // The stored flag word is split into the type's booleans, and its source type is
                // derived from the same flags.
                var type = new AttachmentType(row.ufattachdtnum, row.itemtypenum, row.displayname, row.buttonlabel,
                    (flags & AttachmentFieldFlags.AllowMultiple) != 0, (flags & AttachmentFieldFlags.Required) != 0,
                    (flags & AttachmentFieldFlags.CopyMetadata) != 0, flags.ConvertToAttachmentSourceType(),
                    (flags & AttachmentFieldFlags.ReadOnly) != 0, mappings);
                // Selection restriction is not a constructor argument, so it is set afterwards.
                type.IsDocumentTypeRestricted = (flags & AttachmentFieldFlags.SelectionRestricted) != 0;
                // Types are appended, so each field lists them in the order of the rows.
                field.AttachmentTypes.Add(type);
            }
        }

        /// <summary>
        /// The keyword mappings of one attachment document type from their stored rows.
        /// </summary>
        public List<AttachmentMapping> CreateAttachmentMappingList(UnityForm form, IEnumerable<ufattachmapping> attachmentMappings)
        {
            // No filtering by document type happens here; the caller passes only the rows of one
            // type.
            return attachmentMappings.Select(mapping => CreateAttachmentMapping(form, mapping)).ToList();
        }

        /// <summary>
        /// Form field sources are resolved through the form, so the form needs its fields before
        /// this runs.
        /// </summary>
        private static AttachmentMapping CreateAttachmentMapping(UnityForm form, ufattachmapping row)
        {
            var source = new AttachmentMappingSource
            {
                Type = (AttachmentKeywordMappingType)(int)row.sourcetype,
                StaticValue = row.sourcestaticvalue
            };
            // What ID holds depends on the source type: with NextFileNumber and keysettablenum 12
            // it is "12"; other types not listed keep no ID, only the static value.
            switch (source.Type)
            {
                case AttachmentKeywordMappingType.NextFileNumber:
                    source.ID = row.keysettablenum.ToString(CultureInfo.InvariantCulture);
                    break;
                case AttachmentKeywordMappingType.CurrentDate:
                case AttachmentKeywordMappingType.CurrentDateAndTime:
                    source.ID = row.sourcekeytypenum.ToString(CultureInfo.InvariantCulture);
                    break;
                case AttachmentKeywordMappingType.FormField:
                    source.ID = row.sourceuffieldkey;
                    FormFieldBase sourceField;
                    // A source field missing from the form leaves Field null while ID still names
                    // it.
                    if (form.TryGetFieldByID(row.sourceuffieldkey, out sourceField))
                    {
                        source.Field = sourceField;
                    }
                    break;
            }
            return new AttachmentMapping { KeyTypeNum = row.keytypenum, Source = source };
        }

        /// <summary>
        /// Reads the "start,end" range the mapper stores (either end may be empty): a date range
        /// for a date field (invariant "d" dates), a whole number range for a whole number
        /// field, else a floating point range.
        /// </summary>
        private static void SetRange(FormField field, string range)
        {
            // A null or empty range leaves every range of the field at its default.
            if (string.IsNullOrEmpty(range))
            {
                return;
            }
            // Only the first two parts are read: "10,20" gives 10 and 20, "5," gives start 5 and
            // an open end, and "5" alone also leaves the end open.
            string[] ends = range.Split(',');
            string start = ends[0];
            string end = ends.Length > 1 ? ends[1] : string.Empty;
            // Every data type that is neither a date nor a whole number, text included, fills
            // FloatRange.
            switch (field.DataType)
            {
                case FieldDataType.Date:
                case FieldDataType.DateTime:
                    field.DateRange.Start = ParseDate(start);
                    field.DateRange.End = ParseDate(end);
                    break;
                case FieldDataType.Numeric9:
                case FieldDataType.Numeric20:
                    field.NumericRange.Start = ParseLong(start);
                    field.NumericRange.End = ParseLong(end);
                    break;
                // Each end that does not parse, or is empty, becomes null, meaning no bound on
                // that side.
                default:
                    field.FloatRange.Start = ParseDouble(start);
                    field.FloatRange.End = ParseDouble(end);
                    break;
            }
        }

        /// <summary>
        /// The form's custom actions from their rows: each custom action with its actions and
        /// conditions in sequence order, each action and condition with its options.
        /// </summary>
        public void AddCustomActions(UnityForm form, IEnumerable<ufcustomaction> customActions, IEnumerable<ufuseraction> userActions,
            IEnumerable<ufuseractionoption> actionOptions, IEnumerable<ufusercondition> conditions, IEnumerable<ufuserconditionoption> conditionOptions)
        {
            // Lookups are built once so each parent row finds its children without rescanning; a
            // key with no rows yields an empty sequence, not an error.
            ILookup<long, ufuseractionoption> optionsByAction = actionOptions.ToLookup(o => o.ufuseractionnum);
            ILookup<long, ufuserconditionoption> optionsByCondition = conditionOptions.ToLookup(o => o.ufusercondnum);
            ILookup<long, ufuseraction> actionsByCustomAction = userActions.ToLookup(a => a.ufcustomactionnum);
            ILookup<long, ufusercondition> conditionsByCustomAction = conditions.ToLookup(c => c.ufcustomactionnum);
            // OrderBy is stable, so custom actions with equal seqnum keep their input order; the
            // same holds for actions and conditions below.
            foreach (ufcustomaction row in customActions.OrderBy(c => c.seqnum))
            {
                List<IFormAction> actions = new List<IFormAction>();
                foreach (ufuseraction actionRow in actionsByCustomAction[row.ufcustomactionnum].OrderBy(a => a.seqnum))
                {
                    FormUserAction action = new FormUserAction { ID = actionRow.ufuseractionnum, Type = actionRow.ufactiontype };
                    // Options keep the order of their rows; they are not sorted.
                    action.Options.AddRange(optionsByAction[actionRow.ufuseractionnum].Select(o => new KeyValuePair<string, string>(o.ufoptionname, OptionValue(o.ufoptionvalue, o.optionvalue))));
                    actions.Add(action);
                }
                List<IFormCondition> formConditions = new List<IFormCondition>();
                foreach (ufusercondition conditionRow in conditionsByCustomAction[row.ufcustomactionnum].OrderBy(c => c.seqnum))
                {
                    // Parentnum is kept as the stored number; conditions are listed flat in
                    // AllConditions and not nested here.
                    FormUserCondition condition = new FormUserCondition { ID = conditionRow.ufusercondnum, Type = conditionRow.ufuserconditiontype, Connector = conditionRow.connector, Parentnum = conditionRow.ufparentnum };
                    condition.Options.AddRange(optionsByCondition[conditionRow.ufusercondnum].Select(o => new KeyValuePair<string, string>(o.ufoptionname, OptionValue(o.ufoptionvalue, o.optionvalue))));
                    formConditions.Add(condition);
                }
                // Both flags are stored negatively: flags of 0 give a custom action that auto
                // reverses and is enabled, and a set flag turns either off.
                CustomActionFlags flags = (CustomActionFlags)row.flags;
                form.CustomActions.Add(new FormCustomAction
                {
                    ID = row.ufcustomactionnum,
                    Name = row.ufcustomactionname,
                    Description = row.ufcustomactiondesc,
                    AutoReverse = (flags & CustomActionFlags.DoNotAutoReverse) == 0,
                    Enabled = (flags & CustomActionFlags.Disabled) == 0,
                    Actions = actions,
                    AllConditions = formConditions
                });
            }
        }

        /// <summary>An option's value: the short value column, else the long one.</summary>
        private static string OptionValue(string shortValue, string longValue)
        {
            // An empty short value falls back to the long column even when that is null too.
            return string.IsNullOrEmpty(shortValue) ? longValue : shortValue;
        }

        /// <summary>
        /// A value stored in the forms' storage format, typed by the field's data type; text that
        /// does not read as that type is kept as it was stored.
        /// </summary>
        internal static object ParseStoredValue(FieldDataType dataType, string text)
        {
            // Defaults are read in the forms storage format, not in any user culture.
            ValueFormat format = ValueFormat.UnityFormStorageFormat;
            switch (dataType)
            {
                case FieldDataType.Date:
                case FieldDataType.DateTime:
                    // DateTime fields use the normalized date-and-time pattern, Date fields the
                    // date pattern; the parse is exact, so extra text or a different layout keeps
                    // the raw string.
                    DateTimeFormat dateFormat = dataType == FieldDataType.DateTime ? format.NormalizedDateTimeFormat : format.NormalizedDateFormat;
                    DateTime date;
                    return DateTime.TryParseExact(text, dateFormat.GetDateFormatStringForTheInvariantCulture(), CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                        ? (object)date : text;
                case FieldDataType.Numeric9:
                case FieldDataType.Numeric20:
                    long number;
                    // Integer style allows a leading sign and surrounding whitespace but no
                    // decimal point, so "12.0" stays text.
                    return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? (object)number : text;
                case FieldDataType.FloatingPoint:
                case FieldDataType.Decimal:
                case FieldDataType.Currency:
                case FieldDataType.SpecificCurrency:
                    decimal amount;
                    // These four types all become decimal; Number style with invariant culture
                    // reads "1,234.5" as 1234.5.
                    return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out amount) ? (object)amount : text;
                case FieldDataType.Boolean:
                    bool flag;
                    // bool.TryParse matches "true" or "false" ignoring case, so "True" reads as
                    // true and "1" stays text.
                    return bool.TryParse(text, out flag) ? (object)flag : text;
                default:
                    // Text and any other type return the stored string unchanged.
                    return text;
            }
        }

        private static DateTime? ParseDate(string text)
        {
            DateTime value;
            // "d" in the invariant culture is the month/day/four-digit-year pattern; empty or
            // other text gives null.
            return DateTime.TryParseExact(text, "d", CultureInfo.InvariantCulture, DateTimeStyles.None, out value) ? value : (DateTime?)null;
        }

        private static long? ParseLong(string text)
        {
            long value;
            // Empty or non-integer text gives null, leaving that end of the range open.
            return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : (long?)null;
        }

        private static double? ParseDouble(string text)
        {
            double value;
            // Float style with invariant culture reads "2.5" and "1e3"; empty or unreadable text
            // gives null.
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : (double?)null;
        }

        /// <summary>
        /// The form and revision settings of a stored form revision, with no fields, actions or
        /// theme: what a list of forms shows.
        /// </summary>
        public UnityForm CreateFormHeader(ufform form, ufformrev revision)
        {
            // Each boolean comes from one bit of the form or revision flag word; enum values are
            // narrowed to int before casting.
            var header = new UnityForm
            {
                ID = form.ufformnum,
                Title = form.formname,
                MaxRevisionNum = form.maxrevnum,
                ObjectTypeID = form.itemtypenum,
                Type = (FormType)(int)form.ufformtype,
                DataSourceType = (DataSourceType)(int)form.dstype,
                PrimaryLanguage = form.primarylcid,
                PrimaryLanguageName = form.localename,
                Status = (FormStatus)(int)form.formstatus,
                RestrictCreate = FlagUtility.IsFlagSet(form.flags, UnityFormFlags.RestrictCreate),
                IsTranslated = FlagUtility.IsFlagSet(form.flags, UnityFormFlags.IsTranslated),
                IgnoreFormChangedOnLoad = FlagUtility.IsFlagSet(form.flags, UnityFormFlags.IgnoreFormChangedOnLoad),
                BreakBetweenPagesWhenPrinting = FlagUtility.IsFlagSet(form.flags, UnityFormFlags.BreakBetweenPrintSections),
                ScaleViewport = FlagUtility.IsFlagSet(form.flags, UnityFormFlags.ScaleViewport),
                IsEnterDisableToSubmitForm = FlagUtility.IsFlagSet(form.flags, UnityFormFlags.EnterDisableToSubmitForm),
                EnableSpellCheck = FlagUtility.IsFlagSet(form.flags, UnityFormFlags.SpellCheck),
                HasDraft = FlagUtility.IsFlagSet(form.flags, UnityFormFlags.SaveSubmitOnDraft),
                EnforceKeywordModificationPrivileges = FlagUtility.IsFlagSet(form.flags, UnityFormFlags.EnforceKeywordPrivileges),
                PersistLanguage = FlagUtility.IsFlagSet(form.flags, UnityFormFlags.PersistLanguage),
                PromptForLanguage = FlagUtility.IsFlagSet(form.flags, UnityFormFlags.PromptForLanguage),
                RevisionNum = revision.formrevnum,
                TemplateDocumentID = revision.itemnum,
                RevisionComment = revision.ufcomment,
                ConvertToImageDocumentTypeID = revision.imagedoctype,
                StoreImageCopyOnSubmit = FlagUtility.IsFlagSet(revision.flags, UnityFormRevisionFlags.StoreImageCopy),
            };
            // Stored only when an image copy is stored, as the form mapper writes it.
            header.StopSubmitOnImageConvertFail = header.StoreImageCopyOnSubmit
                && FlagUtility.IsFlagSet(revision.flags, UnityFormRevisionFlags.StopSubmitOnImageConvertFail);
            // The header has no fields, actions or visuals; CreateForm and CreateFormInstance
            // build on it.
            return header;
        }

        /// <summary>
        /// A stored form revision with its fields, system actions, visuals, signatures and
        /// integrations: the reverse of the form mapper's field, action and visual conversions.
        /// </summary>
        public UnityForm CreateForm(ufform form, ufformrev revision, IEnumerable<FieldDataObjects> fields, IEnumerable<ufaction> actions,
            IEnumerable<ufactionlookup> reverseLookups, IEnumerable<uffieldvisual> fieldVisuals, IEnumerable<signaturedefinition> signatureDefinitions,
            IEnumerable<ufsigfields> signatureFields, IEnumerable<IntegratedTemplateInfo> integrations)
        {
            // The header goes first; fields, actions and visuals are added to it.
            UnityForm template = CreateFormHeader(form, revision);
            template.IntegratedTemplates = integrations;

            // On duplicate definition numbers the last row wins.
            var definitions = new Dictionary<long, Meldanix.Common.Core.Signatures.SignatureDefinition>();
            foreach (signaturedefinition definition in signatureDefinitions)
            {
                definitions[definition.sigdefnum] = CreateSignatureDefinition(definition);
            }

            // Repeaters and nested tables first, so that their fields find them whatever the row order.
            var containers = new Dictionary<string, RepeaterFormField>(ControlBase.IDComparer);
            // Child nested tables wait until all containers exist, because a child may come before
            // its parent in the rows.
            var childTables = new List<Tuple<string, NestedTableFormField>>();
            foreach (FieldDataObjects row in fields)
            {
                uffield data = row.Field;
                // Repeater and nested table share one dictionary, so a nested table is also a
                // RepeaterFormField and can hold fields.
                if (data.fieldtype == (long)FormsFieldType.Repeater)
                {
                    var repeater = new RepeaterFormField { ID = data.uffieldkey, FieldSource = data.fieldsource, FieldSourceParameter = data.fieldsourceparam };
                    template.Repeaters.Add(repeater);
                    // A later container row with the same ID replaces the earlier one in this
                    // dictionary.
                    containers[repeater.ID] = repeater;
                }
                else if (data.fieldtype == (long)FormsFieldType.NestedTable)
                {
                    var table = new NestedTableFormField { ID = data.uffieldkey, FieldSource = data.fieldsource, FieldSourceParameter = data.fieldsourceparam };
                    containers[table.ID] = table;
                    // Only nested tables with no parent are listed on the form; a child is reached
                    // through its parent's ChildNestedTable.
                    if (string.IsNullOrEmpty(data.ufparentkey))
                    {
                        template.NestedTableFields.Add(table);
                    }
                    else
                    {
                        childTables.Add(Tuple.Create(data.ufparentkey, table));
                    }
                }
                else
                {
                    // Other field types are built in the second pass below.
                    continue;
                }
                // Containers enter FieldsByID here, and the second pass skips them through its
                // default case.
                template.FieldsByID[data.uffieldkey] = containers[data.uffieldkey];
            }
            foreach (Tuple<string, NestedTableFormField> child in childTables)
            {
                RepeaterFormField parent;
                // The parent must be a nested table; a child whose parent is missing or a plain
                // repeater is linked nowhere, though it stays in FieldsByID.
                if (containers.TryGetValue(child.Item1, out parent) && parent is NestedTableFormField)
                {
                    ((NestedTableFormField)parent).ChildNestedTable = child.Item2;
                }
            }

            // Dataset parents are resolved after this pass, since a parent field may come later in
            // the rows.
            var datasetParents = new List<Tuple<FormField, string>>();
            foreach (FieldDataObjects row in fields)
            {
                uffield data = row.Field;
                RepeaterFormField container = null;
                // A parent key that names no container leaves container null, so the field goes to
                // the form's top level.
                if (!string.IsNullOrEmpty(data.ufparentkey))
                {
                    containers.TryGetValue(data.ufparentkey, out container);
                }
                FormFieldBase created;
                // Stored numbers are narrowed to int to choose the case.
                switch ((FormsFieldType)(int)data.fieldtype)
                {
                    case FormsFieldType.Data:
                    case FormsFieldType.AutoIncrementing:
                        // Data fields land in their repeater or nested table when they have one,
                        // else on the form.
                        FormField field = CreateFormField(data);
                        (container != null ? container.Fields : template.Fields).Add(field);
                        if (!string.IsNullOrEmpty(data.datasetparent))
                        {
                            datasetParents.Add(Tuple.Create(field, data.datasetparent));
                        }
                        created = field;
                        break;
                    case FormsFieldType.Calculated:
                        // With no expression row the expression is built from null.
                        var calculated = new CalculatedFormField
                        {
                            ID = data.uffieldkey,
                            DataType = (FieldDataType)(int)data.fielddatatype,
                            Expression = new CalculatedExpression(row.Expression != null ? row.Expression.uffieldexpression : null)
                        };
                        (container != null ? container.CalculatedFields : template.CalculatedFields).Add(calculated);
                        created = calculated;
                        break;
                    case FormsFieldType.Signature:
                        Meldanix.Common.Core.Signatures.SignatureDefinition signatureDefinition;
                        // A missing definition leaves signatureDefinition null; signatures always
                        // sit on the form, never in a container.
                        definitions.TryGetValue(data.sigdefnum, out signatureDefinition);
                        SignatureFormField signature = CreateSignatureFormField(data, signatureDefinition);
                        template.Signatures.Add(signature);
                        created = signature;
                        break;
                    case FormsFieldType.DocumentAttachment:
                        // Only the required flag is read here; document types come later from
                        // AddConfiguredAttachments.
                        var attachment = new AttachmentFormField { ID = data.uffieldkey };
                        if ((data.flags & (long)FieldFlags.FieldRequired) != 0)
                        {
                            attachment.AttachmentFlags = AttachmentFieldFlags.Required;
                        }
                        template.AttachmentFields.Add(attachment);
                        created = attachment;
                        break;
                    default:
                        // Repeaters, nested tables and unknown types are skipped; the containers
                        // were already added to FieldsByID.
                        continue;
                }
                // A later row with the same key replaces the earlier entry.
                template.FieldsByID[data.uffieldkey] = created;
            }
            foreach (Tuple<FormField, string> datasetParent in datasetParents)
            {
                FormFieldBase parent;
                if (template.TryGetFieldByID(datasetParent.Item2, out parent))
                {
                    // A parent that is not a data field gives null; a parent ID that is not found
                    // leaves the link unset.
                    datasetParent.Item1.CascadingDatasetParent = parent as FormField;
                }
            }

            // signatureFields may be null, leaving every signature with no signed fields.
            if (signatureFields != null)
            {
                // Ordered by seqnum, so each signature lists its fields in sequence.
                foreach (ufsigfields signedField in signatureFields.OrderBy(row => row.seqnum))
                {
                    FormFieldBase field;
                    if (template.TryGetFieldByID(signedField.uffieldkey, out field))
                    {
                        // Every signature of the named definition gets the field; signatures with
                        // no definition never match.
                        foreach (SignatureFormField signature in template.Signatures.Where(s => s.SignatureDefinition != null && s.SignatureDefinition.ID == signedField.sigdefnum))
                        {
                            signature.SignedFields.Add(field);
                        }
                    }
                }
            }

            // Runs after all fields exist, because autofill actions attach to their source field.
            AddSystemActions(template, actions, reverseLookups);

            foreach (uffieldvisual visual in fieldVisuals)
            {
                // Any nonzero secured value reads as true; duplicate keys keep the last row.
                template.VisualsByID[visual.uffieldvisualkey] = new FormVisual { ID = visual.uffieldvisualkey, ImageID = visual.imageitemnum, Secured = visual.secured != 0 };
            }
            return template;
        }

        /// <summary>
        /// The autofill actions onto their source fields, and the button actions: reverse lookups
        /// (those with search keyword types) and read barcode actions. The reverse of the form
        /// mapper's ConvertToUfAction and ConvertToUfActionLookupList.
        /// </summary>
        private static void AddSystemActions(UnityForm template, IEnumerable<ufaction> actions, IEnumerable<ufactionlookup> reverseLookups)
        {
            // An action is a reverse lookup when it has at least one lookup row; its keyword types
            // come from those rows in their order.
            ILookup<long, long> searchKeywordTypes = reverseLookups.ToLookup(row => row.ufactionnum, row => row.keytypenum);
            // Ordered by seqnum, so each list receives actions in sequence.
            foreach (ufaction row in actions.OrderBy(row => row.seqnum))
            {
                FormSystemAction action;
                // Autofill actions are checked first, so a lookup row for one is ignored; a source
                // that is missing or not a data field drops the action.
                if (row.sourcetype == (long)FormElementType.AutoFill)
                {
                    FormFieldBase source;
                    if (!template.TryGetFieldByID(row.sourceelementkey, out source) || !(source is FormField))
                    {
                        continue;
                    }
                    action = new FormSystemAction();
                    ((FormField)source).AutoFillActions.Add(action);
                }
                else if (searchKeywordTypes.Contains(row.ufactionnum))
                {
                    var reverseLookup = new ReverseLookupAction();
                    reverseLookup.SearchKeywordTypes.AddRange(searchKeywordTypes[row.ufactionnum]);
                    template.ReverseLookupActions.Add(reverseLookup);
                    action = reverseLookup;
                }
                else
                {
                    // Any action that is neither autofill nor a reverse lookup becomes a read
                    // barcode action.
                    var readBarcode = new ReadBarcodeAction { ActionSourceControlId = row.sourceelementkey };
                    template.ReadBarcodeActions.Add(readBarcode);
                    action = readBarcode;
                }
                // The same row columns are copied onto every kind of action made above.
                action.ID = row.ufactionnum;
                action.SystemActionType = row.ufactiontype;
                action.TargetElementID = row.targetelementkey;
                action.TargetElementType = (FormElementType)(int)row.targettype;
                action.SystemActionParameter = row.actionparam;
                action.SourceEventType = row.eventtype;
                action.SequenceNumber = row.seqnum;
            }
        }

        /// <summary>
        /// A stored form instance, with the header of the form revision it was saved on.
        /// </summary>
        public UnityFormInstance CreateFormInstance(ufforminstance instance, ufform form, ufformrev revision)
        {
            // Only the template header and the persisted language are set; the instance's field
            // values are not loaded here.
            return new UnityFormInstance { Template = CreateFormHeader(form, revision), PersistedLanguage = instance.uflang };
        }
    }
}
