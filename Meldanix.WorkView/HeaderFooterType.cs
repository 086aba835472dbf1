/*
 * Says whether a section is a header (0, the default) or a footer (1).
 */
namespace Meldanix.WorkView
{
  public enum HeaderFooterType
  {
    Header,
    Footer,
  }
}
