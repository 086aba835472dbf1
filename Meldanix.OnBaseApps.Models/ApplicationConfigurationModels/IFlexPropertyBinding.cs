namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    /// <summary>
    /// A Flex binding where a property is set by binding to certain types.
    /// </summary>
    public interface IFlexPropertyBinding
    {
        /// <summary>
        /// The name of property to set in the FlexControl being bound to.
        /// </summary>
        string ToProperty { get; set; }

        /// <summary>
        /// The type of binding. Dynamically created.
        /// </summary>
        string BindingType { get; }
    }
}
