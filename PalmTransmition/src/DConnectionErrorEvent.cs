/*
 * Declares a callback type that receives a sender object and a message string.
 */
#region USING
#endregion

namespace PalmTransmition
{
	public delegate void DConnectionErrorEvent(object Sender,string Message);
}
