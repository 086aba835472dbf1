using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Data;

namespace Meldanix.Core.MedicalRecords.Data
{
  /// <summary>
  /// Reads and writes the mrphysiciancc rows that record which users get a carbon copy of a
  /// document, keyed by document ID in the ITEMNUM column.
  /// </summary>
  internal class CarbonCopyPhysicianDataAccess : DataAccessBase
  {
    public CarbonCopyPhysicianDataAccess(string datasourceName) : base(datasourceName)
    {
    }

    // delete the rows in mrphysiciancc for a document (important when saving a document)
    internal void Delete(long documentID)
    {
      _deleteCcPhysiciansForDocument.Execute(NewDataOperation(), documentID);
    }

    // return a list of carbon copy physicians that match the provided documentID
    internal CarbonCopyPhysicianList Find(long documentID)
    {
      return _getCcPhysiciansForDocumentQuery.ExecuteListAs<CarbonCopyPhysicianList>(NewDataOperation(), documentID);
    }

    // insert a row in mrphysiciancc (important when saving a document)
    internal void Insert(long documentID, List<long> userIDs)
    {
      // Inserts one row per entry with no de-duplication, so a repeated user ID gives a repeated
      // row. An empty list inserts nothing, which together with Save clears the list.
      foreach (long userID in userIDs)
      {
        var mrPhysicianCC = new CarbonCopyPhysician
        {
          DocumentID = documentID,
          UserID = userID
        };

        Insert(mrPhysicianCC);
      }
    }

    // wrapper that saves a list of physicians to be associated to a document
    internal void Save(long documentID, List<long> userIDs)
    {
      // Delete and insert share one transaction, so a failed insert leaves the previous copy list
      // in place instead of an empty one. If Commit is not reached, nothing is saved.
      using (TransactionScope scope = ObtainTransactionScope())
      {
        Delete(documentID); // first delete any rows that already existed.
        Insert(documentID, userIDs); // finally, insert the newly associated physicians
        scope.Commit();
      }
    }

    /// <summary>
    /// The single value bound to ITEMNUM is the document ID, so every row for that document is
    /// removed.
    /// </summary>
    private static IModifierQuery<mrphysiciancc> _deleteCcPhysiciansForDocument =
      Meldanix.Data.Delete<mrphysiciancc>.Where.Column(mrphysiciancc.Columns.ITEMNUM).Equals.Value.EndQuery;

      private static Meldanix.Data.StaticQuery.IQuery _getCcPhysiciansForDocumentQuery = 
        Meldanix.Data.StaticQuery.Select.From<mrphysiciancc>().Where.Column(mrphysiciancc.Columns.ITEMNUM).Equals.Value.EndQuery;
  }
}
