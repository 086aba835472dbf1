using System;

namespace Meldanix.Common.Core.WorkView.Models {
    public class FilterModel {
    }
}
