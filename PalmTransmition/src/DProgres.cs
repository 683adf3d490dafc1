#region USING
using System;
#endregion

namespace PalmTransmition
{
	/// <summary>
	/// Definiuje metode do obsługi zdarzeń informujących o postępie prac.
	/// </summary>
	public delegate void DProggres(object Sender,int Progress);
}
