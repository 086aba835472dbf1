/*
 * Holds one connection pool shared by the ArchiveLink handlers. The first GetPool call creates it
 * from that call's datasource, username and password; later calls return the same pool.
 */
namespace Meldanix.ServiceHandler.ArchiveLink
{
   using System;
   using System.Collections.Generic;

   using Meldanix.SAPIntegration.Common.Data;
   using Meldanix.Core;
   using Meldanix.Services;

   public abstract class ALServiceAgent
   {
      private static Pool<Session> _pool = null;

      public static Pool<Session> GetPool(SAPConfigInfo info)
      {
         if ( _pool == null )
         {
            // Signs "serviceLogin:true" for the datasource and passes it under a case-insensitive
            // trustedAPI key.
            var sign = SignedPropertyUtility.CreateSignedProperty("serviceLogin:true", info["datasource"]);
            var ades = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            ades.Add("trustedAPI", sign);

            _pool = AppServices.GetPool(info["datasource"], info["username"],
               info["password"], ades);
         }
         return _pool;
      }
   }
}
