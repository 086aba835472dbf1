namespace Meldanix.Core.PageHandler.Context.Interfaces;

/// <summary>
/// File type information of the page being handled.
/// </summary>
public interface IFileTypeContext
{
    /// <summary>
    /// The same file type, given three ways for different callers.
    /// </summary>
    FileType FileType { get; }

    Meldanix.DisplayType DisplayType { get; }

    Meldanix.FileTypes FileTypeID { get; }
}
