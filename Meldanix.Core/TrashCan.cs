using System;
using System.Collections.Generic;

using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Public;
using Meldanix.Core.Data;
using Meldanix.Data.StaticQuery;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Model;

namespace Meldanix.Core
{
   /// <summary>
   /// Represents an item in the trash can
   /// </summary>
   public class TrashCan : DataObjectContainer<trashcan>
   {
      /// <summary>
      /// Gets the specified trash can item
      /// </summary>
      /// <param name="session">Session</param>
      /// <param name="doc">Document</param>
      internal TrashCan(Session session, Document doc)
      {
         dataObject.itemnum = doc.ID;
         dataObject.itemname = doc.Name;
         dataObject.usernum = session.User.ID;
         dataObject.username = session.User.Name;
         dataObject.itemtypename = doc.DocumentType.Name;
         dataObject.itemtypenum = doc.DocumentType.ID;
         dataObject.datedeleted = DataSource.GetDataSourceTime(session.DataSourceName);
         dataObject.batchnum = doc.BatchID;
      }

      /// <summary>
      /// Gets all trash can documents that match that user privileges
      /// </summary>
      /// <param name="session">Session</param>
      /// <returns>List of all trashcan documents that match the user's privileges</returns>
      public static ModelListBase<TrashCanDocumentModel> GetDeletedDocumentsForUser(Session session)
      {
         // Throws before any query when the user fails the check below.
         if (!IsAvailableToUser(session))
         {
            throw new InvalidOperationException("User " + session.User.Name + " does not have rights to undelete documents.");
         }

         DocumentDataAccess docAccess = new DocumentDataAccess(session);
         IEnumerable<AggregateDataObject> dataObjectList = docAccess.GetDeletedDocumentsForUser();
         ModelListBase<TrashCanDocumentModel> entries = new ModelListBase<TrashCanDocumentModel>();

         foreach (AggregateDataObject aDataObject in dataObjectList)
         {
            trashcan item = aDataObject.GetDataObject<trashcan>(null);
            TrashCanDocumentModel trashcanDocument = new TrashCanDocumentModel()
            {
               DocumentID = item.itemnum,
               DocumentName = item.itemname,
               DateDeleted = Utility.DateTimeToEpoch(item.datedeleted)
            };

            entries.Add(trashcanDocument);
         }

         return entries;
      }

      /// <summary>
      /// Returns Boolean indicating whether the undelete/purge feature is available to end user
      /// </summary>
      /// <param name="session">Session</param>
      /// <returns>Boolean indicating whether the undelete/purge feature is available to end user</returns>
      public static bool IsAvailableToUser(Session session)
      {
         return !User.AccessPermissionsWithOverrides(session, ClientPrivilege.BlockUserFromSeeingTrashCan) && !User.AccessPermissionsWithOverrides(session, ClientPrivilege.HideDocumentsInTrashCanFromUser);
      }
   }
}
