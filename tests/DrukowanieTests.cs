using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;
using Zamowienia;
using static Tests.Pomoc;

namespace Tests
{
    public class DrukowanieTests
    {
        private static string Dane(int drukarka)
        {
            string dir = NowaBaza();
            Sql("Update tblSettings set rodzaj_drukarki=" + drukarka + ",dok_vat=1,dok_brutto=1,nag1='Firma X'");
            Sql("Insert into kontrah(symbol,skrot,nazwa1,nazwa2,kod,miasto,ulica,nip,symbol_fpl) Values('K1','ABC','Alfa sp.','z o.o.','30-001','Kraków','Długa 1','111-22','G')");
            Sql("Insert into kat_platnosci(symbol,nazwa) Values('G','gotówka')");
            Sql("Insert into towary(symbol,nazwa1,jm,cena,vat,stan) Values('T1','Mąka','kg',2.35,22,100)");
            Sql("Insert into towary(symbol,nazwa1,jm,cena,vat,stan) Values('T2','Cukier','kg',3.10,7,50)");
            return dir;
        }

        /// <summary>
        /// Only invoices (9) get a different title case per printer: upper case on the thermal
        /// printer (1), mixed case on the other.
        /// </summary>
        [Theory]
        [InlineData(0, 1, "ZAMÓWIENIE NR D/1/1")]
        [InlineData(0, 0, "ZAMÓWIENIE NR D/1/1")]
        [InlineData(9, 1, "FAKTURA VAT NR D/1/1")]
        [InlineData(9, 0, "Faktura VAT NR D/1/1")]
        [InlineData(8, 1, "WZ NR D/1/1")]
        [InlineData(8, 0, "WZ NR D/1/1")]
        public void DokumentZListyNaObuDrukarkach(int rodzaj, int drukarka, string tytul)
        {
            string dir = Dane(drukarka);
            // wartosc 14 is the net sum of the two lines below: 2 * 2.35 + 3 * 3.10 = 4.70 + 9.30.
            Sql("Insert into zamowienia(id,id_inst,numer_zam,data_zamowienia,symbol_ktr,wartosc,flaga,forma_dok,symbol_fpl) Values(1,1,'D/1/1','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','K1',14,1," + rodzaj + ",'G')");
            Sql("Insert into zamowienia_skl(id,id_inst,id_zamowienia,id_zamowienia_inst,symbol_art,ilosc,cena,vat,upust,flaga) Values(1,1,1,1,'T1',2,2.35,22,0,1)");
            Sql("Insert into zamowienia_skl(id,id_inst,id_zamowienia,id_zamowienia_inst,symbol_art,ilosc,cena,vat,upust,flaga) Values(2,1,1,1,'T2',3,3.10,7,0,1)");
            frmListaZamowien l = new frmListaZamowien(rodzaj);
            Pole<ListView>(l, "listView1_lista_zam").Items[0].Focused = true;
            Gdy<frmDrukowanie>(d => { Pole<NumericUpDown>(d, "numericUpDown1").Value = 1; Klik(d, "button1_Click"); d.Close(); });
            Klik(l, "menuItem6_Click");
            string wydruk = drukarka == 1 ? Com(dir) : Drukarka(dir);
            Assert.Equal(2, Regex.Matches(wydruk, tytul).Count);
            if (drukarka == 1)
            {
                // On the thermal printer each title must sit between the ESC E and ESC F control
                // codes and be followed by CRLF.
                Assert.Equal(2, Regex.Matches(wydruk, "\u001bE *" + tytul + "\r\n\u001bF").Count);
                // A '?' in front of the title would be a control byte lost in the windows-1250
                // conversion.
                Assert.DoesNotMatch(@"\? *" + tytul, wydruk);
            }
            Assert.Contains("Alfa sp.", wydruk);
            Assert.Matches(@"Mąka[^\n]*2\.00[^\n]*4\.70", wydruk);
            Assert.Matches(@"Cukier[^\n]*3\.00[^\n]*9\.30", wydruk);
            // The expected VAT 1.68 is VAT rounded per line, 1.03 + 0.65. Rounding the exact sum
            // 1.685 instead could give another value.
            Assert.Matches(@"14\.00[^\n]*1\.68[^\n]*15\.68", wydruk);
            Assert.Contains("Do zapłaty 15.68", wydruk);
            Assert.Contains("piętnaście zł. sześćdziesiąt osiem gr.", wydruk);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(9)]
        [InlineData(8)]
        public void PozycjaZwolnionaZVatMaZerowyVatNaDrukarceTermicznej(int rodzaj)
        {
            string dir = Dane(1);
            // vat -1 marks the good as VAT-exempt, printed as "zw." with 0.00 VAT.
            Sql("Insert into towary(symbol,nazwa1,jm,cena,vat,stan) Values('T3','Sól','kg',1.00,-1,10)");
            // Reloads settings, because Dane changed tblSettings after NowaBaza had already read
            // them.
            frmMain.OdczytajParametry();
            Sql("Insert into zamowienia(id,id_inst,numer_zam,data_zamowienia,symbol_ktr,wartosc,flaga,forma_dok,symbol_fpl) Values(1,1,'D/1/1','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','K1',4,1," + rodzaj + ",'G')");
            Sql("Insert into zamowienia_skl(id,id_inst,id_zamowienia,id_zamowienia_inst,symbol_art,ilosc,cena,vat,upust,flaga) Values(1,1,1,1,'T3',4,1.00,-1,0,1)");
            frmListaZamowien l = new frmListaZamowien(rodzaj);
            Pole<ListView>(l, "listView1_lista_zam").Items[0].Focused = true;
            Gdy<frmDrukowanie>(d => { Pole<NumericUpDown>(d, "numericUpDown1").Value = 0; Klik(d, "button1_Click"); d.Close(); });
            Klik(l, "menuItem6_Click");
            // 4 * 1.00 gives net 4.00 and zero VAT.
            Assert.Matches(@"Sól[^\n]*zw\.\| *0\.00\| *4\.00\|", Com(dir));
        }

        [Fact]
        public void KPNaDrukarceTermicznejGdyDoCom()
        {
            string dir = Dane(0);
            Sql("Update tblSettings set do_com=1");
            frmMain.OdczytajParametry();
            Sql("Insert into platnosci(symbol_ktr,numer,data,termin,kwota) Values('K1','FV/7/2','2026-11-01 00:00:00','2026-11-15 00:00:00',100.5)");
            frmPlatnosci p = new frmPlatnosci(new TKontrahent { symbol = "K1" });
            Pole<ListView>(p, "listView1_platnosci").Items[0].Focused = true;
            Pole<TextBox>(p, "textBox1_kwota").Text = "100.50";
            Gdy<frmDrukowanie>(d => { Pole<NumericUpDown>(d, "numericUpDown1").Value = 0; Klik(d, "button1_Click"); d.Close(); });
            Klik(p, "menuItem1_Click");
            string wydruk = Com(dir);
            Assert.Single(Regex.Matches(wydruk, "KP NR KP/1/1"));
            Assert.Contains("Płatnik : Alfa sp.", wydruk);
            Assert.Contains("Zapłata za FV/7/2", wydruk);
            Assert.Contains("Kwota : 100.50", wydruk);
            // \s+ lets the amount in words break across printed lines.
            Assert.Matches(@"sto\s+zł\.\s+pięćdziesiąt\s+gr\.", wydruk);
            Assert.Equal("", Drukarka(dir));
        }
    }
}
