namespace Meldanix.Core.PlatterManagement;

/// <summary>
/// Interface to define the commit functionality of the Platter Management Module
/// </summary>
public interface ICommit
{
    /// <summary>
    /// Commits a single rendition
    /// </summary>
    /// /// <param name="rendition">Rendition to commit</param>
    void CommitRendition(Rendition rendition);

    /// <summary>
    /// Commits a single document
    /// </summary>
    /// <param name="document">Document to commit</param>
    void CommitDocument( Document document );

    /// <summary>
    /// Commits a single page
    /// </summary>
    /// <param name="page">Page to commit</param>
    void CommitPage( DocumentPage page );
}
