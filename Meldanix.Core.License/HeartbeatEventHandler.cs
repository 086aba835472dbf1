namespace Meldanix.Core.License;

/// <summary>
/// Handler for license heartbeat events.
/// </summary>
public delegate void HeartbeatEventHandler(object sender, HeartbeatEventArgs args);
