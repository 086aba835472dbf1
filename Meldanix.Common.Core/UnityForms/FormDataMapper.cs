using Meldanix.Common.Forms;
using FenteLor;

namespace Meldanix.Common.Core.UnityForms
{
    /// <summary>
    /// Builds the forms model from the stored rows of a form: the reverse of the core form
    /// mapper (FormMapper), for one session and the repository that loads the rows.
    /// </summary>
    public class FormDataMapper
    {
        private readonly ISession _session;
        private readonly UnityFormRepositoryBase _repository;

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
            FieldFlags flags = field.Required ? FieldFlags.FieldRequired : FieldFlags.None;
            return (long)flags;
        }

        /// <summary>
        /// The form and revision settings of a stored form revision, with no fields, actions or
        /// theme: what a list of forms shows.
        /// </summary>
        public UnityForm CreateFormHeader(ufform form, ufformrev revision)
        {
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
            return header;
        }
    }
}
