// Stand-in for Microsoft.Web.Administration (not served by any registry here).
using System;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// An application pool (an "add" element of system.applicationHost/applicationPools); an
    /// attribute the element does not set has IIS's default.
    /// </summary>
    public sealed class ApplicationPool : ConfigurationElement
    {
        internal ApplicationPool(ConfigurationElement pool)
            : base(pool.Element)
        {
        }

        public string Name
        {
            get { return GetAttributeValue("name") as string; }
        }

        public ManagedPipelineMode ManagedPipelineMode
        {
            get { return ReadEnum("managedPipelineMode", ManagedPipelineMode.Integrated); }
            set { SetAttributeValue("managedPipelineMode", value); }
        }

        public StartMode StartMode
        {
            get { return ReadEnum("startMode", StartMode.OnDemand); }
            set { SetAttributeValue("startMode", value); }
        }

        private T ReadEnum<T>(string attributeName, T defaultValue) where T : struct
        {
            T value;
            string text = GetAttributeValue(attributeName) as string;
            return text != null && Enum.TryParse(text, true, out value) ? value : defaultValue;
        }
    }
}
