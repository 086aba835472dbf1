/*
 * A related task configuration that reports its type, clones itself, and raises BeforeChanged and
 * Changed events.
 */
using System;

namespace Meldanix.Workflow.Tasks
{
  public interface IRelatedTaskConfiguration
  {
    RelatedTaskConfigurationType RelatedTaskConfigurationType { get; }

    IRelatedTaskConfiguration Clone();

    event EventHandler BeforeChanged;

    event EventHandler Changed;
  }
}
