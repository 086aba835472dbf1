/*
 * Exposes the page built by MHtmlGenerator as a string, passing null for the first two base
 * arguments.
 */
using System.Text;

namespace Meldanix.Configuration.Repository.ConfigReport.Generators
{
  public class HtmlGenerator : MHtmlGenerator
  {
    #region Constructors

    public HtmlGenerator(Encoding encoding) : base(null, null, encoding)
    {
    }

    #endregion

    #region Public Properties

    public string Report => HtmlPage;

    #endregion
  }
}
