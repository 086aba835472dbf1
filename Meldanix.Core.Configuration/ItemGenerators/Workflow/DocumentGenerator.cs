/*
 * Creates a configured number of test documents for one item generator and can place each one in
 * workflow queues. The constructor loads the generator's document settings and its keyword and
 * field rules once. ExecuteGenerator then checks the document type, life cycle and queues, picks
 * or records a batch number, and loops once per document. Each pass builds keywords through
 * GenerateKeywords and GenerateConfiguredValue, creates the document by one path (template copy,
 * unity form, electronic form, TIFF rendered from text, or plain text), then tags it with the
 * batch and adds it to every target queue. One Random instance serves all random numbers, data-set
 * picks and dates.
 */
using System;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.UnityForms;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Flags;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Services;
using Meldanix.Core.Configuration.ItemGenerators.Exceptions;
using Meldanix.Core.Configuration.ItemGenerators.DataAccess;
using Meldanix.Core.Forms;
using Meldanix.Core.HTML;
using Meldanix.Keywords;
using FenteLor;
using Meldanix.Services;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Common.Guard;
using MeldanixConvert = Meldanix.Common.Utility.Convert;

namespace Meldanix.Core.Configuration.ItemGenerators.Workflow
{
    /// <summary>
    /// Item generator for documents; ID, Name, Count, DataSourceName, ServiceProvider and the
    /// workflow and entry-date settings used below are read from the base ItemGenerator.
    /// </summary>
    internal class DocumentGenerator : ItemGenerator
    {
        private readonly ILifeCycleProvider _lifeCycleProvider;
        private readonly IQueueProvider _queueProvider;
        private readonly ITextFormatterProvider _textFormatterProvider;
        /// <summary>
        /// Settings row loaded once in the constructor: document type (itemtypenum), unity form
        /// (ufformnum), text content (itemcontent), template document (itemnum), and the flags
        /// tested for unity form and template use.
        /// </summary>
        private readonly wfgeneratordoc _docGenerator;
        /// <summary>
        /// Keyword rules consumed by GenerateKeywords, one keyword per rule.
        /// </summary>
        private readonly DocumentGeneratorKeywordConfigList _keywordConfigList;
        /// <summary>
        /// Field rules applied to unity form fields and to electronic form post data.
        /// </summary>
        private readonly DocumentGeneratorFieldConfigList _fieldConfigList;
        /// <summary>
        /// Zero-based index of the document being created, written at the top of each loop pass and
        /// read back for progress reports.
        /// </summary>
        private long _currentDocuemntBeingCreated;
        /// <summary>
        /// Shared by every random choice this instance makes: random numbers, data-set picks and
        /// random dates.
        /// </summary>
        private readonly Random _random = new Random();

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentGenerator"/> class.
        /// </summary>
        public DocumentGenerator(string dsn, wfgenerator generator)
            : base(dsn, generator)
        {
            // Settings are read once here, so later changes to the stored configuration only reach
            // a new DocumentGenerator instance.
            var repo = new ItemGeneratorDataAccess(DataSourceName);
            _docGenerator = repo.GetDocGeneratorByID(ID);
            _keywordConfigList = repo.GetDocKeyConfigByID(ID);
            _fieldConfigList = repo.GetDocFieldConfigByID(ID);

            // Resolved once and reused for every run, to check life cycles and queues and to
            // expand document text.
            _lifeCycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
            _textFormatterProvider = ServiceProvider.GetRequiredService<ITextFormatterProvider>();
        }

        /// <summary>
        /// Gets the ID of the document type to create.
        /// </summary>
        /// <value>The ID of the test document type.</value>
        public long DocumentTypeID
        {
            get { return _docGenerator.itemtypenum; }
        }

        /// <summary>
        /// Gets the ID of the unity form to create.
        /// </summary>
        /// <value>The ID of the unity form type.</value>
        public long UnityFormID
        {
            get { return _docGenerator.ufformnum; }
        }

        /// <summary>
        /// Gets the contents of the document to be created.
        /// </summary>
        /// <value>The contents of the document to create.</value>
        public string DocumentContents
        {
            get { return _docGenerator.itemcontent; }
        }

        /// <summary>
        /// Gets a value indicating whether document should be unity form.
        /// </summary>
        /// <value><c>true</c> if the document should be unity form; otherwise, <c>false</c>.</value>
        public bool IsUnityForm
        {
            // Recomputed from the flags on every read; ExecuteGenerator makes the same test
            // itself.
            get { return ((WFGeneratorDocFlags)_docGenerator.flags).HasFlag(WFGeneratorDocFlags.IsUnityForm); }
        }

        /// <summary>
        /// Gets the keyword configurations.
        /// </summary>
        public DocumentGeneratorKeywordConfigList KeywordConfig
        {
            get
            {
                return _keywordConfigList;
            }
        }

        /// <summary>
        /// Gets the field configurations.
        /// </summary>
        public DocumentGeneratorFieldConfigList FieldConfig
        {
            get
            {
                return _fieldConfigList;
            }
        }

        /// <summary>
        /// Gets the document currently being created.
        /// </summary>
        public long CurrentDocumentBeingCreated
        {
            get { return _currentDocuemntBeingCreated; }
        }

        /// <summary>
        /// Generates the keywords for new documents.
        /// </summary>
        /// <param name="docNumber">The generator count.</param>
        /// <param name="numDocsGenerated">The number of documents to generate.</param>
        /// <param name="keyListConfig">KeywordConfigList.</param>
        /// <returns>
        /// A keyword list for a document.
        /// </returns>
        private KeywordList GenerateKeywords(long docNumber, long numDocsGenerated, DocumentGeneratorKeywordConfigList keyListConfig, Session session)
        {
            // One keyword is added per rule, in rule order, except data-set rules whose data set
            // has no entries, which add nothing.
            KeywordList returnList = new KeywordList();

            foreach (DocumentGeneratorKeywordConfig config in keyListConfig)
            {
                string keywordValue = string.Empty;
                long keyTypeID = config.KeywordTypeID;
                // The keyword type is looked up by ID for each rule on every call.
                KeywordType keyType = KeywordType.FromID(DataSourceName, keyTypeID);
                // Every value type other than DataSetValue goes through GenerateConfiguredValue;
                // the alphanumeric flag decides whether dates come out in session formats or in
                // the invariant storage format.
                if (config.ValueType != GeneratorValueTypes.DataSetValue)
                    keywordValue = GenerateConfiguredValue(config, docNumber,
                                                           session,
                                                           keyType.IsAlphanumericKind);
                else
                {
                    // A rule whose data set has no entries yields no keyword at all for this
                    // document, rather than an empty one.
                    if (!TryGenerateDataSetValue(config, keyType, session, out keywordValue))
                        continue;
                }

                // Only alphanumeric values are cut to the type's maximum length; with a maximum of
                // 10, INV-1234567890 becomes INV-123456. Other types keep their full string and
                // are handed to the setters below.
                if (keyType.IsAlphanumericKind)
                {
                    if (keywordValue.Length > keyType.MaximumLength)
                        keywordValue = keywordValue.Substring(0, (int)keyType.MaximumLength);
                }

                // A new keyword is created for every rule, so two rules for the same keyword type
                // add two separate keywords.
                Keyword aKeywordToAdd = keyType.CreateKeyword(session);
                // Currency, float and date values come from the normalized path, because
                // GenerateConfiguredValue formats non-alphanumeric values in the invariant storage
                // format. Other types are parsed as localized strings, which is why alphanumeric
                // dates use the session formats.
                if (keyType.DataType == KeywordDataType.Currency || keyType.DataType == KeywordDataType.Float
                    || keyType.DataType == KeywordDataType.Date || keyType.DataType == KeywordDataType.DateTime)
                {
                    if (keyType.DataType == KeywordDataType.Currency)
                    {
                        // If the configured currency format ID does not resolve to a
                        // CurrencyFormat, the keyword keeps the format CreateKeyword gave it.
                        var format = session.CurrencyFormatProvider.GetCurrencyFormatByID(config.CurrencyFormatID) as CurrencyFormat;
                        if (format != null)
                        {
                            aKeywordToAdd.CurrencyFormat = format;
                        }
                    }
                    aKeywordToAdd.Value.TrySetNormalizedValue(keywordValue, FailureOptions.ThrowException);
                }
                else
                {
                    // value has be time localized to be valid
                    aKeywordToAdd.TrySetLocalizedString(keywordValue, FailureOptions.ThrowException);
                }
                returnList.Add(aKeywordToAdd);
            }

            return returnList;
        }

        /// <summary>
        /// Turns one keyword or field rule into a string for the given zero-based document number.
        /// Value types without a case below, such as DataSetValue, yield an empty string. When
        /// PrefixSet is on, the prefix is prepended as plain text, so it also counts toward any
        /// later length cut.
        /// </summary>
        private string GenerateConfiguredValue(IItemGenenratorConfig config, long documentNumber, Session session, bool isForAlphaNumeric)
        {
            DateTime date;
            long num;
            string returnValue = string.Empty;
            string dateFormat;
            // Alphanumeric targets hold the date as text, so they use the session's own date or
            // date-time pattern; typed targets get the invariant normalized storage pattern used
            // by the normalized setters.
            if (isForAlphaNumeric)
            {
                dateFormat = config.UseTime ? session.DateTimeFormat : session.DateFormat;
            }
            else
            {
                dateFormat = config.UseTime
                    ? DateTimeFormatUtility.GetDateFormatStringForTheInvariantCulture(
                        ValueFormat.UnityFormStorageFormat.NormalizedDateTimeFormat)
                    : DateTimeFormatUtility.GetDateFormatStringForTheInvariantCulture(
                        ValueFormat.UnityFormStorageFormat.NormalizedDateFormat);
            }

            switch (config.ValueType)
            {
                case GeneratorValueTypes.Constant:
                    if (config.PrefixSet)
                        returnValue = config.Prefix + config.ConstantValue;
                    else
                        returnValue = config.ConstantValue;
                    break;
                case GeneratorValueTypes.NumberRange:
                    // RangeEnd acts as a step, not an upper bound: with RangeStart 100, RangeEnd 5
                    // and document 3 the value is 100 + 5 * 3 = 115, or INV-115 with prefix INV-.
                    // Document 0 always gets RangeStart.
                    num = config.RangeStart + (config.RangeEnd * documentNumber);
                    if (config.PrefixSet)
                        returnValue = config.Prefix + num;
                    else
                        returnValue = Convert.ToString(num);
                    break;
                case GeneratorValueTypes.DateRange:
                    {
                        try
                        {
                            // RangeEnd is the step in days here: a step of 7 puts document 3 at 21
                            // days after DateRangeStart.
                            date = config.DateRangeStart.AddDays(config.RangeEnd * documentNumber);
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            // A step that would go past the largest DateTime clamps to
                            // DateTime.MaxValue, so every later document shares that date instead
                            // of failing.
                            date = DateTime.MaxValue;
                        }
                        // The pattern sets the layout, while the current culture supplies the
                        // separators and names that the pattern refers to.
                        string dateFormattedValue = date.ToString(dateFormat, CultureInfo.CurrentCulture);
                        if (config.PrefixSet)
                            returnValue = config.Prefix + dateFormattedValue;
                        else
                            returnValue = dateFormattedValue;
                    }
                    break;
                case GeneratorValueTypes.RandomNumberRange:
                    {
                        // Both bounds are cast to int and the upper bound is exclusive, so
                        // RangeStart 1 and RangeEnd 10 give 1 to 9. Equal bounds return
                        // RangeStart, and Random.Next throws ArgumentOutOfRangeException when
                        // RangeStart exceeds RangeEnd.
                        num = _random.Next((int)config.RangeStart, (int)config.RangeEnd);
                        if (config.PrefixSet)
                            returnValue = config.Prefix + num;
                        else
                            returnValue = Convert.ToString(num);
                        break;
                    }
                // Unlike DateRange, DateRangeEnd is a real bound here; CreateRandomDate picks a
                // whole-second offset between the two dates.
                case GeneratorValueTypes.RandomDateRange:
                    {
                        // randomly generate a date in the range
                        date = CreateRandomDate(config.DateRangeStart, config.DateRangeEnd);
                        string dateFormattedValue = date.ToString(dateFormat, CultureInfo.CurrentCulture);
                        if (config.PrefixSet)
                            returnValue = config.Prefix + dateFormattedValue;
                        else
                            returnValue = dateFormattedValue;
                    }
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Picks one value at random from the keyword type's data set, read as localized strings.
        /// It returns false with an empty value when the data set has no entries, and
        /// GenerateKeywords then skips the keyword.
        /// </summary>
        private bool TryGenerateDataSetValue(IItemGenenratorConfig config, KeywordType keyType, Session session,
            out string keywordValue)
        {
            string generatedValue;
            var possibleValues = new List<string>();
            // The type is looked up again by name among all keyword types of the session's data
            // source; the placeholder branch below runs only when that lookup finds nothing.
            var keyword = KeywordType.GetKeywordTypes(session.DataSourceName).Find(keyType.Name);
            if (keyword != null)
            {
                // Every entry is loaded into memory before one is chosen, so the cost grows with
                // data-set size for each document and each rule.
                using (var ds = KeywordDataSet.GetDataSet(session, keyword, string.Empty,
                    true))
                {
                    while (ds.MoveNext())
                    {
                        possibleValues.Add(
                            ds.Current.GetLocalizedString(ForceSecurityMask.NoAutoSet));
                    }
                }
            }
            else
            {
                //invalid Dataset, need to add empty string to get logged in errors.
                possibleValues.Add(string.Empty);
            }
            if (possibleValues.Count == 0)
            {
                keywordValue = string.Empty;
                return false;
            }
            // Next(Count) returns 0 to Count - 1, so each entry is equally likely. On the
            // placeholder branch the only choice is the empty string, and the method still returns
            // true.
            int num = _random.Next(possibleValues.Count);
            generatedValue = possibleValues[num];
            // A data-set value gets the prefix only when PrefixSet is on, as the other value types
            // do.
            if (config.PrefixSet)
                keywordValue = config.Prefix + generatedValue;
            else
                keywordValue = generatedValue;

            return true;
        }

        /// <summary>
        /// Creates the TIFF image that will be inserted into the TIFF or Generic Image document.
        /// </summary>
        /// <returns>The TIFF image in byte format.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not Dispose objects multiple times", Justification = "Intentional use")]
        private byte[] CreateTiffImage(string contents)
        {
            // Written by the worker thread and read only after Join; it stays null if any
            // rendering step throws.
            byte[] imageData = null;

            // WPF controls must be created on an STA thread, so rendering runs on a dedicated
            // thread whose apartment state is set before it starts.
            Thread staThreadDoTheWork = new Thread(new ThreadStart(
                delegate ()
                {
                    try
                    {
                        System.Windows.Controls.ContentControl control = new System.Windows.Controls.ContentControl();
                        System.Windows.Controls.TextBlock textBlock = new System.Windows.Controls.TextBlock();
                        textBlock.Background = System.Windows.Media.Brushes.White;
                        textBlock.Text = contents;
                        textBlock.TextWrapping = System.Windows.TextWrapping.Wrap;
                        // The minimum size keeps the image at least one inch square at 96 DPI,
                        // even for contents of a single space.
                        textBlock.MinWidth = 96.0;
                        textBlock.MinHeight = 96.0;
                        control.Content = textBlock;

                        // 8 1/2 x 11
                        System.Windows.Size size = new System.Windows.Size(96 * 8.5, 96 * 11);
                        // Measuring against 816 by 1056 device-independent pixels, which is 8.5 by
                        // 11 inches at 96 per inch, lets the text wrap at page width; the desired
                        // size that results sets the bitmap size.
                        control.Measure(size);

                        // Arrange must follow Measure so the control has a layout to render; it
                        // gets exactly the measured size.
                        System.Windows.Rect rect = new System.Windows.Rect(0, 0, control.DesiredSize.Width, control.DesiredSize.Height);
                        control.Arrange(rect);

                        // At 96 DPI one device-independent pixel is one bitmap pixel, and Pbgra32
                        // is the pixel format RenderTargetBitmap supports.
                        System.Windows.Media.Imaging.RenderTargetBitmap bmp = new System.Windows.Media.Imaging.RenderTargetBitmap((int)control.DesiredSize.Width, (int)control.DesiredSize.Height, 96.0, 96.0, System.Windows.Media.PixelFormats.Pbgra32);
                        bmp.Render(control);

                        using (MemoryStream memory = new MemoryStream())
                        {
                            var encoder = new System.Windows.Media.Imaging.TiffBitmapEncoder();
                            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bmp));
                            encoder.Save(memory);

                            // ToArray copies the encoded bytes out before the stream is disposed.
                            imageData = memory.ToArray();
                        }

                        // this will cause the thread to stop doing the dispatcher work that you have been doing on this thread
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Normal);
                        // start the dispatcher loop for this thread
                        System.Windows.Threading.Dispatcher.Run();
                    }
                    catch
                    {
                        // Any failure in layout, rendering or encoding reaches the caller only as
                        // a null result, which ExecuteGenerator turns into an exception.
                        imageData = null;
                    }
                }
            ));

            // Set The Apartment state
            staThreadDoTheWork.SetApartmentState(ApartmentState.STA);
            // Start the Thread
            staThreadDoTheWork.Start();
            // wait for the thread to finish
            staThreadDoTheWork.Join();

            return imageData;
        }

        /// <summary>
        /// Creates the image document.
        /// </summary>
        private Document CreateImageDocument(Session session, DocumentType docType, KeywordList keywordList, byte[] imageData)
        {
            // Stores the TIFF bytes as a single page with the document type's own file type;
            // keywords are stored with the document and the batch is left open.
            var documentProvider = new StorageProvider(session);
            var props = new DocumentStorageProperties();
            props.DocumentProperties.DocumentType = docType;
            props.StorageOptions = StorageOptions.StoreKeywords;
            props.BatchProperties.CloseBatch = false;
            props.SystemProperties.FileType = FileType.FromID(DataSourceName, docType.FileTypeID);
            props.KeywordProperties.Keywords = keywordList;
            // StoreNewDocument runs inside the using block, so the stream is still open while the
            // page data is read, and it is disposed once the call returns.
            using (var stream = new MemoryStream(imageData))
            {
                PageData pageData = PageData.CreatePageDataOnStream(stream, "tif");
                return documentProvider.StoreNewDocument(pageData, props);
            }
        }

        /// <summary>
        /// Creates the text document.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="docType">DocumentType.</param>
        /// <param name="keywordList">Keyword List for the new document.</param>
        /// <param name="contents">The text contents of the new document.</param>
        /// <returns>The new Document.</returns>
        [SuppressMessage("Microsoft.Design", "CA2000:Dispose objects before losing scope", Justification = "OK")]
        private Document CreateTextDocument(Session session, DocumentType docType, KeywordList keywordList, string contents)
        {
            var documentProvider = new StorageProvider(session);
            var props = new DocumentStorageProperties();
            props.DocumentProperties.DocumentType = docType;
            props.StorageOptions = StorageOptions.StoreKeywords;
            // The file type is always Text, whatever file type the document type is configured
            // with.
            props.SystemProperties.FileType = FileType.FromID(DataSourceName, FileTypes.Text);
            props.DocumentProperties.TextEncoding = System.Text.Encoding.UTF8;
            // An empty keyword list is left unset rather than assigned.
            if (keywordList != null && keywordList.Count > 0)
            {
                props.KeywordProperties.Keywords = keywordList;
            }
            using (MemoryStream stream = new MemoryStream())
            {
                using (StreamWriter writer = new StreamWriter(stream, System.Text.Encoding.UTF8))
                {
                    writer.Write(contents);
                    // Flush moves the buffered text, with the UTF-8 byte order mark this writer
                    // emits, into the stream. The seek then rewinds it, so the page data is read
                    // from the first byte and not from the end.
                    writer.Flush();
                    stream.Seek(0, SeekOrigin.Begin);
                    PageData pageData = PageData.CreatePageDataOnStream(stream, "txt");
                    return documentProvider.StoreNewDocument(pageData, props);
                }
            }

        }

        /// <summary>
        /// Creates the unity form document.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="docType">DocumentType.</param>
        /// <param name="keyListValue">Keyword List for the new document.</param>
        /// <param name="docNum">The document number.</param>
        private Document CreateUnityFormDocument(Session session, DocumentType docType, KeywordList keyListValue, long docNum)
        {
            Document transDoc;
            IUnityFormRepository formRepository = new FormTemplateRepository(session);
            // The template comes from UnityFormID, not from the document type; a template that
            // cannot be found stops the run with ItemGenMissingFormTemplateException.
            UnityForm form = formRepository.GetFormTemplateByID(UnityFormID);
            if (form == null)
            {
                throw new ItemGenMissingFormTemplateException(Name);
            }
            
            // Generated keywords become keyword records for the document type, and the data
            // adapter stores them with the form.
            var keyRecordList = new KeywordRecordList();
            foreach (Keyword keyword in keyListValue)
            {
                ActionKeywordUtility.AddKeywordToKeyRecordCollection(session, docType, keyRecordList, keyword, false);
            }

            var docProps = new DocumentStorageProperties();
            // The |= keeps the options a new DocumentStorageProperties starts with and adds
            // keyword storage.
            docProps.StorageOptions |= StorageOptions.StoreKeywords;

            using (var dataAdapter = new UnityFormDocumentDataAdapter(session, form, keyRecordList, docProps, true))
            {
                using (FormInstance instance = FormInstance.CreateInstance(form, dataAdapter))
                {
                    // field configs => formInstance
                    foreach (var FieldConfig in FieldConfig)
                    {
                        FormFieldBase formField = null;
                        // A field rule whose name matches no field, or whose field is not a
                        // FormField, is ignored without error.
                        if (form.TryGetFieldByID(FieldConfig.FieldName, out formField))
                        {
                            var ff = formField as FormField;
                            if (ff != null)
                            {
                                FieldValue newValue = ff.CreateValue();

                                // rules for IItemGeneratorConfig => FieldValue are confusing.
                                // FieldValue has flag GeneratorValueTypes.DataSetValue is not handled
                                // GeneratorValueTypes.DateRange, GeneratorValueTypes.RandomDateRange, GeneratorValueTypes.NumberRange, and GeneratorValueTypes.RandomNumberRange
                                // are not appropriate for all fields. There is no way to know how the generated value is going to be used until after
                                // generation.

                                bool isAlphaNumeric = ff.DataType == FieldDataType.String;
                                string fieldValueString = string.Empty;
                                // Only string fields use the session date patterns; Date and
                                // DateTime fields receive the invariant normalized pattern, which
                                // the UnityFormStorageFormat parse below reads. DataSetValue rules
                                // produce an empty string here.
                                fieldValueString = GenerateConfiguredValue(FieldConfig, docNum, session, isAlphaNumeric);

                                // A MaximumLength of zero means no cut; otherwise a limit of 5,
                                // for example, turns ABC-12 into ABC-1.
                                if (isAlphaNumeric && ff.MaximumLength > 0
                                    && fieldValueString.Length > ff.MaximumLength)
                                    fieldValueString = fieldValueString.Substring(0, (int)ff.MaximumLength);

                                // String, Date and DateTime values are parsed as normalized
                                // storage text, and every other field type goes through
                                // TrySetValue. On either path a value that fails to parse leaves
                                // the field unset instead of raising an error.
                                if (isAlphaNumeric || ff.DataType == FieldDataType.Date || ff.DataType == FieldDataType.DateTime)
                                {
                                    if (newValue.TrySetNormalizedValue(fieldValueString, ValueFormat.UnityFormStorageFormat) ==
                                        SetValueResult.Success)
                                    {
                                        instance.SetFieldValue(ff, newValue);
                                    }
                                }
                                else
                                {
                                    if (newValue.TrySetValue(fieldValueString, null, 0) == SetValueResult.Success)
                                    {
                                        instance.SetFieldValue(ff, newValue);
                                    }
                                }
                            }
                        }
                    }

                    // Save stores the form through the same data adapter that carries the keyword
                    // records and storage options; the new document is then loaded by ID with
                    // document query security checks overridden for that lookup.
                    StoreFormResult result = instance.Save(false, dataAdapter);
                    using (session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        transDoc = Document.FromID(session, result.NewDocumentID);
                    }

                    return transDoc;

                }
            }
        }

        /// <summary>
        /// Creates the EForm document.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="docType">DocType.</param>
        /// <param name="keyListValue">Keylist for document.</param>
        /// <param name="docNum">document number.</param>
        /// <returns>The new Document.</returns>
        private Document CreateEFormDocument(Session session, DocumentType docType, KeywordList keyListValue, long docNum)
        {
            DocumentType documentType = null;
            // The document type is loaded again by ID from the session's data source, and a null
            // result stops the run with a general Exception.
            documentType = DocumentType.FromID(session.DataSourceName, docType.ID);
            if (documentType == null)
            {
                throw new Exception(string.Format("Invalid eform document type configured {0}", docType.ID));
            }
            var fieldValuesKeyRecordList = new KeywordRecordList();
            foreach (Keyword keyword in keyListValue)
            {
                ActionKeywordUtility.AddKeywordToKeyRecordCollection(session, docType, fieldValuesKeyRecordList, keyword, false);
            }

            // Form data is encoded as UTF-8 when the data source uses Unicode and with the system
            // default encoding otherwise.
            var encoding = Meldanix.Common.Core.DataSourceManager.Get(session.DataSourceName).UseUnicode ? System.Text.Encoding.UTF8 : System.Text.Encoding.Default;
            // Post data is built from the document type and keyword records first; the field rules
            // below then replace or add entries by name.
            var postData = HTMLServices.CreateFormDiskgroupData(session, documentType, fieldValuesKeyRecordList, encoding);
            // field configs => formInstance
            string stringValue = string.Empty;
            string fieldConfigName = string.Empty;
            foreach (var FieldConfig in FieldConfig)
            {
                fieldConfigName = FieldConfig.FieldName;
                // Field rules are always formatted as alphanumeric text here, so dates use the
                // session patterns; an entry with the same name is removed first so the generated
                // value replaces it.
                stringValue = GenerateConfiguredValue(FieldConfig, docNum, session, true);
                if (postData.ContainsName(fieldConfigName))
                    postData.RemoveField(fieldConfigName);
                postData.Add(fieldConfigName, stringValue);
            }
            // When nothing at all was produced, one named field with an empty value is added so
            // the stored form is not empty.
            if (postData.IsEmpty)
            {
                postData = new PostData();
                postData.Add("OBDummy", string.Empty);
            }
            // The document is created from the post data first; the keyword records are then
            // applied and the document is stored again with keywords, fields and the
            // field-security override.
            Document transDoc = CreateEFormDocument(session, postData, documentType);
            var options = StorageOptions.StoreKeywords | StorageOptions.StoreFields | StorageOptions.FieldOverrideSecurity;
            transDoc.ApplyKeywordRecords(fieldValuesKeyRecordList);
            WorkflowServerUtils.StoreDocument(session, transDoc, 0, options, true, true);

            return transDoc;
        }

        /// <summary>
        /// Stores post data as a new document of the given type. If the type's file type does not
        /// display as a primary form or electronic form, the EVaultEForm file type is used instead.
        /// </summary>
        private Document CreateEFormDocument(Session session, PostData postData, DocumentType eformDocType)
        {
            Guard.VerifyArgumentNotNull(postData, "postData", null);
            Guard.VerifyArgumentNotNull(eformDocType, "eformDocType", null);

            var props = new DocumentStorageProperties();
            props.DocumentProperties.DocumentType = eformDocType;
            props.SystemProperties.FileType = eformDocType.FileType;

            if (eformDocType.FileType.DisplayType != DisplayType.PrimForms && eformDocType.FileType.DisplayType != DisplayType.EForms)
            {
                props.SystemProperties.FileType = FileType.FromID(session.DataSourceName, FileTypes.EVaultEForm);
            }
            props.StorageOptions = StorageOptions.StoreKeywords | StorageOptions.StoreFields | StorageOptions.FieldOverrideSecurity;

            // The page data is disposed after StoreNewDocument returns.
            using (PageData pageData = postData.CreatePageData(session.DataSourceName))
            {
                var documentProvider = new StorageProvider(session);
                return documentProvider.StoreNewDocument(pageData, props);
            }
        }

        /// <summary>
        /// Create Document from Document
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="keyListValue">Keyword List for the new document.</param>
        /// <param name="docHandle">The template document handle.</param>
        private Document CreateFromDocument(Session session, KeywordList keyListValue, long docHandle)
        {
            // Query security is overridden for the whole copy, so the template can be loaded by ID
            // whatever the user's query rights.
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                // The template is always the document in _docGenerator.itemnum; one that cannot be
                // found, or whose status is not Normal, stops the run with
                // ItemGenMissingTemplateDocException.
                var templateDoc = Document.FromID(session, _docGenerator.itemnum);
                if (templateDoc == null || templateDoc.Status != DocumentStatus.Normal)
                {
                    throw new ItemGenMissingTemplateDocException(Name);
                }
                var props = new DocumentStorageProperties();
                // The new document gets the generator's document type, which can differ from the
                // template's.
                props.DocumentProperties.DocumentType = DocumentType.FromID(session, _docGenerator.itemtypenum);

                Rendition rendition = null;
                // Reading the rendition requires read rights on the latest and original revisions,
                // which are granted only for this property access.
                using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ReadLatestRevision, DocumentPrivilege.ReadOriginalRevision }))
                {
                    rendition = templateDoc.DefaultRenditionOfLatestRevision;
                }
                // The new document takes the file type of the template's default rendition of its
                // latest revision.
                props.SystemProperties.FileType = rendition.FileType;
                props.StorageOptions |= StorageOptions.StoreKeywords;
                var documentProvider = new StorageProvider(session);
                if (keyListValue != null && keyListValue.Count > 0)
                {
                    props.KeywordProperties.Keywords = keyListValue;
                }
                // Page creation and annotation rights on the template are overridden so that its
                // pages can be copied into the new document.
                using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.CreatePages))
                using (session.Security.OverrideDocumentPrivilegeChecks(rendition.DocumentID, DocumentPrivilege.AnnotateExistingPages))
                {
                    return documentProvider.StoreNewDocumentFromPages(rendition, props);
                }
            }
        }

        /// <summary>
        /// Creates the entry date.
        /// </summary>
        /// <returns>The new date.</returns>
        private DateTime CreateEntryDate()
        {
            // The options are tested in a fixed order: current date, constant date, then a random
            // date in the entry range. With none set, the current time is used, and a constant
            // date is EntryToQueueDateRangeStart. The method is called once per queue per
            // document, so random entry dates differ between the queues of one document.
            if (UseCurrentDate)
            {
                return DateTime.Now;
            }
            if (UseConstantDate)
            {
                return EntryToQueueDateRangeStart;
            }
            if (UseDateRange)
            {
                return CreateRandomDate(EntryToQueueDateRangeStart, EntryToQueueDateRangeEnd);
            }
            else
            {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Returns a date at a whole-second offset from the earlier bound. The offset is a
        /// remainder modulo the range, so the later bound itself is never returned.
        /// </summary>
        private DateTime CreateRandomDate(DateTime rangeStart, DateTime rangeEnd)
        {
            // guarantee reversed dates are swapped
            if (rangeEnd < rangeStart)
            {
                var tempDate = rangeStart;
                rangeStart = rangeEnd;
                rangeEnd = tempDate;
            }

            // get the difference in seconds for range
            ulong range = (ulong)MeldanixConvert.ConvertToInt64InvariantCulture((rangeEnd - rangeStart).TotalSeconds);

            // if the range is 0 then just return the start
            if (range == 0)
                return rangeStart;

            // A two-day range, for example, is 172800 seconds, so the offset is random % 172800,
            // anywhere from 0 to 172799 seconds.
            ulong random = CreateRandomULong();

            return rangeStart.AddSeconds(random % range);
        }

        private ulong CreateRandomULong()
        {
            // Eight random bytes fill one 64-bit value.
            byte[] buffer = new byte[sizeof(ulong)];

            // BitConverter reads the bytes as a signed Int64. In the default unchecked context the
            // cast to ulong keeps the same bits, so negative values map to the upper half and the
            // result spans the full ulong range.
            _random.NextBytes(buffer);

            // convert to non-negative
            return (ulong)BitConverter.ToInt64(buffer, 0);
        }

        #region ItemGenerator Members
        /// <summary>
        /// Executes the generator.
        /// </summary>
        /// <param name="session">Session object.</param>
        /// <returns>Returns a value indicating whether the generation was successful.</returns>
        public override bool ExecuteGenerator(Session session, CancellationToken cancellation,
            IProgress<ItemGeneratorExecuteProgressInfo> progress)
        {
            // A standalone run: set ID 0 makes the overload create and record its own batch
            // number, so the batch 0 passed here is replaced.
            return ExecuteGenerator(session, 0, 0, cancellation, progress);
        }

        /// <summary>
        /// Executes the generator.
        /// </summary>
        /// <param name="session">Session object.</param>
        /// <param name="generatorSetID">The generator set ID.</param>
        /// <param name="batchNum">The batch number.</param>
        /// <returns>Returns a value indicating whether the generation was successful.</returns>
        [SuppressMessage(
            "Microsoft.Reliability",
            "CA2000:Dispose objects before losing scope",
            Justification = "Reliability related rule not applicable here.")]
        internal override bool ExecuteGenerator(Session session, long generatorSetID, long batchNum,
            CancellationToken cancellation, IProgress<ItemGeneratorExecuteProgressInfo> progress)
        {
            // Cancellation is checked once before validation and again before each document;
            // documents already created are not removed by this method.
            cancellation.ThrowIfCancellationRequested();

            if (progress != null)
            {
                // The first report comes before validation and carries whatever index the field
                // last held, which is 0 for a new instance.
                progress.Report(new ItemGeneratorExecuteProgressInfo(CurrentDocumentBeingCreated, Count, Name));
            }
            // For a starting life cycle, both the life cycle and its queue must resolve through
            // the providers; if either is absent the run stops before anything is created.
            if (AddLifeCycles == GeneratorWorkflowLifeCycleLocation.StartingLifeCycle)
            {
                if (_lifeCycleProvider.GetLifeCycle(session.DataSourceName, LifeCycleID) == null)
                {
                    throw new ItemGenExecReqAppPoolRecycleException(Name);
                }
                if (_queueProvider.GetQueue(session.DataSourceName, StateID) == null)
                {
                    throw new ItemGenExecReqAppPoolRecycleException(Name);
                }
            }

            var repo = new ItemGeneratorDataAccess(session.DataSourceName);
            long numDocsToGenerate = Count;
            DocumentGeneratorKeywordConfigList keyListConfig = KeywordConfig;

            string doccontents = null;
            // Null content is passed on as is; later steps replace blank text with a single space.
            if (_docGenerator.itemcontent != null)
            {
                doccontents = _docGenerator.itemcontent;
            }

            long itemTypeNum = _docGenerator.itemtypenum;

            DocumentType docType = DocumentType.FromID(session.DataSourceName, itemTypeNum);
            if (docType == null)
            {
                throw new ItemGenExecReqAppPoolRecycleException(Name);
            }

            // The numeric file type ID is cast to FileTypes to choose the storage path in the
            // switch below.
            FileTypes docFileType = (FileTypes)docType.FileTypeID;
            bool isUnityForm = ((WFGeneratorDocFlags)_docGenerator.flags).HasFlag(WFGeneratorDocFlags.IsUnityForm);

            // A document type counts as an electronic form when any electronic form in the session
            // is bound to it.
            bool isEform = ElectronicForm.GetElectronicForms(session).Where(f => f.DocumentTypeID == docType.ID).FirstOrDefault() != null;

            // With no generator set, the run owns its batch: a new legacy batch key is generated
            // here and recorded below. Inside a set, the caller's batch number is used as given.
            if (generatorSetID == 0)
            {
                batchNum = KeyGenerator.GenerateLegacyKey(session.DataSourceName, LegacyKeys.BatchTable);
            }

            List<IQueue> addToQueues = new List<IQueue>();
            var workItemService = ServiceProvider.GetRequiredService<IWorkItemService>();
            // SetupWizardPath uses the initial queues for documents of this type, each rechecked
            // through the queue provider. StartingLifeCycle uses the one queue for StateID,
            // already checked above. Any other setting adds to no queue.
            if (AddLifeCycles == GeneratorWorkflowLifeCycleLocation.SetupWizardPath)
            {
                addToQueues.AddRange(workItemService.GetInitialQueuesForWorkItemType(session.DataSourceName,
                    WorkItemType.Document, itemTypeNum));
                foreach (IQueue queue in addToQueues)
                {
                    var checkQueue = _queueProvider.GetQueue(session.DataSourceName, queue.ID);
                    if (checkQueue == null)
                    {
                        throw new ItemGenExecReqAppPoolRecycleException(Name);
                    }
                }
            }
            else if (AddLifeCycles == GeneratorWorkflowLifeCycleLocation.StartingLifeCycle)
            {
                addToQueues.Add(_queueProvider.GetQueue(session.DataSourceName, StateID));
            }

            if (generatorSetID == 0)
            {
                // The batch row is written before any document exists and records the generator
                // ID, the start time and the user.
                repo.AddItemGeneratorBatch(batchNum, generatorSetID, ID, DateTime.Now, session.User.ID);
            }

            // keyConfigsAreEmpty becomes true when the keyword rule list has entries, and that
            // value turns on per-document keyword generation inside the loop.
            bool keyConfigsAreEmpty = false;
            if (!keyListConfig.IsEmpty)
            {
                keyConfigsAreEmpty = true;
            }

            byte[] imageData = null;

            KeywordList keyList = null;
            string docContents = doccontents;
            // With no keyword rules, the (empty) keyword list and the contents are built once and
            // shared by every document. The text is not passed through the text formatter on this
            // path, and a TIFF is rendered once and reused.
            if (!keyConfigsAreEmpty)
            {
                keyConfigsAreEmpty = false;
                keyList = GenerateKeywords(0, numDocsToGenerate, keyListConfig, session);
                docContents = doccontents;

                if (string.IsNullOrWhiteSpace(docContents))
                    docContents = " ";

                if (!isUnityForm && !isEform && docFileType == FileTypes.Tiff)
                {
                    imageData = CreateTiffImage(docContents);
                    if (imageData == null)
                    {
                        throw new Exception("Failed to create image for documents");
                    }
                }
            }

            // Delete privilege on the document type is overridden for the whole loop.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DeleteDocument))
            {
                for (long countIndex = 0; countIndex < numDocsToGenerate; countIndex++)
                {
                    cancellation.ThrowIfCancellationRequested();
                    // The zero-based index is stored before the progress report, so
                    // CurrentDocumentBeingCreated names the document about to be created.
                    _currentDocuemntBeingCreated = countIndex;
                    if (progress != null)
                    {
                        progress.Report(new ItemGeneratorExecuteProgressInfo(CurrentDocumentBeingCreated, Count, Name));
                    }
                    // get document contents
                    if (keyConfigsAreEmpty)
                    {
                        // With keyword rules, each document's keywords come from its own index, so
                        // number and date ranges advance per document. The content template is
                        // then expanded against those keywords, and a TIFF is rendered again each
                        // time because its text can change.
                        keyList = GenerateKeywords(countIndex, numDocsToGenerate, keyListConfig, session);
                        docContents = doccontents;                        
                        docContents = _textFormatterProvider.Create(session, keyList).ExpandText(doccontents);
                        if (string.IsNullOrWhiteSpace(docContents))
                            docContents = " ";

                        if (!isUnityForm && !isEform && docFileType == FileTypes.Tiff)
                        {
                            imageData = CreateTiffImage(docContents);
                            if (imageData == null)
                            {
                                throw new Exception("Failed to create image for documents");
                            }
                        }
                    }

                    // Creation paths in order of precedence: the template flag first, then unity
                    // form, then electronic form, then the document type's file type. File types
                    // not listed are stored as text.
                    Document Doc = null;

                    // check generator Flag
                    if (((WFGeneratorDocFlags)_docGenerator.flags).HasFlag(WFGeneratorDocFlags.UseDocumentAsTemplate))
                    {
                        Doc = CreateFromDocument(session, keyList, _docGenerator.itemnum);
                    }
                    else
                    {
                        if (isUnityForm)
                        {
                            Doc = CreateUnityFormDocument(session, docType, keyList, countIndex);
                        }
                        else if (isEform)
                        {
                            Doc = CreateEFormDocument(session, docType, keyList, countIndex);
                        }
                        else
                        {
                            // PrimForm and EVaultEForm types take the electronic-form path, and Lf
                            // types the unity-form path, even when the checks above did not mark
                            // them that way.
                            switch (docFileType)
                            {
                                case FileTypes.Text:
                                    Doc = CreateTextDocument(session, docType, keyList, docContents);
                                    break;
                                case FileTypes.Tiff:
                                    // imageData holds the TIFF most recently rendered in this run.
                                    Doc = CreateImageDocument(session, docType, keyList, imageData);
                                    break;
                                case FileTypes.PrimForm:
                                case FileTypes.EVaultEForm:
                                    Doc = CreateEFormDocument(session, docType, keyList, countIndex);
                                    break;
                                case FileTypes.Lf:
                                case FileTypes.LfUnicode:
                                    Doc = CreateUnityFormDocument(session, docType, keyList, countIndex);
                                    break;
                                default:
                                    Doc = CreateTextDocument(session, docType, keyList, docContents);
                                    break;
                            }
                        }
                    }

                    // Each document is tagged with the run's batch number before it enters any
                    // queue.
                    repo.UpdateBatchNumberForDocs(Doc.ID, batchNum);
                    foreach (IQueue queue in addToQueues)
                    {
                        // CreateEntryDate is evaluated separately for each queue, and an empty set
                        // of allowed suspended task types is passed for every new work item.
                        queue.AddWorkItem(session, Doc, new AddWorkItemSettings()
                        {
                            ExecuteSystemWork = ExecuteSystemWork,
                            EntryDateTime = CreateEntryDate(),
                            AllowedSuspendedTaskTypes = Enumerable.Empty<SuspendedTaskType>()
                        });
                    }
                }
            }
            // Reaching the end always returns true; every failure above surfaces as an exception,
            // never as false.
            return true;
        }
        #endregion
    }
}
