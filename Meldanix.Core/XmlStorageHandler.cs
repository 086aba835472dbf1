/*
 * Stores a single XML page and records an XML document row for it. Setup keeps the XML format ID
 * from the system properties and a flag mask built by scanning the one page stream for an InfoPath
 * processing instruction. CreatePages copies the page data to a disk group, while MigratePages
 * reuses the stored location of the rendition's first page. Either way the result is a one-page
 * list. FinishArchival then saves an xmldocument record from those two fields for the computed
 * revision, so Setup must run first.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Core.PlatterManagement;
using FenteLor;
using Encoding = System.Text.Encoding;

namespace Meldanix.Core
{
  internal class XmlStorageHandler : StorageHandler
  {
    private enum XmlFlags : long
    {
      InfoPath = 0x01
    }

    public XmlStorageHandler(Session session)
      : base(session)
    {
    }

    protected internal override string DefaultExtensionString
    {
      get { return Meldanix.Common.Core.ExtensionString.xml; }
    }

    protected internal override DocumentPageList Setup(PageDataList pageDataList, DocumentStorageProperties props, bool migratePages = false)
    {
      BaseSetup(pageDataList, props);
      _xmlFormatID = props.SystemProperties.XMLFormatID;
      // isInfoPath throws unless exactly one page data is supplied, so a multi-page list fails
      // here, before CreatePages checks again.
      _flags = getInfoPathFlags(pageDataList);

      if (migratePages)
        return MigratePages(pageDataList, props);

      return CreatePages(pageDataList, props);
    }

    /// <summary>
    /// Yields 0x01 when the stream declares InfoPath and 0 otherwise; the value becomes the flags
    /// column of the xmldocument row.
    /// </summary>
    private static long getInfoPathFlags(PageDataList pages)
    {
      long flags = 0;

      if (isInfoPath(pages))
        flags |= (long)XmlFlags.InfoPath;

      return flags;
    }

    private static bool isInfoPath(PageDataList pages)
    {
      if (pages.Count != 1)
        throw new InvalidOperationException("Page collection must have exactly one item.  " + pages.Count + " items found.");

      Stream stm = pages[0].Stream;
      // The position is saved so that sniffing does not consume the stream that is later copied to
      // the disk group; the finally block restores it even when a return or an exception leaves
      // the loop.
      var currentPosition = stm.Position;
      var settings = new XmlReaderSettings();
      // DTDs are skipped, so documents with a DOCTYPE can be read without their declarations being
      // processed.
      settings.DtdProcessing = DtdProcessing.Ignore;

      var reader = XmlReader.Create(stm, settings);

      try
      {
        var done = false;

        while (!done && reader.Read())
        {
          switch (reader.NodeType)
          {
            // InfoPath files don't come until after the document element.
            case XmlNodeType.Element:
              // Only the prolog before the root element is searched; reaching any element ends the
              // scan with false.
              return false;
            case XmlNodeType.ProcessingInstruction:
              // The processing instruction's target must equal mso-application and its value must
              // contain InfoPath, both compared case-insensitively. For example, <?mso-application
              // progid="InfoPath.Document"?> returns true.
              if (String.Compare(reader.Name, "mso-application", true, CultureInfo.InvariantCulture) == 0 && reader.Value.IndexOf("InfoPath", StringComparison.InvariantCultureIgnoreCase) > -1)
                return true;

              break;
          }
        }
      }
      finally
      {
        stm.Position = currentPosition;
      }

      // Reached when the reader runs out of nodes without meeting an element.
      return false;
    }

    protected internal override DocumentPageList CreatePages(PageDataList pageDataList, DocumentStorageProperties props)
    {
      if (pageDataList.Count > 1)
        throw new InvalidOperationException("This storage handler does not support multiple page datas");

      var diskGroupIdForStorage = GetDiskgroupIDForStorage(_session, props);
      var fileType = props.SystemProperties.FileType;

      var pageData = pageDataList[0];
      setFileExtension(pageData);

      var storageLocation = Meldanix.Core.PlatterManagement.Factory.GetArchival(_session).CopyPageToDiskgroup(diskGroupIdForStorage, pageData, fileType, props.DocumentProperties.TextEncoding);

      // A non-zero BatchID selects PageCreation.UpdateBatch; a BatchID of 0 selects Normal.
      DocumentPage page = CoreDocumentPage.Create(_session,
                                                  0,
                                                  storageLocation.Length,
                                                  storageLocation.DiskgroupId,
                                                  storageLocation.LogicalPlatterId,
                                                  1,
                                                  storageLocation.RelativePath,
                                                  props.BatchProperties.BatchID,
                                                  props.BatchProperties.BatchID != 0 ? PageCreation.UpdateBatch : PageCreation.Normal,
                                                  fileType,
                                                  storageLocation.TextEncoding);


      return createNewPageList(page);
    }

    protected internal override DocumentPageList MigratePages(PageDataList pageDataList, DocumentStorageProperties props)
    {
      if (pageDataList.Count > 1)
        throw new InvalidOperationException("This storage handler does not support multiple page datas");

      // No page data is copied here: the new page points at the size, disk group, platter and path
      // of the existing rendition's first page, and the page data only supplies its extension.
      var page = props.DocumentProperties.Rendition.Pages[0];
      var fileType = props.SystemProperties.FileType;

      var pageData = pageDataList[0];
      setFileExtension(pageData);

      DocumentPage newPage = CoreDocumentPage.Create(_session,
                                                     0,
                                                     page.Size,
                                                     page.DiskgroupID,
                                                     page.LogicalPlatterID,
                                                     1,
                                                     page.RelativePath,
                                                     page.BatchID,
                                                     page.BatchID != 0 ? PageCreation.UpdateBatch : PageCreation.Normal,
                                                     fileType,
                                                     page.TextEncoding);


      return createNewPageList(newPage);
    }

    private static DocumentPageList createNewPageList(DocumentPage page)
    {
      var pageList = new DocumentPageList();

      // The page is added inside the list's writable context, which is disposed right after the
      // single Add.
      using(pageList.WritableContext())
        pageList.Add(page);

      return pageList;
    }

    private void setFileExtension(PageData pd)
    {
      // A null or empty extension falls back to the handler's default XML extension.
      if (string.IsNullOrEmpty(pd.GeneralProperties.Extension))
        pd.GeneralProperties.Extension = DefaultExtensionString;
    }

    protected internal override void FinishArchival(Document document, bool newRevision)
    {
      var docRevNum = document.LatestRevisionID;

      // For a new revision the row targets the next number after the document's maximum, so a
      // maximum of 3 gives revision 4; otherwise the latest revision ID is used.
      if (newRevision)
        docRevNum = document.MaximumRevisionID + 1;

      createOrUpdateXMLTables(document, docRevNum);
    }

    protected internal override void FinishArchival(Rendition rendition, bool newRevision)
    {
      var document = rendition.Document;
      var docRevNum = rendition.RevisionID;

      // The same rule applies here, except that without a new revision the rendition's own
      // RevisionID is used.
      if (newRevision)
        docRevNum = document.MaximumRevisionID + 1;

      createOrUpdateXMLTables(document, docRevNum);
    }

    private void createOrUpdateXMLTables(Document document, long revisionID)
    {
      var xml = new xmldocument();
      xml.xmlformatnum = _xmlFormatID;
      xml.itemnum = document.ID;
      xml.docrevnum = revisionID;
      xml.filetypenum = (long)FileTypes.XML;
      xml.flags = _flags;

      var da = new DocumentDataAccess(document.Session as Session);

      // A failed save is raised as an exception so the archival call does not finish silently
      // without the XML record.
      if (!da.Save(xml))
        throw new InvalidOperationException("Failed to insert xml document record.");
    }

    private long _flags;
    private long _xmlFormatID;
  }
}
