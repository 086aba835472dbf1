using System.IO;
using System.Text;

namespace Meldanix.Core.ERS.Messaging
{
  /// <summary>
  /// StringWriter whose Encoding property reports the encoding given at construction instead of the
  /// base class's UTF-16.
  /// </summary>
  public class EncodedStringWriter : StringWriter
  {
    private Encoding _encoding;

    public EncodedStringWriter(StringBuilder sb, Encoding e) : base(sb)
    {
      _encoding = e;
    }

    public override Encoding Encoding { get { return _encoding; } }
  }  
}
