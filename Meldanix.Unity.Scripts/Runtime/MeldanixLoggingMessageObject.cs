/*
 * Maps five typed properties onto named entries of the MessageObject indexer. Each property reads
 * and writes the entry under its own fixed key, casting on read.
 */
using Meldanix.Logging;

namespace Meldanix.Unity.Scripts.Runtime
{
  /// <summary>
  /// Converts a .NET log message into a Meldanix Logging MessageObject.
  /// </summary>
  internal class MeldanixLoggingMessageObject : MessageObject
  {
    public string AppPoolName
    {
      get { return (string)this["AppPoolName"]; }
      set { this["AppPoolName"] = value; }
    }

    public string Class
    {
      get { return (string)this["Class"]; }
      set { this["Class"] = value; }
    }

    public string Method
    {
      get { return (string)this["Method"]; }
      set { this["Method"] = value; }
    }

    public long SourceLine
    {
      // The getter unboxes to long, so a value stored under "SourceLine" directly through the
      // indexer as an int or another numeric type fails the cast.
      get { return (long)this["SourceLine"]; }
      set { this["SourceLine"] = value; }
    }

    public string User
    {
      get { return (string)this["User"]; }
      set { this["User"] = value; }
    }
  }
}
