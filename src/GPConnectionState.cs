/// <summary>
/// Connection lifecycle states, numbered zero to three up to connected.
/// </summary>
public enum GPConnectionState {
		STATE_UNCONFIGURED = 0,
		STATE_DISCONNECTED = 1,
		STATE_CONNECTING = 2,
		STATE_CONNECTED = 3
}
