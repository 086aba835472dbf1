using Meldanix.Workflow.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using System.Collections.Generic;
using System.Security.Permissions;
using Meldanix.Workflow.Core;
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Workflow;

namespace Meldanix.Workflow.Core
{
   /// <summary>
   /// Provides a list of TransitionGraphicElements 
   /// </summary>
   /// <seealso cref="Meldanix.Workflow.Core.TransitionGraphicElement" />
   internal class TransitionGraphicElementList : List<TransitionGraphicElement>
   {
   }
}
