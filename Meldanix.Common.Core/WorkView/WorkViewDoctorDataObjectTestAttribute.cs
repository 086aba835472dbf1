using System;

namespace Meldanix.Common.Core.WorkView {
    /// <summary>
    /// Ties a WorkView Doctor test to the data object type it checks.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class WorkViewDoctorDataObjectTestAttribute : Attribute {
        public WorkViewDoctorDataObjectTestAttribute(Type dataObjectType) {
            DataObjectType = dataObjectType;
        }

        /// <summary>
        /// The data object type the test checks.
        /// </summary>
        public Type DataObjectType { get; private set; }
    }
}
