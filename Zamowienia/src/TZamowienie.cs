/*
 * Carries one document header as public fields. frmMain.WczytajZamowienie fills it from zamowienia
 * joined to kontrah, and data_zamowienia keeps its creation-time default when the stored date
 * can't be read.
 */
using System;

namespace RES
{
    /// <summary>
    /// Nagłówek dokumentu (zamówienie, faktura, WZ) z tabeli zamowienia
    /// </summary>
    public class TZamowienie
    {
        public int id = 0;
        public int id_inst = 0;
        public string numer_zam = "";
        public DateTime data_zamowienia = DateTime.Now;
        public double wartosc = 0;
        public int flaga = 0;
        public string symbol_ktr = "";
        public string _skrot = "";
        public string nazwak = "";
        public int forma_dok = 0;
        public string symbol_fpl = "";
        public string opis = "";
    }
}
