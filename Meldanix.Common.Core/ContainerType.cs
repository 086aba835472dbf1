namespace Meldanix.Common.Core
{
    /// <summary>
    /// Container kinds, numbered 0 to 5 in listed order.
    /// </summary>
    public enum ContainerType
    {
        CT_DOCUMENT,
        CT_FOLDER,
        Document,
        Folder,
        Workflow,
        CT_CUSTOM_QUERY,
    }
}
