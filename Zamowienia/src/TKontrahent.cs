/*
 * Holds one contractor record as plain public fields with empty-string and zero defaults.
 * frmMain.WczytajKontrahenta fills it column by column and puts symbol_fpl into forma_pl.
 */
using System;

namespace Zamowienia
{
    /// <summary>
    /// Kontrahent (rekord tabeli kontrah)
    /// </summary>
    public class TKontrahent
    {
        public string symbol = "";
        public string skrot = "";
        public string nazwa1 = "";
        public string nazwa2 = "";
        public string kod = "";
        public string miasto = "";
        public string ulica = "";
        public string tel1 = "";
        public string tel2 = "";
        public string nip = "";
        public int flaga = 0;
        public string forma_pl = "";
        public int poziom = 0;
        public string symbol_trb = "";
    }
}
