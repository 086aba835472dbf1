using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class analysishistdetails {
    }
}
