/*
 * Settable outcome of an action: display data, security error code and UI effect.
 */
namespace Meldanix.WorkView
{
  public interface IActionResults
  {
    IDisplayData DisplayData { get; set; }

    SecurityErrorCode SecurityErrorCode { get; set; }

    string UIEffect { get; set; }
  }
}
