using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Common.Core.WorkView {
    /// <summary>A WorkView class as configuration sees it: its attributes, base, applications and extensions.</summary>
    public interface IWVClass {
        Task<IEnumerable<IValidationAttribute>> GetAttributesAsync();

        Task<IEnumerable<IValidationAttribute>> GetNativeAttributesAsync();

        /// <summary>The class this one extends, or null.</summary>
        Task<IWVClass> GetBaseClassAsync();

        Task<IEnumerable<IWVApplication>> GetApplicationsAsync();

        bool CompositeKeysExist();

        Task<IEnumerable<IWVClass>> GetExtendedClassesAsync(bool includeDescendants);
    }
}
