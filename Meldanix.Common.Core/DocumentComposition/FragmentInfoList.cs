/*
 * A List<FragmentInfo> subclass that adds nothing, giving the list its own named type.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.DocumentComposition {
    public class FragmentInfoList : List<FragmentInfo> {
    }
}
