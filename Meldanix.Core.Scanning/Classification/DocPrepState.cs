/*
 * Maps one classifier verification state row to properties: batch, document set and blob numbers
 * read and write the wrapped data object, while PrepState holds the verification result loaded for
 * that blob. LoadDocPrepState needs BLOBID set first and fills PrepState through
 * ClassifierDataAccess, and Save passes the whole object to ClassifierDataAccess for writing.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scanning;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.Scanning.Classification
{
  //This class is used as the container to go between the classifier system table saved in SQL and the business object which has the properties of loaded.
  [Serializable]
  public class DocPrepState : CoreDataObjectContainerSessionBased<classifyverstate> 
  {
    #region Constructor

    [Obsolete]
    public DocPrepState()
    {
    }

    /// <summary>
    /// Assigns through the properties, so both keys go straight into the wrapped data object.
    /// </summary>
    public DocPrepState(long batchID, long documentSetID)
    {
      this.BatchID = batchID;
      this.DocumentSetID = documentSetID;
    }
    #endregion
    #region Properties
    public long BatchID
    {
      get { return this.dataObject.batchnum; }
      set { this.dataObject.batchnum = value; }
    }

    public long DocumentSetID
    {
      get { return this.dataObject.documentsetnum; }
      set { this.dataObject.documentsetnum = value; }
    }

    public long BLOBID
    {
      get { return this.dataObject.obblobnum; }
      set { this.dataObject.obblobnum = value; }
    }
    /// <summary>
    /// Held in an auto-property, not in the data object like the other values; LoadDocPrepState
    /// fills it.
    /// </summary>
    public VerificationBatchResult PrepState
    {
      get;
      set;
     }
    #endregion

    #region Public Methods

    public bool LoadDocPrepState(Session session, ElementList coreDocumentList)
    {
      // Returns false without querying when there is no session or BLOBID is zero or negative.
      // Otherwise it returns true only if a state with a sanitized results element came back,
      // while PrepState keeps whatever GetState returned, null included.
      if (session != null && this.BLOBID > 0)
      {
        PrepState = ClassifierDataAccess.GetState(session.DataSourceName, this.BLOBID, coreDocumentList);
        return PrepState?.SanitizedBatchResultsElement != null;
      }
      return false;
    }

    public void Save(Session session)
    {
      ClassifierDataAccess dataAccess = new ClassifierDataAccess(session);
      dataAccess.SaveClassificationVerificationState(this);
    }
    #endregion
  }
}
