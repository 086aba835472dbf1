namespace Meldanix.Workflow.Cca.Api
{
  /// <summary>
  /// Single entry point that exposes the configuration, issue and migration APIs.
  /// </summary>
  public interface IWorkflowApi
  {
    /// <summary>
    /// Gets the configuration API.
    /// </summary>
    IConfigurationApi Configuration { get; }

    /// <summary>
    /// Gets the issues API.
    /// </summary>
    ISystemIssuesApi SystemIssues { get; }

    /// <summary>
    /// Gets the migrations API.
    /// </summary>
    IMigrationsApi Migrations { get; }
  }
}
