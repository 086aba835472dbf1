using System;
using System.Diagnostics;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime
{
  /// <summary>
  /// Provides an extension plug that receives <see cref="Trace"/> and/or
  /// <see cref="Debug"/> events.
  /// </summary>
  internal class GeneralTraceExtensionPlug : TraceExtensionPlug
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="GeneralTraceExtensionPlug"/> class
    /// associated with the namespace <see cref="Trace"/> listener.
    /// </summary>
    public GeneralTraceExtensionPlug()
    {
      // The listener is created once per plug and registered with Trace.Listeners only through
      // EnableTraceListener.
      this._listener = new GeneralTraceListener(this);
    }

    /// <summary>
    /// Disposes the managed and unmanaged resources associated with this instance.
    /// </summary>
    /// <param name="disposing"><see langword="true" /> if disposing and not finalizing;
    /// otherwise <see langword="false" />.</param>
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (this.IsDisposed)
        {
          return;
        }
        // Disposing the listener does not remove it from Trace.Listeners, so
        // EnableTraceListener(false) should be called first.
        this._listener.Dispose();
      }
      finally
      {
        base.Dispose(disposing);
        // Set after base.Dispose, so if the listener's Dispose throws, the flag is still set and
        // the listener is not disposed again.
        this.IsDisposed = true;
      }
    }

    /// <summary>
    /// When overridden in a derived class, enables a custom listener.
    /// </summary>
    /// <param name="enabled"><see langword="true" /> to enable the listener;
    /// otherwise <see langword="false" />.</param>
    protected override void EnableTraceListener(bool enabled)
    {
      if (enabled)
      {
        // Trace.Listeners is process-wide, so while this listener is enabled it receives Trace
        // output from every thread.
        Trace.Listeners.Add(this.Listener);
      }
      else
      {
        Trace.Listeners.Remove(this.Listener);
      }
    }

    // Provides an implementation of a custom trace listener that redirects
    // output to this plug.
    private class GeneralTraceListener : TraceListener
    {
      /// <summary>
      /// Provides a constructor that initializes a new instance of the <see cref="GeneralTraceListener"/>
      /// class associated with the parent <paramref name="plug"/>.
      /// </summary>
      /// <param name="plug">The associated extension plug.</param>
      public GeneralTraceListener(GeneralTraceExtensionPlug plug)
      {
        this._plug = plug;
      }

      /// <summary>
      /// Disposes the managed and unmanaged resources associated with this instance.
      /// </summary>
      /// <param name="disposing"><see langword="true" /> if disposing and not finalizing;
      /// otherwise <see langword="false" />.</param>
      protected override void Dispose(bool disposing)
      {
        try
        {
          this.IsDisposed = true;
        }
        finally
        {
          base.Dispose(disposing);
        }
      }

      /// <summary>
      /// Writes the value of the object's <see cref="Object.ToString"/> method
      /// to the listener you create when you implement the <see cref="TraceListener"/>
      /// class.
      /// </summary>
      /// <param name="message">An <see cref="Object"/> whose fully qualified
      /// class name you want to write.</param>
      public override void Write(object message)
      {
        // Category is ignored and every overload calls the same Write; WriteLine adds no line
        // terminator either.
        this.Extension.Write(CreateMessage(message));
      }

      /// <summary>
      /// Writes the value of the object's <see cref="Object.ToString"/> method
      /// to the listener you create when you implement the <see cref="TraceListener"/>
      /// class.
      /// </summary>
      /// <param name="message">An <see cref="Object"/> whose fully qualified
      /// class name you want to write.</param>
      /// <param name="category">A category name used to organize the output.</param>
      public override void Write(object message, string category)
      {
        this.Extension.Write(CreateMessage(message));
      }

      /// <summary>
      /// Writes a message to the listener you create when you implement
      /// the <see cref="TraceListener"/> class
      /// </summary>
      /// <param name="message">The message to write.</param>
      public override void Write(string message)
      {
        this.Extension.Write(CreateMessage(message));
      }

      /// <summary>
      /// Writes a message to the listener you create when you implement
      /// the <see cref="TraceListener"/> class
      /// </summary>
      /// <param name="message">The message to write.</param>
      /// <param name="category">A category name used to organize the output.</param>
      public override void Write(string message, string category)
      {
        this.Extension.Write(CreateMessage(message));
      }

      /// <summary>
      /// Writes the value of the object's <see cref="Object.ToString"/> method
      /// to the listener you create when you implement the <see cref="TraceListener"/>
      /// class, followed by a line terminator. The default line terminator
      /// is a carriage return followed by a line feed (\r\n).
      /// </summary>
      /// <param name="message">An <see cref="Object"/> whose fully qualified
      /// class name you want to write.</param>
      public override void WriteLine(object message)
      {
        this.Extension.Write(CreateMessage(message));
      }

      /// <summary>
      /// Writes the value of the object's <see cref="Object.ToString"/> method
      /// to the listener you create when you implement the <see cref="TraceListener"/>
      /// class, followed by a line terminator. The default line terminator
      /// is a carriage return followed by a line feed (\r\n).
      /// </summary>
      /// <param name="message">An <see cref="Object"/> whose fully qualified
      /// class name you want to write.</param>
      /// <param name="category">A category name used to organize the output.</param>
      public override void WriteLine(object message, string category)
      {
        this.Extension.Write(CreateMessage(message));
      }

      /// <summary>
      /// Writes a message to the listener you create when you implement
      /// the <see cref="TraceListener"/> class. followed by a line terminator.
      /// The default line terminator is a carriage return followed by a line
      /// feed (\r\n).
      /// </summary>
      /// <param name="message">A message to write.</param>
      public override void WriteLine(string message)
      {
        this.Extension.Write(CreateMessage(message));
      }

      /// <summary>
      /// Writes a message to the listener you create when you implement
      /// the <see cref="TraceListener"/> class. followed by a line terminator.
      /// The default line terminator is a carriage return followed by a line
      /// feed (\r\n).
      /// </summary>
      /// <param name="message">A message to write.</param>
      /// <param name="category">A category name used to organize the output.</param>
      public override void WriteLine(string message, string category)
      {
        this.Extension.Write(CreateMessage(message));
      }

      private GeneralTraceExtensionPlug Plug
      {
        get { return this._plug; }
      }

      private TraceExtensionPlug.ITraceLogExtension Extension
      {
        // This reads the plug's Extension on every write, so output follows whichever extension
        // the plug currently has.
        get { return this.Plug.Extension; }
      }

      private bool IsDisposed
      {
        get;
        set;
      }

      private static string CreateMessage(object value)
      {
        // The trailing ?? also covers a ToString override that returns null.
        return (value != null ? value.ToString() : "null") ?? "null";
      }

      private static string CreateMessage(string value)
      {
        return value ?? "null";
      }

      // Provides a reference to the parent trace extension plug object.
      private readonly GeneralTraceExtensionPlug _plug;
    }

    private GeneralTraceListener Listener
    {
      get { return this._listener; }
    }

    // Provides a reference to the primary listener registered for this plug.
    private readonly GeneralTraceListener _listener;

    private bool IsDisposed
    {
      get;
      set;
    }
  }
}
