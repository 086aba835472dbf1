namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Shared values of the filter template properties.
    /// </summary>
    public abstract class FilterTemplatePropertyBase
    {
        /// <summary>
        /// The ID that stands for "no data": no object or parent has it, so a group started from
        /// it never matches a real item.
        /// </summary>
        public const long NoDataValue = -1;
    }
}
