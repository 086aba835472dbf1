namespace Meldanix.Workflow.Tasks;

/// <summary>
/// The database names under which the auto-fill rules read and write their stored settings, the
/// same names the other task configurations use as literals ("KeysetNum", "KeyTypeNum", ...).
/// </summary>
internal static class ConfigurationItemKeys
{
  public const string KeysetNum = "KeysetNum";

  public const string KeyTypeNum = "KeyTypeNum";

  public const string SecondKeyTypeNum = "SecondKeyTypeNum";

  public const string Flags = "Flags";
}
