using System;

namespace Meldanix.Common.Core.Briefcase {
    public interface IFolioDataAccess {
        FenteLor.folio GetFolioDataByID(long id);
    }
}
