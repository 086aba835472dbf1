using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.WorkView.Internal;
using Meldanix.Data.Legacy;

namespace Meldanix.WorkView
{
    //Sort of an extension class of GetViewableAttributes 
    public interface ISameClassAssociationFilterQueryInformation
    {
        //Values for these properties come from the SameClassAttr table.
        long PrimaryAttributeId { get; set; }
        /// <summary>
        /// The second attribute of the same-class association pair.
        /// </summary>
        long SecondaryAttributeId { get; set; }

        //Values for these properties come from the SameClassAttrView table.
        IList<String> AddedViewAttributes{ get; set; }
        /// <summary>
        /// View attributes that are already part of the view, as distinct from those added for the
        /// association.
        /// </summary>
        IList<String> ExistingViewAttributes{ get; set; }
    }
}
