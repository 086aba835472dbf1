/*
 * A named list of filter column models; it adds no members to List.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.WorkView {
    public class FilterColumnModelList : List<FilterColumnModel> {
    }
}
