/*
 * Defines the exception types of the print engine: a general base type and a layout-specific
 * subtype that PageLayout throws when a grid cell would be under 10 pixels wide or high.
 */
using System;

namespace Meldanix.Rendering.Print
{
  [Serializable]
  public class PrintEngineException : Exception
  {
    public PrintEngineException(string message) : base(message)
    {
    }

    /// <summary>
    /// Serialization constructor used when the exception is rebuilt from serialized data.
    /// </summary>
    protected PrintEngineException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }
  }

  /// <summary>
  /// Catching PrintEngineException also catches this layout error.
  /// </summary>
  [Serializable]
  public class PageLayoutException : PrintEngineException
  {
    public PageLayoutException(string message) : base(message)
    {
    }

    protected PageLayoutException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }
  }
}
