/*
 * Callback type for TWAN's connection events, which pass the TWAN instance as the only argument.
 */
#region USING
#endregion

namespace PalmTransmition
{
	public delegate void DConnectionEvent(object Sender);
}
