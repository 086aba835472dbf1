using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Common.Core.WorkView {
    /// <summary>A WorkView application as configuration sees it.</summary>
    public interface IWVApplication {
        Task<IEnumerable<IWVClass>> GetClassesAsync();
    }
}
