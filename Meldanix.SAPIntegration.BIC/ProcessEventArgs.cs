/*
 * Wraps one read-only message string as EventArgs data for event handlers.
 */
using System;

namespace Meldanix.SAPIntegration.BIC {
  public class ProcessEventArgs : EventArgs {
    private readonly string message;

    public ProcessEventArgs(string message) {
      this.message = message;
    }

    public string Message { get { return message; } }
  }
}
