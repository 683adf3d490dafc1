/*
 * Declares a callback type that takes a sender object and one string argument.
 */
#region USING
#endregion

namespace PalmTransmition
{
	public delegate void DCommand(object Sender,string komunikat);
}
