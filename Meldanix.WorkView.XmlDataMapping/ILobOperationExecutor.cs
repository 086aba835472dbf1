namespace Meldanix.WorkView.XmlDataMapping;

/// <summary>
/// Specifies methods used to execute operations on a LOB Connection
/// </summary>
public interface ILobOperationExecutor
{
    /// <summary>
    /// Performs an operation on a given LOB data source.
    /// </summary>
    /// <param name="session">Required. Indicates the user's session.</param>
    /// <param name="lobDataSource">Required. The LOB data source.</param>
    /// <param name="operationID">Required. The ID of the operation requested.</param>
    /// <param name="requestMessage">Required. An XML document representing the request.</param>
    /// <returns>An XML document representing the response.</returns>
    string PerformOperation(ISession session, string lobDataSource, string operationID, string requestMessage);

    /// <summary>
    /// Gets the XSD of the request message for a specified operation on a given LOB data source.
    /// </summary>
    /// <param name="session">Required. Indicates the user's session.</param>
    /// <param name="lobDataSource">Required. The LOB data source.</param>
    /// <param name="operationName">Required. The operation whose request message should be retrieved.</param>
    /// <returns>XSD indicating what the operation's request message should look like.</returns>
    string GetRequestXsdForOperation(ISession session, string lobDataSource, string operationName);

    /// <summary>
    /// Gets the XSD of the response message for a specified operation on a given LOB data source.
    /// </summary>
    /// <param name="session">Required. Indicates the user's session.</param>
    /// <param name="lobDataSource">Required. The LOB data source.</param>
    /// <param name="operationName">Required. The operation whose response message should be retrieved.</param>
    /// <returns>XSD indicating what the operation's response message should look like.</returns>
    string GetResponseXsdForOperation(ISession session, string lobDataSource, string operationName);
}
