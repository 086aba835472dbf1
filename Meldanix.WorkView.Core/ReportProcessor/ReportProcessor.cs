/*
 * Fills report templates against a reference object to produce report text, which can be converted
 * to PDF or Word and stored as a document. FilterTemplate and FilterString choose between two
 * engines. Templates without the <<rp-2.0>> marker go to a report manager built by the factory.
 * Marker templates are parsed into a TemplateBlock tree whose Execute calls write into sbCurrent
 * through this processor. Output builders, print position, page and column counters, named blocks,
 * filters, variables and positions all live on the instance, and cleanUpAfter must follow every
 * conversion to release temp files. Finished output may be round-tripped through a temp file for
 * conversion, then stored, with the new document ID written back to the source object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;
using Meldanix;
using Meldanix.Providers;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow;
using Meldanix.WorkView.Core;
using Meldanix.Rendering.Convertors;
using Meldanix.WorkView.Fake;
using Meldanix.Logging;
using Meldanix.WorkView.Core.Validation;
using System.Linq;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    using IFileTypeProvider = Meldanix.Providers.IFileTypeProvider;
    /// <summary>
    /// The instance carries mutable state for one report run: the current builder, print position,
    /// named maps and temp files. Nothing here locks that state, so one processor serves one run at
    /// a time. Only the attribute mask cache is static and guarded by a lock.
    /// </summary>
    public class ReportProcessor : IReportProcessor
    {
        private Meldanix.ISession _session;
        private ReportStyle style;
        private string _objPopBase;
        /// <summary>
        /// Captured once at construction, so every date read through ReportDateTime refers to when
        /// the processor was created, not to when each macro runs.
        /// </summary>
        private DateTime reportDateTime = DateTime.Now;
        private object _masterRefObject;
        private object _secondaryRefObject;
        /// <summary>
        /// Fiscal year ends keyed by calendar year. SetFiscalYearEnd fills it, and
        /// GetEndOfFiscalYear adds each end it derives for another year.
        /// </summary>
        private Dictionary<long, DateTime> _mapYearToEndOfFiscalYear;
        /// <summary>
        /// Optional day-of-week rule, with an optional leading '+' or '-' direction, applied only
        /// when a fiscal year end has to be derived for a year that was not set explicitly.
        /// </summary>
        private string _fiscalEndOfYearRule;
        private string _themes;
        /// <summary>
        /// Used only as a container for report-wide variables. Prompts and AddVariable place
        /// variables here, and GetVariable and GetGlobalVariable read them.
        /// </summary>
        private TemplateBlock _globalVariableTemplateBlock;
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly IReportProcessorFactory _sourceFactory;
        private IWorkViewUtility _wvUtility;
        private readonly IReportManagerFactory _reportManagerFactory;
        private ISessionDiagnosticsHelper LoggingHelper;

        /// <summary>
        /// Sets layout defaults that a template can later override: a page length of 10.5 in the
        /// current units, inches for absolute positioning, an HTML page-break paragraph, and zeroed
        /// page positions. The session property bag is fetched once here with the Current cache
        /// policy.
        /// </summary>
        internal ReportProcessor(Meldanix.ISession session,
            IPropertyBagProvider propertyBagProvider,
            IDataObjectHelper dataObjectHelper,
            IReportProcessorFactory sourceFactory,
            IReportManagerFactory reportManagerFactory)
        {
            _dataObjectHelper = dataObjectHelper;
            _sourceFactory = sourceFactory;
            // Taken from the helper once, so the wvUtility property always returns this captured
            // instance.
            _wvUtility = _dataObjectHelper.WorkViewUtility;
            _reportManagerFactory = reportManagerFactory;

            _session = session;
            ReportStatus = ReportStatus.Uninitialized;
            PrintedPageLength = (decimal)10.5;
            PrintPosition = 0;
            PageBreakString = "<p style=\"page-break-after:always\" />";
            _textHeight = 0.0m;
            _positionUnits = PositionUnits.Inches;
            _globalVariableTemplateBlock = new TemplateBlock(dataObjectHelper.MacroStringManagerFactory, this);
            DateMathUnits = 0;
            EMailAttachmentID = 0;
            CurrentPosition = new PagePosition();
            PositionOffset = new PagePosition();
            SourceWFPropertyBag = propertyBagProvider.GetSessionPropertyBag(_session, PropertyBagCachePolicy.Current);
            LoggingHelper = _dataObjectHelper.GetLoggingHelper(session, SessionLoggingType.ReportProcessor);

            LoggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Detailed, () => { return "ReportProcessor Created"; });
        }

        /// <summary>
        /// These accessors forward to the data object helper on every call rather than caching its
        /// members.
        /// </summary>
        internal ILegacyWorkView LegacyWorkView
        {
            get { return _dataObjectHelper.LegacyWorkView; }
        }

        internal ICoreProviderAccess CoreProviderAccess
        {
            get { return _dataObjectHelper.CoreProviderAccess; }
        }

        internal IProviderAccess ProviderAccess
        {
            get { return _dataObjectHelper.ProviderAccess; }
        }

        internal IServiceAccess ServiceAccess
        {
            get { return _dataObjectHelper.ServiceAccess; }
        }

        internal IDataObjectHelper DataObjectHelper
        {
            get { return _dataObjectHelper; }
        }

        internal IReportProcessorFactory SourceFactory
        {
            get { return _sourceFactory; }
        }
        internal IWorkViewUtility wvUtility
        {
            get { return _wvUtility; }
        }

        public ReportStyle Style
        {
            get { return style; }
            set { style = value; }
        }

        /// <summary>
        /// Style is the markup the template is written in, and OutputStyle is the target format.
        /// Only AdobePDF or MicrosoftWord in OutputStyle triggers conversion and changes how images
        /// are emitted.
        /// </summary>
        public ReportStyle OutputStyle { get; set; }
        internal DateMathUnits DateMathUnits { get; set; }

        /// <summary>
        /// A Workflow property bag based on the source session (the one used to look up properties in other sessions)
        /// </summary>
        public IPropertyBag SourceWFPropertyBag { get; set; }

        public ISession Session
        {
            get { return _session; }
            private set { _session = value; }
        }

        /// <summary>
        /// When set, ResolveClassFromName searches this application's classes before any others.
        /// </summary>
        internal IApplication Application { get; set; }
        private string TemplateFileName { get; set; }
        /// <summary>
        /// Set to true when we are preparing a report for email (so we use attachments for embedded content and not
        /// file:// links.
        /// </summary>
        public bool ForEmail { get; set; }

        /// <summary>
        /// Set by processTemplateData to the object it was given before an object list is narrowed
        /// to its first element, so it may hold the whole list.
        /// </summary>
        internal object MasterObjectReference
        {
            get { return _masterRefObject; }
        }

        internal object SecondaryObjectReference
        {
            get { return _secondaryRefObject; }
            set { _secondaryRefObject = value; }
        }

        internal DateTime ReportDateTime
        {
            get { return reportDateTime; }
        }

        internal bool TruncateHTMLText { get; set; }

        internal long MaximumHTMLFilterResults { get; set; }

        internal bool CondenseWhiteSpace { get; set; }

        /// <summary>
        /// Becomes InProgress when a 2.0 template starts and Complete after storage. The old-style
        /// path leaves it unchanged.
        /// </summary>
        internal ReportStatus ReportStatus { get; set; }

        /// <summary>
        /// Defaults exposed through DefaultMaximumHTMLFilterResults and DefaultTruncateHTMLText.
        /// They are static, so all processors share them.
        /// </summary>
        static long _defaultMaximumHTMLFilterResults = 1000;

        internal bool DefaultTruncateHTMLText
        {
            get { return ReportProcessor._defaultTruncateHTMLText; }
        }

        static bool _defaultTruncateHTMLText = true;

        internal long DefaultMaximumHTMLFilterResults
        {
            get { return ReportProcessor._defaultMaximumHTMLFilterResults; }
        }

        /// <summary>
        /// Page height in position units. FinalizeKeepTogether compares print positions against it,
        /// and it is 10.5 unless changed.
        /// </summary>
        internal decimal PrintedPageLength { get; set; }

        internal decimal PrintPosition { get; set; }

        internal string PageBreakString { get; set; }

        internal TemplateBlock PageBreakBlock { get; set; }

        /// <summary>
        /// Optional header and footer blocks that PerformColumnBreak runs each time a full row of
        /// columns is filled.
        /// </summary>
        internal SurpentineColumnSettings SurpentineColumnSettings { get; set; }

        internal long CurrentPageNumber { get; set; }

        /// <summary>
        /// Set after storage to the stored document's ID, or 0 when no document type was
        /// configured.
        /// </summary>
        public long ResultingDocumentID { get; private set; }

        /// <summary>
        /// This is usually the report name or subject name (context sensitive)
        /// that is injected into the <<Theme>> replacement variable. This
        /// variable is used to setup the path to any theme style sheets desired
        /// for the report via the following path substitution: Resources/themes/HTML/<<Theme>>/*.css
        /// </summary>
        /// <param name="themes"></param>
        public void SetThemes(string themes)
        {
            _themes = themes;
        }

        /// <summary>
        /// Starts a new printed page: PrintPosition returns to zero, then the template's page-break
        /// block runs against the current object if one was found. Otherwise PageBreakString is
        /// appended, and with neither only the counters change. CurrentPageNumber is incremented in
        /// every case.
        /// </summary>
        internal void PerformPageBreak(object currentObject)
        {
            PrintPosition = 0;
            if (PageBreakBlock!= null)
            {
                PageBreakBlock.Execute(currentObject);
            }
            else if (!StringUtils.IsNullOrEmpty(PageBreakString))
            {
                sbCurrent.Append(PageBreakString);
            }

            CurrentPageNumber++;
        }

        /// <summary>
        /// Created on first call and kept for the processor's lifetime, so every caller gets and
        /// may fill the same dictionary.
        /// </summary>
        public Dictionary<string, string> GetKeywordCollection()
        {
            if (_keywordCollection == null)
            {
                _keywordCollection = new Dictionary<string, string>();
            }
            return _keywordCollection;
        }
        Dictionary<string, string> _keywordCollection;

        /// <summary>
        /// A null or empty name keeps whatever is already in _template, so a template set earlier
        /// (for example by CreateObjectInstanceReport) is reused. It throws only when no template
        /// text is available at all. The data source decides whether the text comes from the file
        /// database. A name ending in tmp is read as the Blail template kind; any other extension
        /// is read as a WorkView template.
        /// </summary>
        public void LoadTemplate(string templateFileName)
        {
            if (!StringUtils.IsNullOrEmpty(templateFileName))
            {
                this.TemplateFileName = templateFileName;

                bool usefileDb = WVTemplateMigrationValidator.CheckIfTemplateSyncInFileDB(Session.DataSourceName);
                string extension = WorkViewUtility.GetFileExtensionFromFileName(TemplateFileName);
                _template = Meldanix.WorkView.Core.WVTemplateResourceFactory.GetTemplateResourceDataAccess(usefileDb).GetWorkViewMessageTemplateContents(Session.DataSourceName, TemplateFileName, extension == "tmp" ? Meldanix.WorkView.Enumerations.TemplateEnum.Blail : Meldanix.WorkView.Enumerations.TemplateEnum.WorkView);
            }
            if (StringUtils.IsNullOrEmpty(_template))
            {
                // The message shows the literal word null when no name was given, so the log still
                // identifies the failing call.
                throw new Exception("A valid template file name has not been specified: " + (templateFileName == null ? "null" : templateFileName));
            }
        }

        string _template;
        /// <summary>
        /// Backs toStream during conversion. Only one may exist at a time, and cleanUpAfter
        /// disposes it.
        /// </summary>
        Meldanix.Common.TempFileStorage.TempFile _tempFile;
        
        /// <summary>
        /// The builder all macros append to. InitializeKeepTogether swaps it for a side builder,
        /// and FinalizeKeepTogether swaps it back.
        /// </summary>
        internal StringBuilder sbCurrent { get; private set; }

        public object ExternalObjectList { get; set; }

        /// <summary>
        /// Paths of PNG files written for PDF or Word image links. cleanUpAfter deletes them once
        /// conversion has read them.
        /// </summary>
        private List<string> _tempFileNames = new List<string>();

        /// <summary>
        /// Loads the named template and fills it against refObject. Templates without the
        /// &lt;&lt;rp-2.0&gt;&gt; marker go to the report manager. In that case, the result is
        /// copied into sbCurrent and converted only when OutputStyle is already AdobePDF or
        /// MicrosoftWord from earlier settings. Marker templates continue to filterTemplate.
        /// Exceptions while loading or on the report-manager path are logged and rethrown.
        /// </summary>
        public string FilterTemplate(string templateFileName, object refObject)
        {
            string filteredResult = "";
            try
            {
                LoggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.VeryDetailed, () => { return "Loading report template from file: " + templateFileName; });
                LoadTemplate(templateFileName); // ensures _template is set
                if (isReportManagerOldStyleTemplate(_template))
                {
                    filteredResult = processOldStyleTemplate(_template, refObject);

                    if (OutputStyle == ReportStyle.AdobePDF || OutputStyle == ReportStyle.MicrosoftWord)
                    {
                        // sbCurrent is still null when no 2.0 template has run on this processor,
                        // so it is created sized to the result. Otherwise it is reused and
                        // emptied.
                        if (sbCurrent == null)
                        {
                            sbCurrent = new StringBuilder(filteredResult.Length);
                        }
                        else
                        {
                            sbCurrent.Length = 0;
                        }
                        sbCurrent.Append(filteredResult);

                        filteredResult = "";

                        try
                        {
                            convertSBCurrentToDesiredOutputType();

                            filteredResult = sbCurrent.ToString();
                        }
                        finally
                        {
                            // Runs even when conversion throws, so neither the temp file nor the
                            // image files outlive this call.
                            cleanUpAfter();
                        }
                    }

                    return filteredResult;
                }
            }
            catch(Exception ex)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(ex, true);
                throw;
            }

            // Outside the try above, so failures from here are logged by filterTemplate or
            // FilterString themselves.
            filteredResult = filterTemplate(refObject);
            return filteredResult;
        }
        /// <summary>
        /// Fills the already loaded _template. When OutputStyle is already AdobePDF or
        /// MicrosoftWord, it processes, converts and stores the result itself and sets Complete
        /// only after storage. Otherwise it defers to FilterString, which also converts if markers
        /// in the template switch on PDF or Word output.
        /// </summary>
        private string filterTemplate(object refObject)
        {
            string postFiltered = "";

            if (OutputStyle == ReportStyle.AdobePDF || OutputStyle == ReportStyle.MicrosoftWord)
            {
                try
                {
                    processTemplateData(_template, refObject);

                    convertSBCurrentToDesiredOutputType();

                    postFiltered = sbCurrent.ToString();
                }
                catch (Exception ex )
                {
                    Meldanix.Logging.ErrorViewerWriter.Write(ex);
                    throw;
                }
                finally
                {
                    cleanUpAfter();
                }
                // Runs after cleanUpAfter, using the converted text. With no DocumentTypeName set
                // this yields 0 and nothing is stored.
                ResultingDocumentID = checkStoreOnBaseDocument(postFiltered, refObject);
                ReportStatus = ReportStatus.Complete;
            }
            else
            {
                postFiltered = FilterString(_template, refObject);
            }
            return postFiltered;
        }
        /// <summary>
        /// Disposes the temp file from toStream and forgets it so toStream can run again. Then it
        /// deletes each image file listed in _tempFileNames and empties the list. File.Delete does
        /// not throw for a path that no longer exists.
        /// </summary>
        private void cleanUpAfter()
        {
            //release the temp file we are using
            if (_tempFile != null)
            {
                _tempFile.Dispose();
                _tempFile = null;
            }

            //delete any other temp files we were using
            foreach (string f in _tempFileNames)
            {
                File.Delete(f);
            }

            _tempFileNames.Clear();
        }

        /// <summary>
        /// The PDF and Word converters read the HTML from a temp file, so in those modes images are
        /// written as linked files instead of inline data.
        /// </summary>
        private bool NeedToConvertEmbeddedImagesToLinks
        {
            get { return OutputStyle == ReportStyle.AdobePDF || OutputStyle == ReportStyle.MicrosoftWord; }
        }

        /// <summary>
        /// After calling either FilterTemplate or FilterString, the external properties
        /// like Style can be looked up to see if there were settings made as part of 
        /// the template - if there were it makes it easier for the caller to determine 
        /// if the template referenced an object list.
        /// </summary>
        /// <returns></returns>
        public bool TemplateReferencesObjectList()
        {
            // A plain, case-insensitive text search for ObjectList anywhere in the loaded
            // template, including comments or literal text. It throws when nothing is loaded, so
            // call it after LoadTemplate or a filter call.
            if (StringUtils.IsNullOrEmpty(_template))
            {
                throw new Exception("Template has not been loaded - it is null or empty");
            }
            return StringUtils.Contains(_template, "ObjectList", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Fills any template string. Old-style templates return the report manager's text as is.
        /// 2.0 templates are executed into sbCurrent, converted when PDF or Word output is set,
        /// optionally stored as a document, and marked Complete. cleanUpAfter runs on every path,
        /// the old-style one included.
        /// </summary>
        public string FilterString(string template, object refObject)
        {
            try
            {
                if (isReportManagerOldStyleTemplate(template))
                {
                    return processOldStyleTemplate(template, refObject);
                }
                else
                {
                    processTemplateData(template, refObject);

                    convertSBCurrentToDesiredOutputType();

                    string postFiltered = sbCurrent.ToString();

                    ResultingDocumentID = checkStoreOnBaseDocument(postFiltered, refObject);
                    ReportStatus = ReportStatus.Complete;

                    return postFiltered;
                }
            }
            catch (Exception ex)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(ex);
                throw;
            }
            finally
            {
                cleanUpAfter();
            }
        }

        /// <summary>
        /// Generates a default template for the object's class with TemplateGenerator, using the
        /// first application the class belongs to, then fills it for that object. The generated
        /// text replaces _template directly without going through LoadTemplate, so
        /// TemplateReferencesObjectList afterwards inspects the generated text.
        /// </summary>
        public string CreateObjectInstanceReport(IObject wvObject, string options = null)
        {
            if (options == null)
            {
                options = "xxx";
            }

            IApplication app = wvObject.Class.Applications[0];
            TemplateGenerator gen = new TemplateGenerator(_session, app, wvObject.Class,options);
            _template = gen.CreateDefaultTemplate();
            return filterTemplate(wvObject);
        }

        /// <summary>
        /// Each call creates a fresh report manager and copies only the source property bag to it.
        /// None of this processor's variables, prompts or styles are passed on.
        /// </summary>
        private string processOldStyleTemplate(string template, object refObject)
        {
            LoggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.VeryDetailed, () => { return "Switching to classic Report Manager for processing."; });

            IReportManager rm = _reportManagerFactory.CreateReportManager(Session);

            rm.SourceWFPropertyBag = SourceWFPropertyBag;
            // A null refObject falls back to ExternalObjectList, so a caller that set a list there
            // can run an old-style template without an object.
            if (refObject == null)
            {
                refObject = ExternalObjectList;
            }
            return rm.FilterString(template, refObject);
        }

        /// <summary>
        /// Runs a 2.0 template in these steps: it records the master object and picks Style and
        /// OutputStyle from markers in the text. It inserts default stylesheets, parses the text
        /// into a TemplateBlock tree, pulls out the special blocks, and executes the tree into a
        /// new sbCurrent. When email images created a MIME marker during execution, the output is
        /// then wrapped as a multipart body.
        /// </summary>
        private void processTemplateData(string template, object refObject)
        {
            try
            {
                LoggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.VeryDetailed, () => { return "Using Report Processor 2.0 for processing."; });

                // The verbose log keeps only the first 400 characters, so a long template appears
                // as its opening followed by an ellipsis.
                LoggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Verbose, () => { return (template.Length > 400 ? template.Substring(0, 400) + " ..." : template); });

                _masterRefObject = refObject;
                ReportStatus = ReportStatus.InProgress;
                // An object list is kept whole in ExternalObjectList while execution starts from
                // its first element. An empty list is passed on unchanged as the reference object.
                if (refObject is IEnumerable<IObject>)
                {
                    ExternalObjectList = refObject;
                    if ((refObject as IEnumerable<IObject>).Any())
                    {
                        refObject = (refObject as IEnumerable<IObject>).ElementAt(0);
                    }
                }
                int templateLen = template.Length;

                #region Pick Report Style
                // Style changes only when an html tag or an rtf header is found, so any other
                // template keeps the Style set earlier or by the caller.
                if (template.IndexOf("<html") >= 0)
                {
                    // assume HTML
                    if (template.IndexOf("<!--image/tif-->") >= 0)
                    {
                        style = ReportStyle.Image;
                    }
                    else
                    {
                        style = ReportStyle.HTML;
                    }
                }
                else if (template.StartsWith(@"{\rtf"))
                {
                    style = ReportStyle.RTF;
                }

                // OutputStyle is set only by these markers and is not reset here, so a value set
                // earlier stays in effect for later templates on the same processor.
                if (template.IndexOf("<!--application/pdf-->") >= 0)
                {
                    OutputStyle = ReportStyle.AdobePDF;
                }
                else if (template.IndexOf("<!--application/msword-->") >= 0)
                {
                    OutputStyle = ReportStyle.MicrosoftWord;
                }
                if (style == ReportStyle.HTML || style == ReportStyle.Image)
                {
                    // Default stylesheets go into HTML and image templates unless the suppress
                    // comment appears, matched case-insensitively. templateLen is refreshed
                    // because it sizes the output buffer below.
                    if (template.IndexOf("<!--suppressdefaultstylesheet-->", StringComparison.InvariantCultureIgnoreCase) == -1)
                    {
                        template = HTMLGenerator.InsertDefaultStyleSheets(template, ForEmail);
                        templateLen = template.Length;
                    }
                }
                #endregion

                TemplateBlock tblock = new TemplateBlock(_dataObjectHelper.MacroStringManagerFactory, this);
                tblock.Load(template);

                // Load the prompts (so should be able to:
                // x = Prompt.Prompt_7(report:"Date Range Rep");
                TemplateBlockList promptBlockList = tblock.GetComponentsOfType(MacroType.Prompts);

                // There will be no more than one - so if we find at least one, let's save it off
                TemplateBlockList pageBreakBlocks = tblock.ExtractComponentsOfType(MacroType.PageBreakBlock);
                // The page-break block is extracted, not merely found like the prompts above. Only
                // the first one found is kept, and PerformPageBreak runs it.
                if (pageBreakBlocks.Count > 0)
                {
                    PageBreakBlock = pageBreakBlocks[0];
                }

                // Named block definitions are extracted the same way, and the returned list is not
                // used further.
                pageBreakBlocks = tblock.ExtractComponentsOfType(MacroType.CreateNamedBlock);
                
                // Capacity is twice the template length, capped at 8000 characters: a
                // 3000-character template starts at 6000 and a 10000-character one at 8000. The
                // builder still grows as needed.
                sbCurrent = new StringBuilder(Math.Min(templateLen * 2, 8000));

                // We need to kick off the template at the top level
                tblock.Execute(refObject);
                              

                // _mimeMarker is created only by GetMimeSectionMarker, which the email image path
                // calls, so this wrapping happens only for email output that embedded images.
                if (!StringUtils.IsNullOrEmpty(_mimeMarker))
                {
                    string initialHeader = string.Format("--{0}\r\nContent-Type: text/html; charset=utf-8;\r\nContent-Transfer-Encoding: 7bit\r\n\r\n",
                        _mimeMarker);

                    // The HTML part header goes after the leading @ header-macro lines, so those
                    // lines stay ahead of the first MIME boundary.
                    sbCurrent.Insert((int)findEndOfEmailHeaderMacros(sbCurrent.ToString()), initialHeader);

                    // Image parts collected in sbEmbeddedImages follow the HTML part, and the
                    // builder is dropped so a later run starts empty. The closing boundary ends
                    // with two dashes, as a multipart body requires.
                    if (_sbEmbeddedImages != null && _sbEmbeddedImages.Length > 0)
                    {
                        sbCurrent.Append(_sbEmbeddedImages.ToString());
                        _sbEmbeddedImages = null;
                    }
                    sbCurrent.AppendFormat("\r\n--{0}--\r\n", _mimeMarker);
                }
            }
            catch(Exception ex)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// Moves sbCurrent into a new session temp file as UTF-8, empties the builder, and returns
        /// a fresh stream on that file for the converter. Only one temp file may be in use, so it
        /// throws until cleanUpAfter has released the previous one.
        /// </summary>
        private Stream toStream()
        {
            if (_tempFile != null)
            {
                throw new Exception("RP 2.0 Temp file already in use: " + _tempFile?.ToString());
            }
            _tempFile = (Common.TempFileStorage.TempFile)LegacyWorkView.CoreUtility_GetTempFileStorage(Session);

            // Disposing the writer flushes its buffered text into the file and also closes the
            // first stream, which is why GetStream is called again for the return value.
            using (StreamWriter sw = new StreamWriter(_tempFile.GetStream(), Encoding.UTF8))
            {
                sw.Write(sbCurrent.ToString());
            }

            sbCurrent.Length = 0;

            return _tempFile.GetStream();
        }

        /// <summary>
        /// Replaces sbCurrent with the converter's output, read in 32000-byte chunks and appended
        /// through FormatConverter.AppendByteArrayAsString. The storing code later reads this text
        /// back as bytes through FormatConverter.UTF8StringAsByteArray.
        /// </summary>
        private void fromStream(Stream inputStream)
        {
            sbCurrent.Length = 0;

            byte[] buffer = new byte[32000];
            int done = inputStream.Read(buffer, 0, buffer.Length);
            while (done > 0)
            {
                FormatConverter.AppendByteArrayAsString(sbCurrent, buffer, done);
                done = inputStream.Read(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// Stores the finished text only when a template set DocumentTypeName. refObject is passed
        /// as the source object when it is an IObject, and null otherwise. The result is the stored
        /// document ID, or 0 when nothing is stored.
        /// </summary>
        private long checkStoreOnBaseDocument(string data, object refObject)
        {
            long docID = 0;
            if (!StringUtils.IsNullOrEmpty(DocumentTypeName))
            {
                // 'Store In Image Processing' was checked
                docID = StoreResultsInOnBase(data, DocumentTypeName, refObject as IObject, DocumentAttributeName, this.StoreAsRevision);
            }
           
            return docID;
        }

        /// <summary>
        /// For PDF or Word output, sbCurrent is written to a temp file as HTML and converted by
        /// FormatConverter to PDF or DOCX. The converted stream is then read back into sbCurrent.
        /// Any other output style leaves sbCurrent untouched.
        /// </summary>
        private void convertSBCurrentToDesiredOutputType()
        {
            if (OutputStyle == ReportStyle.AdobePDF || OutputStyle == ReportStyle.MicrosoftWord)
            {
                // Need to get into a temp file or a stream reader so we can convert past the 32K of a string builder
                using (Stream inputStream = toStream())
                {
                    TargetFileType targettype = OutputStyle == ReportStyle.AdobePDF ? TargetFileType.PDF : TargetFileType.DOCX;
                    FormatConverter fc = new FormatConverter(this, targettype);

                    using (Stream postData = fc.ConvertHTMLStream(inputStream))
                    {
                        // We still have the original pageData in the file
                        inputStream.Dispose();
                        fromStream(postData);
                    }
                }
            }
        }

        /// <summary>
        /// Holds email image MIME parts apart from sbCurrent. The property creates it with a
        /// capacity of 40000 on first use, and processTemplateData appends it to the output and
        /// clears it.
        /// </summary>
        private StringBuilder _sbEmbeddedImages;

        internal StringBuilder sbEmbeddedImages
        {
            get
            {
                if (_sbEmbeddedImages == null)
                {
                    _sbEmbeddedImages = new StringBuilder(40000);
                }
                return _sbEmbeddedImages;
            }
        }

        /// <summary>
        /// State for one keep-together section: the builder and print position to restore, the
        /// threshold at or below which no page break is forced, and the tallest column seen.
        /// </summary>
        StringBuilder _primaryStringBuilder;
        decimal _primaryPrintPosition;
        StringBuilder _keepTogetherStringBuilder;
        decimal _keepTogetherExistingPositionThreshold;
        decimal _keepTogetherMaxColumnLength;

        /// <summary>
        /// Redirects output into a side builder so a section can be measured before it is placed.
        /// The current builder and print position are saved, and PrintPosition restarts at 0. Only
        /// one level is allowed: calling it again while output is redirected throws.
        /// </summary>
        internal void InitializeKeepTogether(decimal existingPositionThreshold = 0)
        {
            if(_primaryStringBuilder != null && sbCurrent != _primaryStringBuilder)
            {
                throw new Exception("Keep Togethers cannot be nested - only one level allowed."); 
            }

            _primaryStringBuilder = sbCurrent;
            _primaryPrintPosition = PrintPosition;

            _keepTogetherExistingPositionThreshold = existingPositionThreshold;

            if (_keepTogetherStringBuilder == null)
            {
                _keepTogetherStringBuilder = new StringBuilder(4000);
            }

            _keepTogetherMaxColumnLength = 0;

            sbCurrent = _keepTogetherStringBuilder;
            sbCurrent.Clear();

            PrintPosition = 0;
        }
        
        /// <summary>
        /// Places the buffered section back into the saved builder, starting a new page first when
        /// it would not fit. The section's height is its final PrintPosition or its tallest column,
        /// whichever is larger. For example, with a saved position of 8, threshold 0, page length
        /// 10.5 and a section 3 tall, 8 + 3 = 11 reaches 10.5. PageBreakString is appended, the
        /// saved position becomes 0, and PrintPosition ends at 3 instead of 11.
        /// </summary>
        internal void FinalizeKeepTogether()
        {
            // See if a page break is needed
            if (_primaryPrintPosition > _keepTogetherExistingPositionThreshold &&
                _primaryPrintPosition + Math.Max(PrintPosition,_keepTogetherMaxColumnLength) >= PrintedPageLength)
            {
                // This appends PageBreakString directly. It does not run PageBreakBlock or
                // increase CurrentPageNumber as PerformPageBreak does.
                _primaryStringBuilder.AppendLine(PageBreakString);
                _primaryPrintPosition = 0;
            }

            _primaryStringBuilder.Append(_keepTogetherStringBuilder.ToString());
            PrintPosition += _primaryPrintPosition;

            sbCurrent = _primaryStringBuilder;
            _primaryStringBuilder = null;
            _keepTogetherStringBuilder.Clear();
            _keepTogetherMaxColumnLength = 0;
        }

        /// <summary>
        /// Starts another column inside a keep-together section. The finished column's height is
        /// folded into the maximum, and PrintPosition moves to the given top. Columns 2 and 4 tall,
        /// for example, give FinalizeKeepTogether a height of 4.
        /// </summary>
        internal void KeepTogetherNewColumn(decimal printPositionOfNewColumnTop = 0)
        {
            _keepTogetherMaxColumnLength = Math.Max(_keepTogetherMaxColumnLength, PrintPosition);
            PrintPosition = printPositionOfNewColumnTop;
        }

        /// <summary>
        /// Offsets in the output where placeholder tokens were written, to be filled later by
        /// ReplaceOnDemandToken. That method shifts each later entry by the growth of earlier
        /// replacements, so entries are taken to be in ascending order.
        /// </summary>
        List<KeyValuePair<long, string>> _listOffetToReplaceOnDemandTokens = new List<KeyValuePair<long, string>>();


        #region Surpentine Column Mode

        internal long NumberOfSurpentineColumns { get; set; }

        internal long RowsPerSurpentineColumn { get; set; }

        internal long CurrentSurpentineRow { get; set; }

        internal long CurrentSurpentineColumn { get; set; }

        /// <summary>
        /// Only records the column count and rows per column. It neither resets the counters nor
        /// opens the first cell.
        /// </summary>
        internal void SetSurpentineColumnMode(long numberOfColumns, long rowsPerColumn)
        {
            NumberOfSurpentineColumns = numberOfColumns;
            RowsPerSurpentineColumn = rowsPerColumn;
        }

        /// <summary>
        /// Closes the current table cell and opens the next, resetting the row counter and
        /// PrintPosition. When the column counter reaches NumberOfSurpentineColumns, the footer and
        /// then the header blocks run between the cells and the counter returns to 0. With 3
        /// columns, the break that moves the counter from 2 to 3 triggers them.
        /// </summary>
        internal void PerformColumnBreak(object sourceObject)
        {
            sbCurrent.Append("\n</td>");
            CurrentSurpentineRow = 0;
            ++CurrentSurpentineColumn;
            if (CurrentSurpentineColumn == NumberOfSurpentineColumns)
            {
                if (SurpentineColumnSettings != null && SurpentineColumnSettings.Footer != null)
                {
                    SurpentineColumnSettings.Footer.Execute(sourceObject);
                }

                if (SurpentineColumnSettings != null && SurpentineColumnSettings.Header != null)
                {
                    SurpentineColumnSettings.Header.Execute(sourceObject);
                }
                CurrentSurpentineColumn = 0;
            }
            sbCurrent.AppendLine("<td valign=\"top\">");
            PrintPosition = 0;
        }

        #endregion Surpentine Column Mode

        /// <summary>
        /// Reads the web server base URL from configuration on first use and caches it. A null
        /// result is not cached, so the next call asks again.
        /// </summary>
        internal string getObjPopBaseURL()
        {
            if (_objPopBase == null)
            {
                _objPopBase = LegacyWorkView.Config_WebServerBaseUrl;
            }
            return _objPopBase;
        }
        
        /// <summary>
        /// Joins the data source's resource path and a templates folder with backslashes, then
        /// appends the file name as given.
        /// </summary>
        public string GetFullTemplatePath(string filename)
        {
            return ProviderAccess.SystemPropertyProvider.GetResourcePath(_session.DataSourceName) + @"\templates\" + filename;
        }

        /// <summary>
        /// A template counts as 2.0 only if it contains &lt;&lt;rp-2.0&gt;&gt; somewhere, in any
        /// letter case. Every other template, including an empty one, counts as old style.
        /// </summary>
        private bool isReportManagerOldStyleTemplate(string template)
        {
            if (template.IndexOf("<<rp-2.0>>", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Set by template macros. A non-empty DocumentTypeName turns storing on,
        /// DocumentAttributeName names the object attribute holding the document ID, and
        /// StoreAsRevision asks for that document to be revised.
        /// </summary>
        internal string DocumentTypeName { get; set; }

        internal string DocumentAttributeName { get; set; }

        internal string DocumentIDPropertyName { get; set; }

        internal bool StoreAsRevision { get; set; }

        internal bool AttachToObject { get; set; }

        internal long DocumentID { get; set; }

        StringBuilder _attachmentList;
        string _mimeMarker;
        PositionUnits _positionUnits;

        /// <summary>
        /// Returns the comma-separated IDs added through AddDocumentAttachmentByID, or an empty
        /// string when none were added.
        /// </summary>
        public string GetAttachmentList()
        {
            if (_attachmentList == null) return "";
            return _attachmentList.ToString();
        }


        /// <summary>
        /// Monitor of longs as objects - which means we will assume that if they
        /// are not long, we will try to cast it and throw an exception if unable.
        /// A call to object.ToString will be equivalent to calling Convert.ToInt64.
        /// </summary>
        /// <param name="id"></param>
        internal void AddDocumentAttachmentByID(object id)
        {
            // The separator goes before every ID except the first, so adding 12 and then the
            // string 34 gives 12,34.
            if (_attachmentList == null)
            {
                _attachmentList = new StringBuilder(255);
            }
            else
            {
                _attachmentList.Append(',');
            }
            _attachmentList.Append(Convert.ToInt64(id));
        }

        /// <summary>
        /// Looks up the document type by name. When revision is requested with an attribute name
        /// and a source object, it reads the existing document ID from that attribute; an
        /// unparsable value leaves the ID at 0, which publishes a new document. When the returned
        /// ID differs from the one read, the new ID is written into the attribute through the
        /// object service. Without an attribute name, the document is attached to the object
        /// instead.
        /// </summary>
        private long StoreResultsInOnBase(string docContent,
                                                 string docTypeName,
                                                 IObject sourceObject,
                                                 string docAttrName,
                                                 bool reviseExisting = false)
        {
            long docId = 0;

            IDocumentType docType = docTypeFromName(docTypeName);

            if (reviseExisting &&
                StringUtils.IsNotNullOrEmpty(docAttrName) &&
                sourceObject != null)
            {
                Int64.TryParse(sourceObject.GetAttributeValueBy(docAttrName, false), out docId);
            }

            long newDocID = StoreResultsInOnBase(docContent, docType, docId, null);
            // A successful revision returns the same ID, so nothing is written back. Any newly
            // published document, including a first store from ID 0, reaches this branch.
            if (newDocID != docId)
            {
                // The revise failed and we should store the new document ID instead
                if (!StringUtils.IsNullOrEmpty(docAttrName) &&
                    sourceObject != null)
                {
                    IAttribute attrToSetDocID = sourceObject.Class.Attributes.Find(docAttrName);

                    AttributeValueList attrVals = new AttributeValueList();
                    attrVals.Add(AttributeValue.CreateAttributeValue(Session, attrToSetDocID, newDocID, null));
                    _dataObjectHelper.ServiceAccess.ObjectService.UpdateObject(Session, sourceObject.Class, sourceObject, attrVals, StoreObjectOptions.ReturnIDOnly);
                }
                else if (sourceObject != null)
                {
                    sourceObject.AttachDocument(newDocID);
                }
            }

            return newDocID;

        }

        private IDocumentType docTypeFromName(string docTypeName)
        {
            // Searches the session's document type list by name and passes the result on as is.
            return _dataObjectHelper.CoreProviderAccess.DocumentTypeProvider.GetDocumentTypes(Session).Find(docTypeName);
        }

        /// <summary>
        /// Picks a file type and extension, builds page data from the text, and publishes it as a
        /// revision of storeAsDocID or as a new document, returning the resulting ID. A forced file
        /// type wins and leaves the extension empty. PDF and Word output styles pick their own file
        /// type. Any other output picks by Style, keeping the lookup made before the switch when
        /// Style is none of the four listed.
        /// </summary>
        private long StoreResultsInOnBase(string docContent,
                                                 Meldanix.IDocumentType documentType,
                                                 long storeAsDocID = 0,
                                                 IFileType forcedFileType = null)
        {
            string ext = "";
            IFileTypeProvider ftp = this.CoreProviderAccess.FileTypeProvider;
            IFileType fileType = null;

            bool convertToBytes = false;
            if (forcedFileType != null)
            {
                // if the caller tells us what file type to use, we use that - otherwise we use HTML
                fileType = forcedFileType;
            }
            else if (OutputStyle == ReportStyle.AdobePDF)
            {

                fileType = ftp.GetFileType(Session.DataSourceName, 16);
                ext = "pdf";
                convertToBytes = true;
            }
            else if (OutputStyle == ReportStyle.MicrosoftWord)
            {
                fileType = ftp.GetFileType(Session.DataSourceName, 12);
                ext = "docx";
                convertToBytes = true;
            }
            else
            {
                fileType = ftp.GetFileType(Session.DataSourceName, 1);
                switch (Style)
                {
                    case ReportStyle.HTML:
                        fileType = ftp.GetFileType(Session.DataSourceName, 17);
                        ext = "html";
                        break;
                    case ReportStyle.RTF:
                        fileType = ftp.GetFileType(Session.DataSourceName, 15);
                        ext = "rtf";
                        break;
                    case ReportStyle.Text:
                        fileType = ftp.GetFileType(Session.DataSourceName, 1);
                        ext = "txt";
                        break;
                    case ReportStyle.Image:
                        fileType = ftp.GetFileType(Session.DataSourceName, 2);
                        ext = "tif";
                        break;
                }
            }

            IPageDataProvider pdp = this.CoreProviderAccess.PageDataProvider;
            IPageData pd = null;
            // Converted PDF or Word output is held as text built by fromStream, so it becomes
            // bytes again through FormatConverter.UTF8StringAsByteArray. Markup output is simply
            // encoded as UTF-8.
            if (convertToBytes)
            {
                pd = pdp.CreatePageDataOnBytes(FormatConverter.UTF8StringAsByteArray(docContent), ext);
            }
            else
           {
               pd = pdp.CreatePageDataOnBytes(UTF8Encoding.UTF8.GetBytes(docContent), ext);  //Makes use of a UTF-8 encoding
            }

            // The page data is disposed once publishing returns.
            using (pd)
            {
                IDocument forwardLoadedDoc = storeAsDocID == 0 ? null :
                    CoreProviderAccess.DocumentProvider.GetDocument(Session, storeAsDocID);

                IDocument existingDoc;
                // A revision is made only when storeAsDocID is non-zero and the loaded document's
                // type is revisable. Otherwise a new document is published, and the caller sees a
                // different ID.
                if (forwardLoadedDoc != null &&
                    forwardLoadedDoc.DocumentType.Options.Revisable)
                {
                    
                    existingDoc = LegacyWorkView.ReportProcessor_PublishAsRevision(this, pd, fileType, forwardLoadedDoc, documentType);
                }
                else
                {
                    existingDoc = LegacyWorkView.ReportProcessor_PublishAsNew(this, pd, fileType, documentType);
                }

               
                return ((ICoreObjectIndexedById)existingDoc).ID;

            }
        }

        /// <summary>
        /// Registers a new map under the trimmed name, so ' Totals' and 'Totals' collide. A
        /// duplicate name throws from Dictionary.Add.
        /// </summary>
        internal AggregateNameValueMap CreateAggregateNameValueMap(string name)
        {
            AggregateNameValueMap avMap = new AggregateNameValueMap(AttributeType.Unknown);
            _mapNameToValueMap.Add( name.Trim(), avMap);
            
            return avMap;
        }

        Dictionary<string, AggregateNameValueMap> _mapNameToValueMap = new Dictionary<string, AggregateNameValueMap>();
        Dictionary<string, CreateFilterBlock> _mapNameToCreateFilterBlock = new Dictionary<string, CreateFilterBlock>();
        Dictionary<string, TemplateBlock> _mapNameToTemplateBlock = new Dictionary<string, TemplateBlock>();
        Dictionary<string, PagePosition> _mapNameToPosition = new Dictionary<string, PagePosition>();

        /// <summary>
        /// Returns null rather than throwing when no map exists under the trimmed name.
        /// </summary>
        internal AggregateNameValueMap GetAggregateNameValueMap(string name)
        {
            AggregateNameValueMap avMap = null;
            _mapNameToValueMap.TryGetValue(name.Trim(), out avMap);
            return avMap;
        }

        /// <summary>
        /// Records where a placeholder was written. The offset must refer to the builder that is
        /// later passed to ReplaceOnDemandToken.
        /// </summary>
        internal void AddReplaceOnDemandToken(long offset, string token)
        {
            _listOffetToReplaceOnDemandTokens.Add(new KeyValuePair<long, string>((long)offset, token));
        }

        /// <summary>
        /// Replaces every recorded occurrence of token in sb with value, drops those entries, and
        /// returns how many were replaced. A running offset keeps later positions right. For
        /// example, with &lt;&lt;A&gt;&gt; (5 characters) at 10 and &lt;&lt;B&gt;&gt; at 50,
        /// replacing &lt;&lt;A&gt;&gt; with 123 shifts by -2, so the &lt;&lt;B&gt;&gt; entry is
        /// kept as 48.
        /// </summary>
        internal long ReplaceOnDemandToken(StringBuilder sb, string token, string value)
        {
            long replacementCount = 0;
            List<KeyValuePair<long, string>> newList = new List<KeyValuePair<long, string>>();

            int offset = 0;
            foreach (KeyValuePair<long, string> kvp in _listOffetToReplaceOnDemandTokens)
            {
                int foundStringOffset = (int)kvp.Key + offset;

                if (kvp.Value == token)
                {
                    sb.Remove(foundStringOffset, token.Length);
                    sb.Insert(foundStringOffset, value);

                    offset += (value.Length - token.Length);

                    ++replacementCount;
                }
                else
                {
                    // Skip adding offsets of previous replacements
                    if (offset == 0)
                    {
                        newList.Add(kvp);
                    }
                    else
                    {
                        newList.Add(new KeyValuePair<long, string>(foundStringOffset, kvp.Value));
                    }
                }
            }

            _listOffetToReplaceOnDemandTokens = newList;
            return replacementCount;
        }

        internal void AddDynamicFilter(string name, CreateFilterBlock source)
        {
            // Registering the same name again replaces the earlier filter block.
            _mapNameToCreateFilterBlock[name] = source;
        }


        internal bool DynamicQueryExists(string name)
        {
            return _mapNameToCreateFilterBlock.ContainsKey(name);
        }


        /// <summary>
        /// Builds the query from the named CreateFilterBlock against sourceObject, so one
        /// definition can yield a different query per object. An unknown name throws.
        /// </summary>
        internal IFilterQuery CreateDynamicFilterQuery(string name, object sourceObject)
        {
            CreateFilterBlock creq = null;
            if (!_mapNameToCreateFilterBlock.TryGetValue(name, out creq))
            {
                throw new Exception("Dynamic filter does not exists: " + name);
            }

            return creq.GetFilterQuery(sourceObject);
        }


        internal void AddNamedTemplateBlock(string name, TemplateBlock block)
        {
            // Unlike dynamic filters, a second block with the same name throws from
            // Dictionary.Add.
            _mapNameToTemplateBlock.Add(name, block);
        }


        internal TemplateBlock GetTemplateByName(string name)
        {
            TemplateBlock tb = null;
            if (!_mapNameToTemplateBlock.TryGetValue(name, out tb))
            {
                throw new Exception("Named report template block not found: " + name);
            }
            return tb;
        }

        /// <summary>
        /// Runs a named block against the given object, writing into whichever builder is current,
        /// including a keep-together buffer.
        /// </summary>
        internal void ExecuteTemplateByName(string name, object sourceObject)
        {
            var tb = GetTemplateByName(name);
            tb.Execute(sourceObject);
        }

        /// <summary>
        /// Parses the template only to read its prompt definitions, without executing it. Returns
        /// null for old-style templates and for templates with no prompts block; otherwise returns
        /// the elements of the first prompts block.
        /// </summary>
        internal ReportableItemList GetPrompts(string template)
        {
            if (isReportManagerOldStyleTemplate(template))
            {
                return null;
            }

            TemplateBlock tblock = new TemplateBlock(_dataObjectHelper.MacroStringManagerFactory, this);
            tblock.Load(template);

            // Load the prompts (so should be able to:
            // x = Prompt.Prompt_7(report:"Date Range Rep");
            TemplateBlockList promptBlockList = tblock.GetComponentsOfType(MacroType.Prompts);
            if (promptBlockList.Count == 0)
            {
                return null;
            }
            return (promptBlockList[0] as PromptsBlock).ToElementList();
        }


        /// <summary>
        /// Currently globalPromptData is a given, since the client app we are writing for
        /// requires the prompts to come first.
        /// </summary>
        internal void SetPromptData(ReportableItemList promptData)
        {
            // Values are stored as their ToString text, whatever type the prompt item held.
            foreach (ReportableItem pitem in promptData)
            {
                // Each prompt adds a global variable. The variable is named from the
                // PropertyName text, and the PropertyValue text is then assigned as its value.
                string mackFlagName = pitem["PropertyName"].ToString();
                string mackFlagValue = pitem["PropertyValue"].ToString();

                Variable v = new Variable(mackFlagName);
                _globalVariableTemplateBlock.AddVariable(v);
                v.Value = mackFlagValue;
            }
        }


        /// <summary>
        /// Looks the name up in the global variable block, with the master reference object as the
        /// evaluation context.
        /// </summary>
        internal Variable GetVariable(string name, bool searchParent = false)
        {
            return _globalVariableTemplateBlock.GetVariable(_masterRefObject, name, false);
        }

        /// <summary>
        /// Reads the global block's own Variables dictionary directly and returns null when the
        /// name is absent.
        /// </summary>
        internal Variable GetGlobalVariable(string name)
        {
            Variable v = null;
            _globalVariableTemplateBlock.Variables.TryGetValue(name, out v);
            return v;
        }

        internal Variable AddVariable(Variable v)
        {
            _globalVariableTemplateBlock.AddVariable(v);

            return v;
        }

        /// <summary>
        /// Resolves one named value from whichever object type is being reported on: IObject
        /// attributes, view data columns, entity items, reportable items, XML nodes and documents
        /// each use their own lookup. Any failure other than NotImplementedException is logged, and
        /// the value becomes the placeholder &lt;&lt;metaName&gt;&gt; so the report still renders.
        /// </summary>
        internal string GetValue(object sourceObject, string metaName)
        {
            string retVal = "";

            try
            {
                if (sourceObject is IObject)
                {
                    retVal = (sourceObject as IObject).GetAttributeValueBy(metaName, true);
                }
                else if (sourceObject is IViewData)
                {
                    retVal = GetValueFromViewData(sourceObject as IViewData, metaName);
                }
                else if (sourceObject is Entity.EntityItem)
                {
                    object val = (sourceObject as Entity.EntityItem).GetValue(metaName);
                    retVal = val == null ? "" : val.ToString();
                }
                else if (sourceObject is ReportableItem)
                {
                    object val = (sourceObject as ReportableItem)[metaName];
                    retVal = val == null ? "" : val.ToString();
                }
                else if (sourceObject is System.Xml.XmlNode)
                {
                    System.Xml.XmlNode xnode = sourceObject as System.Xml.XmlNode;
                    // For XML nodes, @ means the node's inner text. Any other name is read as an
                    // attribute, and a missing attribute gives an empty string.
                    if (metaName == "@")
                    {
                        retVal = xnode.InnerText;
                    }
                    else
                    {
                        xnode = xnode.Attributes.GetNamedItem(metaName);
                        retVal = xnode == null ? "" : xnode.Value;
                    }
                }
                else if (sourceObject is IDocument)
                {
                    IDocument doc = sourceObject as IDocument;
                    // _name returns the document's localized name. Other names are metadata; a
                    // missing value throws here, and the catch below turns it into the
                    // placeholder.
                    if (metaName == "_name")
                    {
                        retVal = doc.NameLocalized;
                    }
                    else
                    {
                        object val = LegacyWorkView.Document_GetMetadataValue(doc, metaName);
                        if (val == null)
                        {
                            throw new Exception("Cannot resolve keyword " + metaName + " in current document");
                        }
                        retVal = val.ToString();
                    }
                }
                else
                {
                    // A null sourceObject fails on GetType before this exception is built, so it
                    // ends in the general catch and yields the placeholder.
                    throw new NotImplementedException("Source object passed to ReportProcessor.GetValue has not been implemented: " + sourceObject.GetType().Name);
                }

            }
            catch (NotImplementedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                retVal = "<<" + metaName + ">>";
                Meldanix.Logging.ErrorViewerWriter.Write(ex);
            }

            return retVal;
        }

        /// <summary>
        /// Prefers the value already in the view's result row. When that value is null and the
        /// column is absent, the whole object is loaded and asked for the attribute, with a warning
        /// logged unless the object was already loaded. When the column exists but holds null, the
        /// result is an empty string.
        /// </summary>
        internal string GetValueFromViewData(IViewData viewData, string metaName)
        {
            // Given a view field name, first try to get the column from the SQL
            // language, if that fails, try to fetch from the object if we have 
            // it in memory, otherwise fetch the object and then return the value
            string retVal = "";

            object val = viewData.GetFieldValueBy(metaName);
            if (val == null)
            {
                if (!viewData.ContainsColumn(metaName) )
                {
                    // No sense bothering to complain if the object has not been resolved
                    //  - just resolve the object below.
                    if (!viewData.ObjectHasBeenResolved)
                    {
                        ErrorViewerWriter.Write((int)ErrorSeverity.Warning, "WARNING: Filter results does NOT contain value for \"" + metaName + "\". A query must be executed to resolve this value (inefficiency detected).", Microsoft.Extensions.Logging.LogLevel.Error);
                    }

                    // we don't have either the metaName or the attribute id in the result
                    // for example:<<NewLine>> means there is no ^esid - we should be able to pass
                    // this down to lower levels  (visible attribute positions)
                    retVal = viewData.GetObject(GetObjectFlags.LoadObject).GetAttributeValueBy(metaName, true);
                }
            }
            else
            {
                retVal = val == null ? "" : val.ToString();

                //if we trip on a datetime string, remove the time and
                //report with a date only.
                if (retVal != "" &&
                    ProviderAccess.DottedAddressProvider.CreateDottedAddress(viewData.Session.DataSourceName, viewData.GetClass(), metaName).
                        GetLastAttribute().Type == AttributeType.DateTime)
                {
                    retVal = WorkViewUtility.RemoveTimeStampFromDateString(retVal);

                }

                IAttributeMask mask;
                // An enabled attribute mask is applied last, to the already date-trimmed text.
                if (TryGetMaskForAttribute(viewData.Session, viewData.GetClass(), metaName, out mask))
                {
                    retVal = mask.ApplyAttributeMaskToValue(viewData.Session, retVal);
                }
            }

            return retVal == null ? "" : retVal;
        }


        /// <summary>
        /// Parses the date with Convert.ToDateTime and files it under its calendar year; a second
        /// end for the same year throws from Dictionary.Add. A non-empty rule replaces any earlier
        /// rule, and an empty one leaves it in place.
        /// </summary>
        public void SetFiscalYearEnd(string yearEnds, string rule = null)
        {
            DateTime yearEnd = Convert.ToDateTime(yearEnds);

            if (_mapYearToEndOfFiscalYear == null)
            {
                _mapYearToEndOfFiscalYear = new Dictionary<long, DateTime>();
            }

            if (StringUtils.IsNotNullOrEmpty(rule))
            {
                _fiscalEndOfYearRule = rule;
            }
            _mapYearToEndOfFiscalYear.Add(yearEnd.Year, yearEnd);
        }

        /// <summary>
        /// Returns the stored end when one exists for year. Otherwise it copies the month and day
        /// of the first stored end into the requested year and, when a rule is set, moves that date
        /// to the rule's weekday. The derived date is then stored under year, so later calls reuse
        /// it.
        /// </summary>
        internal DateTime GetEndOfFiscalYear(long year)
        {
            KeyValuePair<long, DateTime> kvp = default(KeyValuePair<long, DateTime>);

            if (_mapYearToEndOfFiscalYear == null)
            {
                throw new Exception("No Fiscal Year has been set - cannot determine fiscal end of year");
            }

            DateTime yearEnd;
            if (!_mapYearToEndOfFiscalYear.TryGetValue(year, out yearEnd))
            {
                if (!_mapYearToEndOfFiscalYear.TryGetFirstItem(out kvp))
                {
                    throw new Exception("No Fiscal Year list seems to be empty - cannot determine fiscal end of year");
                }

                yearEnd = kvp.Value;
                // At this point we found a year end in a different year - we are going to assume that all the fiscal ends
                // are the same MM/DD - so we are going to make a new date with the known year end MM/DD, but the desired year

                if (StringUtils.IsNullOrEmpty(_fiscalEndOfYearRule))
                {
                    yearEnd = new DateTime((int)year, yearEnd.Month, yearEnd.Day);
                }
                else
                {
                    string dayOfWeekStr;

                    DayOfWeek requestedDayOfWeek = DayOfWeek.Friday;
                    long adjustDays = 0;

                    yearEnd = new DateTime((int)year, yearEnd.Month, yearEnd.Day);

                    //prefix day of week to allow customer to go from one day to nearest day +++|----
                    if (_fiscalEndOfYearRule[0] == '-' || _fiscalEndOfYearRule[0] == '+')
                    {
                        adjustDays = _fiscalEndOfYearRule[0] == '-' ? -1 : 1;
                        dayOfWeekStr = _fiscalEndOfYearRule.Substring(1);
                    }
                    else
                    {
                        dayOfWeekStr = _fiscalEndOfYearRule;
                    }

                    if (!Enum.TryParse(dayOfWeekStr, true, out requestedDayOfWeek))
                    {
                        throw new Exception("Cannot derive desired day of week for fiscal year end from lit: " + dayOfWeekStr);
                    }

                    if (yearEnd.DayOfWeek != requestedDayOfWeek)
                    {
                        // With no direction given, the nearer weekday is chosen from the enum
                        // difference. A Tuesday (2) aiming for Friday (5) has offset 3, which is
                        // under 4, so it steps forward three days. A Sunday (0) aiming for Friday
                        // has offset 5, so it steps back two days.
                        if (adjustDays == 0)
                        {
                            // no user specified direction - we are going to go in the close direction
                            long weekDayOffset = (long)requestedDayOfWeek - (long)yearEnd.DayOfWeek;
                            if (Math.Abs(weekDayOffset) < 4)
                            {
                                adjustDays = weekDayOffset > 0 ? 1 : -1;
                            }
                            else
                            {
                                adjustDays = weekDayOffset > 0 ? -1 : 1;
                            }
                        }

                        // At most six single-day steps are needed. The result can cross into a
                        // neighbouring calendar year while still being stored under year.
                        while (yearEnd.DayOfWeek != requestedDayOfWeek)
                        {
                            yearEnd = yearEnd.AddDays(adjustDays);
                        }
                    }
                }

                _mapYearToEndOfFiscalYear.Add(year, yearEnd);
            }


            return yearEnd;
        }


        /// <summary>
        /// Finds a class by plain name in this order: the processor's Application, then the
        /// applications of objectContext's class when it is an IObject, then every class in the
        /// session. A dotted name is split at the first dot into application and class. An
        /// application part starting with a digit is read as an application ID, otherwise as a
        /// name, and an unknown application throws.
        /// </summary>
        internal IClass ResolveClassFromName(object objectContext, string className)
        {
            IClass wvClass = null;

            int indexOfDot = className.IndexOf('.');
            if (indexOfDot == -1)
            {
                // There is no '.' in the string - we are just searching for this IClass by name
                if (Application != null)
                {
                    wvClass = Application.Classes.Find(className);
                }

                // see if we were calling from another object in the same app -  if so, we can check in its applications
                if (wvClass == null && objectContext != null)
                {
                    IClass sourceClass = null;

                    if (objectContext is IObject)
                    {
                        sourceClass = (objectContext as IObject).Class;
                    }

                    if (sourceClass != null)
                    {
                        foreach (IApplication a in sourceClass.Applications)
                        {
                            wvClass = a.Classes.Find(className);
                            if (wvClass != null) break;
                        }
                    }
                }

                if (wvClass == null)
                {
                    wvClass = ProviderAccess.ClassProvider.GetClasses(Session).Find(className);
                }

            }
            else
            {
                // The Class Name contains an app.classname - so we need to get the app and use it
                string appName = className.Substring(0, indexOfDot);
                string classNameWithoutApp = className.Substring(indexOfDot + 1);
                IApplication theApp = null;

                // Only the first character is checked, so a part like 12x passes this test and
                // then makes Convert.ToInt64 throw.
                if (char.IsDigit(appName[0]))
                {
                    theApp = ProviderAccess.ApplicationProvider.FromID(Session.DataSourceName, Convert.ToInt64(appName));
                }
                else
                {
                    theApp = ProviderAccess.ApplicationProvider.FromName(Session, appName);
                }

                if (theApp != null)
                {
                    wvClass = theApp.Classes.Find(classNameWithoutApp);
                }
                else
                {
                    throw new Exception("Application not found: " + appName + " from specification: " + className);
                }
            }

            return wvClass;
        }

        /// <summary>
        /// Creates the multipart boundary on first use from the Base64 form of the current time's
        /// text, wrapped in ===_ and _==, and reuses it afterwards. Once it exists,
        /// processTemplateData wraps the output as MIME.
        /// </summary>
        internal string GetMimeSectionMarker()
        {
            if (_mimeMarker == null)
            {
                DateTime timestamp = DateTime.Now;
                string b64Stamp = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(timestamp.ToString()));

                _mimeMarker = string.Format("===_{0}_==", b64Stamp);
            }
            return _mimeMarker;
        }

        /// <summary>
        /// Numbers image attachments so each Content-ID label within a run is distinct.
        /// </summary>
        internal long EMailAttachmentID { get; set; }

        /// <summary>
        /// While set, images are written inline as for ordinary output, even when ForEmail is true.
        /// </summary>
        internal bool InAnEMailAttachment { get; set; }

        internal long findEndOfEmailHeaderMacros(string template)
        {
            int offset = 0;
            while (template[offset] == '@')
            {
                offset = template.IndexOf('\n', offset) + 1;
            }
            return offset;     // this should be the start of the typical MIME content
        }

        internal bool UsingAbsolutePositioning { get; set; }
        /// <summary>
        /// A mutable X/Y pair in the current position units. The copy constructor lets saved named
        /// positions stay fixed while CurrentPosition moves.
        /// </summary>
        internal class PagePosition
        {
            internal PagePosition(decimal xPos = 0, decimal yPos = 0)
            {
                X = xPos;
                Y = yPos;
            }

            internal PagePosition(PagePosition pos)
            {
                X = pos.X;
                Y = pos.Y;
            }
            public decimal X;
            public decimal Y;
        }

        internal void SaveCurrentPosition(string name)
        {
            // Stores a copy under the name, replacing any earlier position with that name.
            _mapNameToPosition[name] = new PagePosition(CurrentPosition);
        }

        /// <summary>
        /// Copies the saved coordinates into CurrentPosition rather than replacing the object, so
        /// the saved entry stays unchanged. An unknown name returns false and leaves the position
        /// alone.
        /// </summary>
        internal bool GoToNamedPosition(string name)
        {
            PagePosition pos = null;
            if (!_mapNameToPosition.TryGetValue(name, out pos))
            {
                return false;
            }
            CurrentPosition.X = pos.X;
            CurrentPosition.Y = pos.Y;
            return true;
        }

        /// <summary>
        /// Adds the template offset to both axes and lifts Y by one text height. For example, y 2
        /// with offset 0.5 and text height 0.25 gives 2.25.
        /// </summary>
        internal void SetCurrentPosition(decimal x, decimal y)
        {
            CurrentPosition.X = x + PositionOffset.X;
            // Browsers like to start text at the top left corner - adjust for this
            CurrentPosition.Y = y + PositionOffset.Y - _textHeight;
        }

        internal void SetPositionOffset(decimal x, decimal y)
        {
            // Any offset, unit or text-height setting switches on absolute positioning for the
            // rest of the run.
            UsingAbsolutePositioning = true;
            PositionOffset.X = x;
            PositionOffset.Y = y;
        }

        internal void SetCurrentX(decimal x)
        {
            CurrentPosition.X = x + PositionOffset.X;
        }

        internal void SetCurrentY(decimal y)
        {
            // Browsers like to start text at the top left corner - adjust for this
            CurrentPosition.Y = y + PositionOffset.Y - _textHeight;
        }

        internal void SetPositionUnits(PositionUnits units)
        {
            UsingAbsolutePositioning = true;
            _positionUnits = units;
            // A unit outside the three listed leaves the CSS unit text unchanged, while
            // _positionUnits still takes the new value.
            switch (units)
            {
                case PositionUnits.Pixels:
                    _currentUnitsLit = "px";
                    break;
                case PositionUnits.Millimeters:
                    _currentUnitsLit = "mm";
                    break;
                case PositionUnits.Inches:
                    _currentUnitsLit = "in";
                    break;
            }
        }

        internal void SetTextHeight(decimal height)
        {
            UsingAbsolutePositioning = true;
            _textHeight = height;
        }

        internal void PositionForNewLine()
        {
            // Moves down one text height, so with no height set the position stays put.
            CurrentPosition.Y += _textHeight;
        }

        /// <summary>
        /// Treats text as an expression when any operator character appears outside double quotes.
        /// x-1 and (a) are expressions, "a+b" is not, and "a"+b is.
        /// </summary>
        internal static bool IsExpression(string source)
        {
            bool inQuote = false;

            foreach (char c in source)
            {
                if (c == '"')
                {
                    inQuote = !inQuote;
                }
                else if (!inQuote && operators.IndexOf(c) != -1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Characters IsExpression treats as operators. An opening parenthesis counts, a closing
        /// one does not.
        /// </summary>
        static string operators = "+-/*><=!&|^(";

        internal PagePosition PositionOffset { get; set; }

        string _currentUnitsLit = "in";

        internal PagePosition CurrentPosition { get; set; }

        internal string CurrentUnitsLit
        {
            get { return _currentUnitsLit; }
            set { _currentUnitsLit = value; }
        }
        /// <summary>
        /// Encodes the bitmap as PNG in memory and returns the Base64 text used by
        /// embedImageAsBase64String.
        /// </summary>
        internal string BitmapToString(Bitmap bm)
        {
            using (var ms = new MemoryStream())
            {
                bm.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        decimal _textHeight = 0.0m;

        /// <summary>
        /// For PDF or Word output the image is saved to a temp PNG and linked with a file URL,
        /// because the converter reads the HTML from a file; otherwise it is embedded as Base64.
        /// GetTempFileName already creates the base file, so both that path and the .png path are
        /// queued for deletion by cleanUpAfter.
        /// </summary>
        internal void InsertImageString(Bitmap bm, string altTitle, string cssClassName = "")
        {
            if (NeedToConvertEmbeddedImagesToLinks)
            {
                string tempBasePath = Path.GetTempFileName();
                _tempFileNames.Add(tempBasePath);
                string tempFilePath = tempBasePath + ".png";
                _tempFileNames.Add(tempFilePath);
                bm.Save(tempFilePath);

                sbCurrent.AppendLine(string.Format("<img src=\"file:///{0}\" alt=\"{1}\">", tempFilePath, altTitle));
                return;
            }

            embedImageAsBase64String(bm, altTitle, cssClassName);
        }


        /// <summary>
        /// Emits the PNG in one of three forms. For email outside an attachment, it becomes a MIME
        /// part in sbEmbeddedImages with a cid link in sbCurrent. With a CSS class name, it becomes
        /// a style rule whose background is a data URL. Otherwise it becomes an inline data URL img
        /// tag. Email takes precedence over a class name.
        /// </summary>
        private void embedImageAsBase64String(Bitmap bm, string altTitle, string cssClassName = "")
        {
            StringBuilder sbOutput = null;

            string imageContent = BitmapToString(bm);
            bool inEMail = false;
            bool forCSSStyle = false;

            if (ForEmail && !InAnEMailAttachment)
            {
                inEMail = true;
                sbOutput = this.sbEmbeddedImages;
            }
            else if (StringUtils.IsNotNullOrEmpty(cssClassName))
            {
                forCSSStyle = true;
                sbOutput = new StringBuilder(2000);
            }
            else
            {
                sbOutput = sbCurrent;
            }

            string attachmentLabel = "";
            if (forCSSStyle)
            {
                sbOutput.Append(
      @"<style type=""text/css"">
." + cssClassName +
    @"
{
    width: " + bm.Width.ToString() + @"px;
    height: " + bm.Height.ToString() + @"px;
    background-repeat: no-repeat;
    background-image: url(data:image/png;base64,");

                sbOutput.Append(imageContent);

                sbOutput.AppendLine(");");
                sbOutput.AppendLine(
    @"}
</style>");

                sbCurrent.Append(sbOutput.ToString());
                return;
            }
            else if (!inEMail)
            {
                sbOutput.AppendLine(@"<img src=""data:image/png;base64,");
            }
            else
            {
                DateTime timestamp = DateTime.Now;
                string b64Stamp = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(timestamp.ToString()));
                // The label joins the Base64 time stamp and the running attachment number, and the
                // number advances so the next image gets a different label.
                attachmentLabel = b64Stamp + "-" + EMailAttachmentID.ToString() + "@report.net";
                EMailAttachmentID++;

                sbOutput.Append("\r\n\r\n--" + GetMimeSectionMarker() + "\r\n");
                sbOutput.Append("Content-ID: <" + attachmentLabel + ">\r\n");
                sbOutput.Append("Content-Type: image/png\r\n");
                sbOutput.Append("Content-Transfer-Encoding: base64\r\n\r\n");

                // In email mode only the cid reference goes into the HTML. The Base64 lines below
                // go into the separate image part.
                sbCurrent.Append("<img src=\"cid:" + attachmentLabel);
            }

            // Format so when read manually, it looks like a base64 image
            const int MacMinimumLineLength = 80;

            int length = MacMinimumLineLength;
            int index = 0;

            // The Base64 text is split into 80-character lines. For example, 200 characters give
            // two full lines and a final 40 characters with no line break.
            while (index < imageContent.Length)
            {
                if ((index + length) > imageContent.Length)
                {
                    string halfString = imageContent.Substring(index, imageContent.Length - index);
                    sbOutput.Append(halfString);
                }
                else
                {
                    sbOutput.AppendLine(imageContent.Substring(index, MacMinimumLineLength));
                }
                index += MacMinimumLineLength;
            }

            // Closes the src attribute and the img tag in sbCurrent for both the email and the
            // inline forms.
            sbCurrent.AppendLine("\"\n" +
                                  "alt=\"" + altTitle + "\" />");
        }

        #region Caching

        /// <summary>
        /// The AttributeMask cache
        /// </summary>
        private static Dictionary<string, IAttributeMask> _mapKeyToAttributeMask = new Dictionary<string, IAttributeMask>();

        /// <summary>
        /// Retrieves the AttributeMask for this attribute from the cache if it exists, 
        /// otherwise pulls it from the database and adds it to the cache. 
        /// </summary>
        /// <param name="session">A session object</param>
        /// <param name="wvClass">An IClass object</param>
        /// <param name="metaName">A meta-name</param>
        /// <param name="maskToApply">out param.  If an attribute mask exists for this attribute, this param will be 
        /// set to that mask.</param>
        /// <returns>true if there exists an AttributeMask, false if not</returns>
        private bool TryGetMaskForAttribute(Meldanix.ISession session, IClass wvClass, string metaName, out IAttributeMask maskToApply)
        {
            IAttributeMask mask = null;

            // The cache key joins data source, class ID and meta name, such as DS-42-Amount. The
            // cache is static, so every processor shares it.
            string key = session.DataSourceName + "-" + ((ICoreObjectIndexedById)wvClass).ID + "-" + metaName;

            // check to see if we've already done the work for this class/table/metaname
            bool found;
            // The lock covers only dictionary access. Two callers that miss at once may both query
            // the provider, and the later write stores the same result.
            lock (_mapKeyToAttributeMask)
            {
                found = _mapKeyToAttributeMask.TryGetValue(key, out mask);
            }
            if (!found)
            {
                // cached version doesn't exist, so fetch it from the database
                // assuming that it doesn't mean it doesn't exist.
                // PERFORMANCE: This could be an issue, since we will never query it again...
                IAttribute attr = ProviderAccess.DottedAddressProvider.CreateDottedAddress(session, wvClass, metaName).GetLastAttribute();

                // No mask is fetched for an attribute without a mask ID or with the
                // manager-disabled flag. The null result is cached as well, so such attributes are
                // not looked up again.
                if (attr.AttributeMaskId != 0 &&
                    (attr.MaskFlags & AttributeMaskFlags.ManagerDisabled) == 0)
                {
                    // get this mask from the provider
                    mask = ProviderAccess.AttributeMaskProvider.FromID(session.DataSourceName, attr.AttributeMaskId);
                }

                lock (_mapKeyToAttributeMask)
                {
                    _mapKeyToAttributeMask[key] = mask;
                }
            }

            maskToApply = mask;
            return maskToApply != null;
        }

        /// <summary>
        /// Macro types grouped as filter-setting macros. The array is static, so every user shares
        /// the same instance.
        /// </summary>
        internal static MacroType[] FilterSettingsMacroTypes =
            new MacroType[] { MacroType.CreateFilter, 
                              MacroType.Filter, 
                              MacroType.FormattedFilter,
                              MacroType.IterateObjectHistory,
                              MacroType.IterateEventLog,
                              MacroType.FilterAsChart };


        #endregion Caching

    }
}
