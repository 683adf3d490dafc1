using System;
using RES;

namespace Zamowienia
{
	/// <summary>
	/// Edytor faktury (forma_dok 9)
	/// </summary>
	public class frmFaktury : frmZamowienie
	{
		/// <summary>
		/// Always opens as forma_dok 9 titled Faktura; _forma_dok is ignored.
		/// </summary>
		public frmFaktury(TZamowienie _zam, int _nowy, int _forma_dok)
			: base(_zam, _nowy, 9, "Faktura")
		{
		}
	}
}
