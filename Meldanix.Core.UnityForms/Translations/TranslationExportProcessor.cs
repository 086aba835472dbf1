/*
 * Writes a translation export file for one language. ProcessLanguage creates a temp file, writes a
 * header naming the language, then BuildTranslationMaps walks each template listed in the
 * settings. For each template whose primary language differs from the target, it loads the active
 * form or each revision from 1 to Maxrevnum. It gathers control labels, paragraph text, custom
 * action option text and attachment labels, and sorts them into already-translated and
 * untranslated maps that record which revisions use each string. Loaded forms and action-option
 * maps are cached per template and revision until Dispose, and strings containing the separator
 * are either reported as untranslatable or abort the export, depending on ContinueOnError.
 */
namespace Meldanix.Core.UnityForms.Translations
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Linq;
  using System.Threading;
  using System.Threading.Tasks;

  using Meldanix;
  using Meldanix.Common;
  using Meldanix.Common.Core.UnityForms.CustomActions;
  using Meldanix.Common.Core.UnityForms.Translations;
  using Meldanix.Common.Core.Utility;
  using Meldanix.Common.Forms;
  using Meldanix.Core.Forms;
  using Meldanix.Core.Forms.Data;
  using Meldanix.Logging;
  using FenteLor;
  using Guard = Meldanix.Common.Guard;

  using static Meldanix.Common.Core.UnityForms.Translations.TranslationUtils;
  using static Meldanix.Common.Core.Utility.LocaleUtility;

  /// <summary>
  /// Exports translations for Unity Forms templates.
  /// </summary>
  public sealed class TranslationExportProcessor : IDisposable
  {
    private readonly Session _session;
    /// <summary>
    /// Loaded forms keyed by template and revision; a null revision in the key stands for the
    /// active template as returned by GetForm.
    /// </summary>
    private readonly Dictionary<TemplateRevisionCacheKey, UnityForm> _formCache = new Dictionary<TemplateRevisionCacheKey, UnityForm>();
    /// <summary>
    /// Per template revision, maps an (action number, option name) pair to the action option number
    /// used in translation references.
    /// </summary>
    private readonly Dictionary<TemplateRevisionCacheKey, Dictionary<Tuple<long, string>, long>> _optionCache = new Dictionary<TemplateRevisionCacheKey, Dictionary<Tuple<long, string>, long>>();

    private IUnityFormRepository _repository;
    private TranslationExportSettings _settings;

    private TempFileStorage _tempFileStorage;  // A storage for all the temporary files of this instance of the export process.
    private TempFileStorage.TempFile _tempExportFile;  // The result of the export process, a translation import/export file.

    private bool _disposed = false;

    /// <summary>
    /// Initializes a new instance of the <see cref="TranslationExportProcessor"/> class.
    /// </summary>
    /// <param name="session">Session to use for the export.</param>
    /// <param name="settings">Settings object containing the filter settings used to export.</param>
    /// <param name="repository">Repository to query from when retrieving Unity Forms templates during the export.</param>
    /// <param name="tempFileStorage">Temporary file storage system to store the export file in.</param>
    public TranslationExportProcessor(Session session, TranslationExportSettings settings, IUnityFormRepository repository, TempFileStorage tempFileStorage)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(settings, nameof(settings));
      Guard.VerifyArgumentNotNull(repository, nameof(repository));
      Guard.VerifyArgumentNotNull(tempFileStorage, nameof(tempFileStorage));

      _session = session;
      _repository = repository;
      _settings = settings;
      _tempFileStorage = tempFileStorage;
    }

    /// <summary>
    /// Releases only the caches and the current export file; the session, repository and temp
    /// storage passed to the constructor are not disposed here. Calls after the first do nothing.
    /// </summary>
    public void Dispose()
    {
      if (!_disposed)
      {
        _formCache.Clear();
        _optionCache.Clear();
        if (_tempExportFile != null)
        {
          _tempExportFile.Dispose();
          _tempExportFile = null;
        }
        _disposed = true;
      }
    }

    /// <summary>
    /// Runs ProcessLanguage through AsyncUtility with the same token, so the work and its
    /// cancellation checks happen off the caller's thread.
    /// </summary>
    public Task<TranslationExportResult> ExportLanguageAsync(long lcid, CancellationToken cancellation)
    {
      return AsyncUtility.RunAsync(() => ProcessLanguage(lcid, cancellation), cancellation);
    }

    /// <summary>
    /// Exports all translations for the given language.
    /// </summary>
    /// <param name="language">Language ID to process.</param>
    /// <returns>A results object containing the exported stream and untranslatable items.</returns>
    public TranslationExportResult ProcessLanguage(long language, CancellationToken cancellation)
    {
      var result = new TranslationExportResult();
      // The result starts as Success and is only changed later by the separator handling: to
      // Success_WithUntranslatableItems, or to FormSeparatorError.
      result.Result = TranslationExportReturnCode.Success;

      // A repeated call disposes the file made by the previous call before creating a new one, so
      // one processor holds at most one export file.
      if (_tempExportFile != null)
      {
        _tempExportFile.Dispose();
        _tempExportFile = null;
      }

      _tempExportFile = _tempFileStorage.CreateNewTempFile();
      result.stream = _tempExportFile.GetStream(false);

      // Falls back to the numeric id as text, e.g. 1036 becomes "1036", when no known culture has
      // that LCID.
      string languageName = language.ToString();
      foreach (var culture in GetLanguages(GetLanguagesFlags.FallbackToNone))
      {
        if (culture.LCID == language)
        {
          languageName = culture.GetDisplayAndSortNameForCultureInfo(culture.DisplayName);
          // The separator is stripped from the display name so the language name cannot add a
          // separator to the header.
          languageName = languageName.Replace(_settings.Separator, string.Empty);
          break;
        }
      }

      // Each write opens and disposes its own writer on the same result stream; the header goes
      // first, and the form sections written in BuildTranslationMaps follow it on that stream.
      using (var writer = new TranslationsWriter(_settings, result.stream, TranslationConstants.DefaultEncoding, 4096, true))
      {
        writer.WriteExportFileHeader(languageName);
      }
      BuildTranslationMaps(language, result, cancellation);

      return result;
    }

    /// <summary>
    /// On cancellation the results are disposed before the exception is thrown. A separator
    /// exception is turned into FormSeparatorError, and any other exception is rethrown; the
    /// results are disposed in both cases.
    /// </summary>
    private void BuildTranslationMaps(long language, TranslationExportResult results, CancellationToken cancellation)
    {
      try
      {
        foreach (FormTemplateTranslationInfo revisionInfo in _settings.TemplateInfo)
        {
          if (cancellation.IsCancellationRequested)
          {
            results.Dispose();
            cancellation.ThrowIfCancellationRequested();
          }

          // New maps for each template keep strings from different templates apart. In
          // multiple-revision mode one pair of maps collects all revisions, so a string used by
          // revisions 1 and 3 is written once with revisions [1, 3].
          var untranslatedStrings = new Dictionary<ExportedString, TranslationUsage>();
          var referencedStrings = new Dictionary<ExportedTranslatedString, TranslationUsage>();

          string title = string.Empty;
          long formId = 0;
          // A template whose primary language is the target language is skipped entirely and
          // writes no section.
          if (language != revisionInfo.PrimaryLanguage)
          {
            if (revisionInfo.RevisionMode == ExportTranslationsRevisionMode.ActiveOnly)
            {
              // A null revision requests the active template; GetForm returns null when the
              // template is not licensed, and the template is then skipped.
              UnityForm form = GetForm(revisionInfo.TemplateID, null);
              if (form == null)
              {
                continue;
              }
              title = form.TitleLocalized;
              formId = form.ID;

              Dictionary<TranslationReference, string> existingTranslations = GetExistingTranslations(form.ID, revisionInfo.RevisionMode, form.RevisionNum, language);

              UpdateTranslationMaps(form, results, existingTranslations, untranslatedStrings, referencedStrings);
            }
            else  // multiple revision mode.
            {
              // Existing translations are loaded once for the whole revision set up to Maxrevnum,
              // not once per revision.
              Dictionary<TranslationReference, string> existingTranslations = GetExistingTranslations(revisionInfo.TemplateID, revisionInfo.RevisionMode, revisionInfo.Maxrevnum, language);

              // Revisions that fail to load are skipped. Title and formId are overwritten on each
              // pass, so they end up holding the last revision that loaded.
              for (long revision = 1; revision <= revisionInfo.Maxrevnum; revision++)
              {
                if (cancellation.IsCancellationRequested)
                {
                  results.Dispose();
                  cancellation.ThrowIfCancellationRequested();
                }

                UnityForm form = GetForm(revisionInfo.TemplateID, revision);
                if (form == null)
                {
                  continue;
                }
                title = form.TitleLocalized;
                formId = form.ID;

                UpdateTranslationMaps(form, results, existingTranslations, untranslatedStrings, referencedStrings);
              }
            }

            // If no revision loaded, both maps are empty and the section is still written with an
            // empty title and form id 0.
            using (var writer = new TranslationsWriter(_settings, results.stream, TranslationConstants.DefaultEncoding, 4096, true))
            {
              // Untranslated strings are written before the translated ones.
              writer.WriteTranslatedForm(untranslatedStrings, title, formId, language);
              writer.WriteTranslatedForm(referencedStrings, title, formId, language);
            }
          }
        }
      }
      catch (Exception ex)
      {
        results.Dispose();
        if (ex is UnityFormSeparatorFoundException)
        {
          results.Result = TranslationExportReturnCode.FormSeparatorError;
        }
        else
        {
          throw;
        }
      }
    }

    /// <summary>
    /// Each control contributes at most one string, chosen in this order: formatted label, plain
    /// label, then paragraph content only when the control has no label. Custom action options and
    /// attachment labels are then added under their own string types, all keyed to this form's id
    /// and revision.
    /// </summary>
    private void UpdateTranslationMaps(UnityForm form, TranslationExportResult results, Dictionary<TranslationReference, string> referencedStrings, Dictionary<ExportedString, TranslationUsage> untranslatedStrings, Dictionary<ExportedTranslatedString, TranslationUsage> stringUsage)
    {
      // Get standard UnityForm translations.
      foreach (ControlBase control in form.Template.Controls)
      {
        string value = null;
        // LabelText is the default; ParagraphText applies only when a paragraph control falls
        // through to its content.
        UnityFormStringType stringType = UnityFormStringType.LabelText;

        if (control.IsLabelFormatted)
        {
          // value starts as null, so if the conversion leaves it unset, the emptiness check below
          // skips the control.
          CompositeBuilder.TrySavePlainText(control.FormattedLabel, false, ref value);
        }
        else if (StringUtils.IsNotNullOrEmpty(control.Label))
        {
          value = control.Label;
        }
        else if (control is ParagraphControl)
        {
          stringType = UnityFormStringType.ParagraphText;
          var pc = (ParagraphControl)control;
          if (pc.IsContentFormatted)
          {
            CompositeBuilder.TrySavePlainText(pc.FormattedContent, false, ref value);
          }
          else
          {
            value = pc.Content;
          }
        }

        // Empty or null text is never exported.
        if (StringUtils.IsNotNullOrEmpty(value))
        {
          var reference = TranslationReference.Create(form.ID, form.RevisionNum, control.ID, stringType);
          UpdateTranslationMaps(reference, value, results, referencedStrings, untranslatedStrings, stringUsage);
        }
      }

      // The option map is read from the database once per form revision and then served from
      // _optionCache.
      Dictionary<Tuple<long, string>, long> customActionOptionMap = GetCustomActionOptionMap(form);
      foreach (IFormCustomAction action in form.CustomActions)
      {
        foreach (IFormAction actionItem in action.Actions)
        {
          string optionType = string.Empty;
          string optionText = string.Empty;

          if (actionItem.GetTranslatableText(ref optionType, ref optionText))
          {
            // The lookup result is not checked; when the pair is absent, actOptNum keeps its
            // default of 0 and is used as the reference id.
            customActionOptionMap.TryGetValue(new Tuple<long, string>(actionItem.ID, optionType), out long actionOptNum);
            var reference = TranslationReference.Create(form.ID, form.RevisionNum, actionOptNum, UnityFormStringType.OptionText);
            UpdateTranslationMaps(reference, optionText, results, referencedStrings, untranslatedStrings, stringUsage);
          }
        }
      }

      foreach (AttachmentFormField attachmentField in form.AttachmentFields)
      {
        foreach (AttachmentType attachmentType in attachmentField.AttachmentTypes)
        {
          if (StringUtils.IsNotNullOrEmpty(attachmentType.DisplayName))
          {
            // The attachment document type number is the id for both strings of an attachment
            // type; only the string type tells them apart.
            var reference = TranslationReference.Create(form.ID, form.RevisionNum, attachmentType.AttachedDocTypeNum, UnityFormStringType.AttachmentGroupText);
            UpdateTranslationMaps(reference, attachmentType.DisplayName, results, referencedStrings, untranslatedStrings, stringUsage);
          }
          if (StringUtils.IsNotNullOrEmpty(attachmentType.ButtonLabel))
          {
            var reference = TranslationReference.Create(form.ID, form.RevisionNum, attachmentType.AttachedDocTypeNum, UnityFormStringType.AttachmentButtonText);
            UpdateTranslationMaps(reference, attachmentType.ButtonLabel, results, referencedStrings, untranslatedStrings, stringUsage);
          }
        }
      }
    }

    /// <summary>
    /// Adds to the lists of referenced and unreferenced strings for the given form.
    /// </summary>
    private void UpdateTranslationMaps(TranslationReference reference, string baseValue, TranslationExportResult results, Dictionary<TranslationReference, string> referencedStrings, Dictionary<ExportedString, TranslationUsage> untranslatedStrings, Dictionary<ExportedTranslatedString, TranslationUsage> stringUsage)
    {
      // A reference found among the existing translations becomes a translated entry carrying both
      // texts; otherwise it becomes an untranslated entry with an empty translation. Strings
      // containing the separator are not added to either map.
      if (referencedStrings.TryGetValue(reference, out string value))
      {
        var translatedString = new ExportedTranslatedString(reference.ReferenceType, reference.IdToString(), baseValue, value);
        if (!ContainsSeparator(results, reference, translatedString))
        {
          UpdateTranslationUsageMap(translatedString, value, reference.RevisionNum, stringUsage);
        }
      }
      else
      {
        var unknownId = new ExportedString(reference.ReferenceType, reference.IdToString(), baseValue);
        if (!ContainsSeparator(results, reference, unknownId))
        {
          UpdateTranslationUsageMap(unknownId, string.Empty, reference.RevisionNum, untranslatedStrings);
        }
      }
    }

    /// <summary>
    /// Build a map of actionOptionType text to actual actionOptionID for the current form. This map will contain a single entry for each actionoptionType.
    /// </summary>
    private Dictionary<Tuple<long, string>, long> GetCustomActionOptionMap(UnityForm form)
    {
      // The key is per revision, so each revision of a template gets its own option map.
      var key = new TemplateRevisionCacheKey(form.ID, form.RevisionNum);
      if (!_optionCache.TryGetValue(key, out Dictionary<Tuple<long, string>, long> optionMap))
      {
        optionMap = new Dictionary<Tuple<long, string>, long>();
        var dataAccess = new UnityFormDataAccess(_session.DataSourceName);
        var actionOptions = dataAccess.GetActionOptions(form.ID, form.RevisionNum);
        foreach (ufuseractionoption option in actionOptions)
        {
          // Add requires each (action number, option name) pair to be unique within a revision; a
          // duplicate throws.
          optionMap.Add(new Tuple<long, string>(option.ufuseractionnum, option.ufoptionname), option.ufuseractoptnum);
        }
        _optionCache.Add(key, optionMap);
      }

      return optionMap;
    }

    /// <summary>
    /// Entries are merged by key equality: a repeat only appends its revision number, and the
    /// translation stored with the first occurrence is kept.
    /// </summary>
    private void UpdateTranslationUsageMap<TKey>(TKey key, string translation, long revnum, Dictionary<TKey, TranslationUsage> usageMap)
      where TKey : ExportedString
    {
      if (usageMap.TryGetValue(key, out TranslationUsage usage))
      {
        usage.Revisions.Add(revnum);
      }
      else
      {
        usageMap.Add(key, new TranslationUsage { StringType = key.StringType, ID = key.ID, TranslatedValue = translation, Revisions = new List<long> { revnum } });
      }
    }

    private bool ContainsSeparator(TranslationExportResult results, TranslationReference reference, ExportedString key)
    {
      return ContainsSeparator(key.BaseValue, results, reference, key);
    }

    private bool ContainsSeparator(string value, TranslationExportResult results, TranslationReference reference, ExportedString key)
    {
      bool containsSeparator = false;
      // When the separator is present, the item is recorded as untranslatable. With
      // ContinueOnError the export goes on and the string is left out; otherwise the thrown
      // exception is caught in BuildTranslationMaps and becomes FormSeparatorError.
      if (value.Contains(_settings.Separator))
      {
        containsSeparator = true;
        results.UntranslatableItems.Add(new UntranslatableItem { ID = key.ID, StringType = key.StringType, TemplateID = reference.FormId, TemplateRevision = reference.RevisionNum, UntranslatableValue = value });
        if (_settings.ContinueOnError)
        {
          results.Result = TranslationExportReturnCode.Success_WithUntranslatableItems;
        }
        else
        {
          throw new UnityFormSeparatorFoundException("Separator found within form element.");
        }
      }
      return containsSeparator;
    }

    private bool ContainsSeparator(TranslationExportResult results, TranslationReference reference, ExportedTranslatedString key)
    {
      // The || short-circuits, so when the base value already holds the separator the translated
      // value is not checked, and at most one untranslatable item is recorded per string.
      return ContainsSeparator(results, reference, (ExportedString)key) ||
              ContainsSeparator(key.TranslatedValue, results, reference, key);
    }

    private Dictionary<TranslationReference, string> GetExistingTranslations(long formId, ExportTranslationsRevisionMode revisionMode, long revisionNum, long languageId)
    {
      var dataAccess = new UnityFormDataAccess(_session.DataSourceName);
      IList<Tuple<ufstring, IList<ufstringref>>> translations;

      // ActiveOnly reads a single revision; MultipleRevisions passes revisionNum as the upper end
      // of a revision set. Any other mode throws.
      if (revisionMode == ExportTranslationsRevisionMode.ActiveOnly)
      {
        translations = dataAccess.GetTranslationTableByFormRevisionAndLanguage(formId, revisionNum, languageId);
      }
      else if (revisionMode == ExportTranslationsRevisionMode.MultipleRevisions)
      {
        translations = dataAccess.GetTranslationTableByFormRevisionSetAndLanguage(formId, revisionNum, languageId);
      }
      else
      {
        throw new ArgumentException(string.Format("Invalid revision mode {0}.", revisionMode), nameof(revisionMode));
      }

      // The custom comparer decides when two references count as the same key.
      var result = new Dictionary<TranslationReference, string>(new TranslationReferenceIdentityEquality<TranslationReference>());
      foreach (Tuple<ufstring, IList<ufstringref>> item in translations)
      {
        foreach (ufstringref reference in item.Item2)
        {
          var refKey = new TranslationReference(reference.ufformnum, reference.formrevnum, reference.ufattachdtnum, reference.ufuseractoptnum, reference.uffieldkey, (UnityFormStringType)reference.ufstringtype);
          // When several stored strings point at the same reference, the first one read wins.
          if (!result.ContainsKey(refKey))
          {
            result.Add(refKey, item.Item1.ufstringvalue);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// A null revisionNum loads the active template; a given revision loads that exact revision.
    /// </summary>
    private UnityForm GetForm(long formId, long? revisionNum)
    {
      var key = new TemplateRevisionCacheKey(formId, revisionNum);
      if (!_formCache.TryGetValue(key, out UnityForm form))
      {
        try
        {
          if (!revisionNum.HasValue)
          {
            form = _repository.GetFormTemplateByID(formId);
          }
          else
          {
            form = _repository.GetFormTemplateByID(formId, revisionNum.Value, true, true);
          }
          // Only successful loads are cached. After a licensing failure, later requests for the
          // same key query the repository again and write the message again.
          _formCache.Add(key, form);
        }
        catch (InvalidLicensingException)
        {
          ErrorViewerWriter.WriteMessage("Unity Forms or Image Forms is not licensed for template with ID = {0}.", formId);
          form = null;
        }
      }
      return form;
    }
  }
}
