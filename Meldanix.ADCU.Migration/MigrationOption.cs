/*
 * A migration event that also carries the description given to
 * MigrationEventBuilder.AddOptionalEvent.
 */
namespace Meldanix.ADCU.Migration
{
  public class MigrationOption : MigrationEvent
  {
    internal MigrationOption(string name, string description) 
      : base(name)
    {
      Description = description;
    }

    public string Description { get; }
  }
}
