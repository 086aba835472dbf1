namespace Meldanix.Core.HTML
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Text;

  using Meldanix.Common;
  using Meldanix.Common.Core;
  using Meldanix.Common.Core.Forms;
  using Meldanix.Common.Core.Keywords;
  using Meldanix.Common.Forms;
  using Meldanix.Core.License;
  using Meldanix.Core.PlatformRuntimeServicesExtensions;
  using Meldanix.Core.PlatterManagement;
  using Meldanix.Drawing;
  using Meldanix.Keywords;
  using Meldanix.Types;
  using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
  using Guard = Meldanix.Common.Guard;
  using Factory = Meldanix.Core.PlatterManagement.Factory;

  /// <summary>
  /// The storage handler used to save electronic forms on all displaytypes except for JSON 
  /// </summary>
  /// 
  /// <remarks>
  /// This storage handler supports the old way that electronic forms are handled when
  /// older applications such as Bap/Web were used.  
  /// 
  /// This will follow the old behaviors, for saving, keywords & storing the form
  /// in a supported filetype.  
  /// 
  /// For data validation, form integration and other newer features see the 
  /// appropriate StorageHandlers and their documentation.
  /// 
  /// </remarks>
  internal class HTMLFormStorageHandler : StorageHandler
  {
    /// <summary>
    /// The list of filetypes that are invalid for html.
    /// </summary>
    private static HashSet<ImageFileType> _invalidFileFormats;
    private readonly Object lockobj = new Object();

    /// <summary>
    /// Initializes a new instance of the <see cref="HTMLFormStorageHandler"/> class.
    /// </summary>
    /// <param name="session">
    /// The user's session.
    /// </param>
    public HTMLFormStorageHandler(Session session)
      : base(session)
    {
    }

    /// <summary>
    /// Gets the default extension string for this StorageHandler
    /// </summary>
    protected internal override string DefaultExtensionString
    {
      get
      {
        return ExtensionString.htm;
      }
    }

    /// <summary>
    /// Gets the list of filetypes that this filetype is not compatible with.
    /// </summary>
    protected override HashSet<ImageFileType> invalidFileFormats
    {
      get
      {
        if (HTMLFormStorageHandler._invalidFileFormats == null)
        {
          lock (this.lockobj)
          {
            if (HTMLFormStorageHandler._invalidFileFormats == null)
            {
              var formats = new HashSet<ImageFileType>(Enum.GetValues(typeof(ImageFileType)).Cast<ImageFileType>());
              formats.Remove(ImageFileType.HTML);
              formats.Remove(ImageFileType.OB10ESF);
              formats.Remove(ImageFileType.Unicode);
              HTMLFormStorageHandler._invalidFileFormats = formats;
            }
          }
        }
        return HTMLFormStorageHandler._invalidFileFormats;
      }
    }

    /// <summary>
    /// Creates the pages for the electronic form, with the form properties
    /// </summary>
    /// <param name="pageDataList">The page data of the forms</param>
    /// <param name="props">The properties of the EForm</param>
    /// <returns>A RenditionPage list containing only the 'form' on one page</returns>
    protected internal override DocumentPageList CreatePages(
      PageDataList pageDataList, DocumentStorageProperties props)
    {
      this.verifyPageData(pageDataList, props);

      var fileType = props.SystemProperties.FileType;
      if (fileType.DisplayType == DisplayType.OB10JSON)
      {
        LicenseManager.GetLicenseManager(this._session.DataSourceName).AcquireServerLicense(
          this._session, ServerProductCode.OBEFORMSRENDITION);
      }

      if (pageDataList.Count != 1)
      {
        throw new InvalidOperationException("This storage handler does not support multiple page datas");
      }

      DocumentPage rp = null;
      if (!fileType.UsesPhysicalFile)
      {
        rp = new CoreDocumentPage(this._session);
        rp.FileTypeID = fileType.ID;
      }
      else
      {
        var pageData = pageDataList[0];
        if (pageData.Stream.Length == 0)
        {
          pageData.Dispose();
          // if the form is empty, initialize it with a blank eform
          var form = ElectronicForm.GetElectronicFormRevision(
            this._session, props.DocumentProperties.DocumentType, 0, props.DocumentProperties.DocumentType.RevisionID, 0);
          pageData = HTMLServices.CreateFormFieldData(this._session, props.DocumentProperties.DocumentType, form.TemplateRendition.TextEncoding).CreatePageData(this._session.DataSourceName);
          pageDataList[0] = pageData;
        }

        long diskgroupId = GetDiskgroupIDForStorage(this._session, props);
          
        var pageStorage = Factory.GetArchival(this._session).CopyPageToDiskgroup(
          diskgroupId, pageData, fileType, props.DocumentProperties.TextEncoding);

        if (DataSourceManager.Get(this._session.DataSourceName).UseUnicode
            && fileType.DisplayType == DisplayType.OB10JSON)
        {
          pageStorage = pageStorage.WithEncoding(Encoding.UTF8);
        }
        if (fileType.DisplayType == DisplayType.OB8x11FormsWeb
          && !DataSourceManager.Get(this._session.DataSourceName).UseUnicode)
        {
          // OBAL Forms Web converts the string into ints for kwtype 59, so it is ANSI. 
          // This will correctly use the ANSI filetype, and not the UTF because the UTF filetype does not
          // support Unicode, but is internally UTF8 with no BOM
          if (pageStorage.TextEncoding == Encoding.UTF8
              || pageStorage.TextEncoding == Encoding.Unicode)
          {
            fileType = FileType.FromID(this._session.DataSourceName, FileTypes.OB8x11FormsWebOBAL);
          }
        }

        rp = CoreDocumentPage.Create(
          this._session,
          0,
          pageStorage.Length,
          pageStorage.DiskgroupId,
          pageStorage.LogicalPlatterId,
          0,
          pageStorage.RelativePath,
          props.BatchProperties.BatchID,
          props.BatchProperties.BatchID != 0 ? PageCreation.UseExistingLPID : PageCreation.None,
          fileType,
          pageStorage.TextEncoding);
      }
      
      checkStoreAsReadOnlyHtml(props, rp);

      DocumentPageList rpl = new DocumentPageList();
      using (rpl.WritableContext())
      {
        rpl.Add(rp);
      }

      return rpl;
    }

    /// <summary>
    /// Migrates the pages for the electronic form, with the form properties
    /// </summary>
    /// <param name="pageDataList">The page data of the forms</param>
    /// <param name="props">The properties of the EForm</param>
    /// <returns>A DocumentPageList holding the existing rendition pages</returns>
    protected internal override DocumentPageList MigratePages(
      PageDataList pageDataList, DocumentStorageProperties props)
    {
      DocumentPageList pages = new DocumentPageList();
      using (pages.WritableContext())
      {
        foreach (DocumentPage page in props.DocumentProperties.Rendition.Pages)
        {
          checkStoreAsReadOnlyHtml(props, page);

          pages.Add(page);
        }
      }
      return pages;
    }


    /// <summary>
    /// Gets the keywords associated with the EForm
    /// </summary>
    /// <param name="documentType">the type of the document</param>
    /// <param name="pageDataList">The page data of the forms</param>
    /// <param name="fileType">The filetype the form is to be stored as</param>
    /// <param name="props">The properties of the EForm</param>
    /// <returns>A populated keyword record list</returns>
    /// <exception cref="ArgumentNullException">thrown if FileType is null</exception>
    protected internal override KeywordRecordList GetKeywords(
        DocumentType documentType, PageDataList pageDataList, FileType fileType, DocumentStorageProperties props)
    {
      var keywordRecords = props.KeywordProperties.KeywordRecords;
      if (keywordRecords == null)
      {
        if (props.KeywordProperties.Keywords == null)
        {
          keywordRecords = new KeywordRecordList();
        }
        else
        {
          keywordRecords = KeywordRecord.CreateRecordListFromKeywordListDoNotFillRecordsWithBlankKeywords((Session)this._session, documentType, props.KeywordProperties.Keywords);
        }
      }

      Guard.VerifyArgumentNotNull(fileType, "FileType");

      if (props.KeywordProperties.ProcessKeywords)
      {
        // The eform from the old connectors keywords, rather than 0-doctype revision1
        if (fileType.DisplayType == DisplayType.OB10JSON || fileType.DisplayType == DisplayType.OBWebForm)
        {
          if (props.KeywordProperties.ProcessPostDataKeywords)
          {
            var encoding = DataSourceManager.Get(this._session.DataSourceName).UseUnicode
                             ? System.Text.Encoding.UTF8
                             : System.Text.Encoding.Default;
            PostData endUserPostData = PostData.FromStreamWithEncoding(
              pageDataList[0].Stream, encoding);
            GetPageProperties pageProperties = new GetPageProperties();
            HTMLServices.GetKeywordRecordsFromPostData(this._session, endUserPostData, documentType, pageProperties, keywordRecords);

            // if the document was new, fill in the auto incrementing keywords
            if (props.DocumentProperties.Document == null
                || props.DocumentProperties.Document.IsNew)
            {
              fillAutoIncrementKeywords(this._session, documentType, keywordRecords);
            }
            else if (props.KeywordProperties.ValidateHashedEFormData)
            {
              // strip the hidden value from the end user keyword posted values before validation 
              string uuid = endUserPostData.GetFirstValue(
                "OBProperty_UUID");
              endUserPostData.RemoveField("OBProperty_UUID");
              
              var stateStore = PlatformRuntimeServices.PlatformRuntimeServicesFactory.Instance.GetServices(this._session.AsAuthContext()).StateStore;

              var hashKeywordCache = new HashedKeywordDataCache(this._session, stateStore);

              if (!hashKeywordCache.ValidateKeywordData(uuid, documentType, keywordRecords))
              {
                throw new InvalidOperationException(
                  string.Format(
                    "Attempted to modify a read-only keyword on document #{0}, failed to validate the posted values for UUID: {1}",
                    props.DocumentProperties.Document.ID,
                    uuid));
              }
            }
          }
        }
      }

      return keywordRecords;
    }

    /// <summary>
    /// Checks the properties for StorageAsReadOnlyHTML and updates the page if it is 
    /// set.
    /// </summary>
    /// <param name="props">The storage properties. Assumed to not be null.</param>
    /// <param name="documentPage">The page that was created. Assumed to not be null.</param>
    /// <remarks>
    /// Since it is internal the methods that call this have already checked that it 
    /// is not null, however this is added to improve the safety of the internal component.
    /// 
    /// The StoreAsReadOnlyHTML boolean is set within the document connector.  In the original
    /// code it had to be called with the flag and then remember to reset it with the other
    /// parameter.  She is much more explicit in what she can do, and I have included a brief
    /// overview of the process that would have been followed in the DocumentConnector function.
    /// </remarks>
    private static void checkStoreAsReadOnlyHtml(DocumentStorageProperties props, DocumentPage documentPage)
    {
      if (props.DocumentProperties.StoreAsReadOnlyHTML)
      {
        var core = documentPage as CoreDocumentPage;
        if (core != null)
        {
          // from EformConnector.CheckStoreAsReadOnlyHtml()
          // may be OBWhtml if they want to add it to the APPROVE form
          // type and the Unicode filetype 
          if (props.DocumentProperties.TextEncoding == Encoding.UTF8
              || props.DocumentProperties.TextEncoding == Encoding.Unicode)
          {
            core.FileTypeID = (long)FileTypes.OB8x11FormsWebOBAL;
          }
          else
          {
            core.FileTypeID = (long)FileTypes.OBApprv1Web;
          }

          core.SetReadOnlyHtml();
        }
        else
        {
          throw new InvalidOperationException("HTML page should be a CoreDocumentPage");
        }
      }
    }

    /// <summary>
    /// Fills the auto increment keywords.
    /// </summary>
    /// <param name="session">
    /// The session.
    /// </param>
    /// <param name="docType">
    /// The document type.
    /// </param>
    /// <param name="keywordRecords">
    /// The keyword records.
    /// </param>
    private void fillAutoIncrementKeywords(
      Session session, DocumentType docType, KeywordRecordList keywordRecords)
    {
      var records =
        from krt in docType.KeywordRecordTypes.ToArray()
        join KeywordRecord rec in keywordRecords on krt equals
          rec.KeywordRecordType into krTypes
        from d in krTypes.DefaultIfEmpty()
        let isNew = d == null
        let kr = d ?? krt.CreateKeywordRecord(session)
        select new
                 {
                    kr, 
                    isNew, 
                    keywordTypetoValues = kr.KeywordRecordType.KeywordTypes.ToArray().Where(kt => kt.IsAutoIncrement).Select(kt => new { keywordType = kt, keyword = kr.Keywords.GetKeywordsOfType(kt).FirstOrDefault<Meldanix.Common.Core.Keywords.Keyword>() })
                 };

      // Fill in the AIK's
      foreach (var r in records)
      {
        bool anyKeywordAdded = false;
        foreach (var ktv in r.keywordTypetoValues)
        {
          if (ktv.keyword == null || ktv.keyword.IsBlank)
          {
            var k = AutoIncrementKeywordManager.GetNextKeyword(session, ktv.keywordType);

            r.kr.AddKeyword(k);
            anyKeywordAdded = true;
          }
        }
        if (r.isNew && anyKeywordAdded)
        {
          keywordRecords.Add(r.kr);
        }
      }
    }

    protected internal override Boolean UpdateDocument(
      Document document,
      DocumentPageList pages,
      DocumentStorageProperties props,
      Boolean updateExistingPage)
    {
      if (updateExistingPage)
      {
        this.UpdateExistingDocumentPages(document, pages, props);
      }

      if (props.KeywordProperties.ProcessKeywords)
      {
        KeywordTypeList types = null;
        ElectronicForm form = ElectronicForm.GetElectronicFormRevision(
          this._session, document, document.Institution);
        if (form != null)
        {
          using (Stream templateStream = form.TemplateStream)
          {
            types = HTMLUtil.GetKeywordTypesForHtmlForm(
              this._session.DataSourceName, templateStream, HtmlControlType.CheckBox);
          }
        }

        KeywordRecordUtility.MergeAndReplaceKeywordRecordsOnContainerSetKeywordsOnContainerToBlankIfPresentInKeywordTypeList(
          document, props.KeywordProperties.KeywordRecords, types);
      }

      return true;
    }
  }
}
