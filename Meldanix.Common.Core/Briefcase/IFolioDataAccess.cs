using System;

namespace Meldanix.Common.Core.Briefcase {
    public interface IFolioDataAccess {
    }
}
