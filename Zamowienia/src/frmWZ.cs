using System;
using RES;

namespace Zamowienia
{
	/// <summary>
	/// Edytor wydania zewnętrznego (forma_dok 8)
	/// </summary>
	public class frmWZ : frmZamowienie
	{
		public frmWZ(TZamowienie _zam, int _nowy, int _forma_dok)
			: base(_zam, _nowy, 8, "Wydanie zewnętrzne")
		{
		}
	}
}
