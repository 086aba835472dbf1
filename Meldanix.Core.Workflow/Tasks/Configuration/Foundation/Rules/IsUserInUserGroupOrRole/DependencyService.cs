/*
 * Tells the dependency system which property names a rule configuration depends on. It yields the
 * stored user-name and group-type property names, skipping each one that is absent or only
 * whitespace.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.IsUserInUserGroupOrRole;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.IsUserInUserGroupOrRole
{
   internal class DependencyService : DependencyServiceBase
   {
      public DependencyService( ConfigurationModule module )
         : base( module )
      {
      }
      /// <summary>
      /// An iterator, so the configuration is read only when the result is enumerated. Each name is
      /// returned whenever it is stored, whether or not its FromProperty flag is set. The result
      /// may hold zero, one or two names.
      /// </summary>
      public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration )
      {
         string userNameProp;
         if( configuration.TryGetValue( "UserNamePropName", out userNameProp ) && !string.IsNullOrWhiteSpace( userNameProp ) )
         {
            yield return userNameProp;
         }

         string groupRoleProp;
         if( configuration.TryGetValue( "GroupTypePropName", out groupRoleProp ) && !string.IsNullOrWhiteSpace( groupRoleProp ) )
         {
            yield return groupRoleProp;
         }
      }
   }
}
