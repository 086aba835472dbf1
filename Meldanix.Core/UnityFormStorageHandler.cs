/*
 * Links a newly stored document to the Unity form it was stored from. Setup and MigratePages take
 * the form from the storage properties, and StoreNewDocument marks the call as new before handing
 * off to the base class. FinishArchival then writes a form instance row with the document ID and
 * the form's ID, revision number and persisted language, but only when that mark is set and a form
 * was supplied. The rendition overload routes to the document overload.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Forms;
using Meldanix.Core.Data;
using Meldanix.Core.Forms.Data;
using Meldanix.Core.PlatterManagement;
using Meldanix.Logging;
using Encoding = System.Text.Encoding;

namespace Meldanix.Core
{
  internal class UnityFormStorageHandler : DefaultStorageHandler
  {
    public UnityFormStorageHandler(Session session)
      : base(session)
    {
    }

    protected internal override DocumentPageList Setup(PageDataList pageDataList, DocumentStorageProperties props, bool migratePages = false)
    {
      BaseSetup(pageDataList, props);
      _unityForm = props.DocumentProperties.UnityForm;

      if (migratePages)
        return MigratePages(pageDataList, props);

      return CreatePages(pageDataList, props);
    }

    protected internal override Document StoreNewDocument(PageDataList pageData, DocumentStorageProperties props)
    {
      _isNew = true;

      return base.StoreNewDocument(pageData, props);
    }

    protected internal override DocumentPageList MigratePages(PageDataList pageDataList, DocumentStorageProperties props)
    {
      _unityForm = props.DocumentProperties.UnityForm;

      return base.MigratePages(pageDataList, props);
    }

    protected internal override void FinishArchival(Document document, bool newRevision)
    {
      // Only StoreNewDocument sets _isNew, so archiving an existing document adds no form instance
      // row.
      if (!_isNew) return;

      if (_unityForm == null)
      {
        // A missing form is traced and skipped rather than thrown, so the archival call returns
        // normally without a form instance row.
        TraceLogWriter.Write(string.Format("The Unity Form was null for document id {0} so form instance data will not be added to the database.", document.ID));
        return;
      }

      var udataAccess = new UnityFormDataAccess(_session.DataSourceName);

      udataAccess.InsertDocumentFormInstance(document.ID, _unityForm.ID, _unityForm.RevisionNum, _unityForm.PersistedLanguage);
    }

    protected internal override void FinishArchival(Rendition rendition, bool newRevision)
    {
      FinishArchival(rendition.Document, newRevision);
    }

    private UnityForm _unityForm;
    private bool _isNew;
  }
}
