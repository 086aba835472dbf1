using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Logging;

namespace Meldanix.WorkView.Core.Validation
{
   public class WVTemplateMigrationValidator
    {
      /// <summary>
      /// Migration results are cached per data source for the life of the process. Only a definite
      /// true or false result is stored.
      /// </summary>
      private static Dictionary<string, bool?> dataSourceMigrationStatus = new Dictionary<string, bool?>( );
      private static readonly object dataSourceMigrationStatusLock = new object( );

      /// <summary>
      /// We need to clear this static var during unit testing (so the migration status
      /// continually changes with each test when we run the tests using the mock file db)
      /// </summary>
      public static void ResetMigratedFlag( string dataSourceName )
      {
         lock ( dataSourceMigrationStatusLock )
         {
            dataSourceMigrationStatus.Remove( dataSourceName );
         }
      }

      /// <summary>
      /// WorkView will look for its message templates to be in the FileSystem,
      /// even if Configuration is set to read templates from the DB.  This method
      /// will determine if the templates have already been synchronized to the 
      /// DB and returns true if so.
      /// </summary>
      public static bool CheckIfTemplateSyncInFileDB(string dataSourceName)
      {
         bool? check;
         // Check to see if we have already performed this check for the given
         // Datasource
         lock (dataSourceMigrationStatusLock)
         {
            dataSourceMigrationStatus.TryGetValue(dataSourceName, out check);
         }
         // A cached value is used as is. Otherwise both template sources are read again.
         if (check == null)
         {
            var DBTemplate = GetTemplateFileNames(true, dataSourceName).ToList();
            var fileTemplateChecks = GetTemplateFileNames(false, dataSourceName).ToList();
            // This is true only if every file-system template is also in the database; when the
            // file system has none, All over an empty list is true.
            check = fileTemplateChecks.All(i => DBTemplate.Contains(i));
            // If I have a result place it
            lock (dataSourceMigrationStatusLock)
            {
               dataSourceMigrationStatus[dataSourceName] = check;
            }
         }
         return check.HasValue ? check.Value : false;
      }
      private static IEnumerable<string> GetTemplateFileNames(bool isFromDB, string dataSourceName)
      {
          return WVTemplateResourceFactory.GetTemplateResourceDataAccess(isFromDB).GetMessageTemplateFileNames(dataSourceName);
      }
    }
}
