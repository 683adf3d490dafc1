/*
 * Drives the order, invoice and delivery-note editors end to end on a fresh database. Each test
 * seeds data, opens documents through the same menu handlers a user would click, then checks rows
 * in zamowienia, zamowienia_skl, towary and kasa, or the text shown on list forms. Modal forms are
 * handled by Gdy actions armed before the click that opens them, so NowyDokument queues the
 * contractor pick and the editor actions first and only then triggers the frmMain menu item.
 * Invoices and orders re-saved as invoices are expected to lower stock, while plain orders and
 * delivery notes leave it unchanged.
 */
using System;
using System.Windows.Forms;
using RES;
using Xunit;
using Zamowienia;
using static Tests.Pomoc;

namespace Tests
{
    public class EdytorTests
    {
        /// <summary>
        /// One contractor K1 and two goods priced 2.35 and 3.10 with stocks 100 and 50; every total
        /// and stock asserted below is built from these values.
        /// </summary>
        private static void Dane()
        {
            Sql("Insert into kontrah(symbol,skrot,nazwa1,miasto,symbol_fpl) Values('K1','ABC','Alfa sp.','Kraków','G')");
            Sql("Insert into towary(symbol,nazwa1,jm,cena,vat,stan) Values('T1','Mąka','kg',2.35,22,100)");
            Sql("Insert into towary(symbol,nazwa1,jm,cena,vat,stan) Values('T2','Cukier','kg',3.10,7,50)");
        }

        // Wybór kontrahenta w frmKontrah(0), potem pozycje w edytorze i Zapisz
        private static void NowyDokument(frmMain m, string menu, params object[] pozycje)
        {
            // pozycje is read in pairs: an int index into comboBox1_towary followed by a quantity
            // string, so 0, "2", 1, "3" adds two units of the first good and three of the second.
            // Both Gdy timers are armed before Klik(m, menu), because that click opens frmKontrah
            // modally and the rest runs inside its message loop.
            Gdy<frmKontrah>(k =>
            {
                // The search must run before a row can be focused; row 0 is K1, the only
                // contractor seeded.
                Klik(k, "button1_Click");
                Pole<ListView>(k, "listView1_kontrah").Items[0].Focused = true;
                Klik(k, "menuItem2_Click");
            });
            Gdy<frmZamowienie>(z =>
            {
                for (int i = 0; i < pozycje.Length; i += 2)
                {
                    Pole<ComboBox>(z, "comboBox1_towary").SelectedIndex = (int)pozycje[i];
                    Pole<TextBox>(z, "textBox1_ilosc").Text = (string)pozycje[i + 1];
                    // Each pair is added as its own position before the single save below.
                    Klik(z, "menuItem3_Click");
                }
                Klik(z, "menuItem1_Click");
            });
            Klik(m, menu);
        }

        [Fact]
        public void NoweZamowienieZapisaneZEdytoraJestNaLiscie()
        {
            NowaBaza();
            Dane();
            frmMain m = new frmMain();
            // Menu item 4 with pairs 0,"2",1,"3" gives 2 × 2.35 + 3 × 3.10 = 4.70 + 9.30 = 14.00,
            // which is also the netto sum the list label must show.
            NowyDokument(m, "menuItem4_Click", 0, "2", 1, "3");
            Assert.Equal(1, Liczba("select count(*) from zamowienia where forma_dok=0 and flaga=1 and symbol_ktr='K1' and symbol_fpl='G'"));
            Assert.Equal(2 * 2.35 + 3 * 3.10, Liczba("select wartosc from zamowienia"), 6);
            // Both positions must be saved with flaga 1, the same flag the new order carries.
            Assert.Equal(2, Liczba("select count(*) from zamowienia_skl where flaga=1 and id_zamowienia_inst=1"));
            frmListaZamowien l = new frmListaZamowien(0);
            ListView lista = Pole<ListView>(l, "listView1_lista_zam");
            Assert.Equal("ZAM/1/1", lista.Items[0].Text);
            Assert.Equal("Wartość netto : " + (14.0).ToString("0.00"), Pole<Label>(l, "label3").Text);
        }

        [Fact]
        public void ZmianaIlosciZapisanegoZamowieniaZmieniaSume()
        {
            NowaBaza();
            Dane();
            frmMain m = new frmMain();
            NowyDokument(m, "menuItem4_Click", 0, "2", 1, "3");
            // Setting flaga to 2 marks the order as already sent, so the later check that flaga is
            // back to 1 shows that editing marks it again.
            Sql("Update zamowienia set flaga=2");
            frmListaZamowien l = new frmListaZamowien(0);
            // Focusing row 0 and clicking the list's menuItem1 opens the editor for that order,
            // where the Gdy action below runs.
            Pole<ListView>(l, "listView1_lista_zam").Items[0].Focused = true;
            Gdy<frmZamowienie>(z =>
            {
                ListView pozycje = Pole<ListView>(z, "listView1_pozycje");
                Assert.Equal(2, pozycje.Items.Count);
                // Row 1 is the T2 position; its quantity 3 becomes 1, so the total falls to 2 ×
                // 2.35 + 1 × 3.10 = 7.80.
                pozycje.Items[1].Focused = true;
                Pole<TextBox>(z, "textBox1_ilosc").Text = "1";
                Klik(z, "menuItem4_Click");
                Klik(z, "menuItem1_Click");
            });
            Klik(l, "menuItem1_Click");
            Assert.Equal(2 * 2.35 + 3.10, Liczba("select wartosc from zamowienia"), 6);
            Assert.Equal(1, Liczba("select flaga from zamowienia"));
            Assert.Equal("Wartość netto : " + (7.8).ToString("0.00"), Pole<Label>(l, "label3").Text);
        }

        [Fact]
        public void FakturaZdejmujeStanAUsunietaPozycjaGoOddaje()
        {
            NowaBaza();
            Dane();
            frmMain m = new frmMain();
            // Menu item 5 makes an invoice: T1 loses 4 of 100 and T2 loses 5 of 50, leaving 96 and
            // 45.
            NowyDokument(m, "menuItem5_Click", 0, "4", 1, "5");
            Assert.Equal(96, Liczba("select stan from towary where symbol='T1'"));
            Assert.Equal(45, Liczba("select stan from towary where symbol='T2'"));
            Assert.Equal("FV/1/1", Skalar("select numer_zam from zamowienia where forma_dok=9"));
            frmListaZamowien l = new frmListaZamowien(9);
            Pole<ListView>(l, "listView1_lista_zam").Items[0].Focused = true;
            Gdy<frmFaktury>(z =>
            {
                // Deleting the second position (T2, 5 units) and saving gives those units back, so
                // T2 returns to 50 while T1 stays at 96.
                Pole<ListView>(z, "listView1_pozycje").Items[1].Focused = true;
                Klik(z, "menuItem5_Click");
                Klik(z, "menuItem1_Click");
            });
            Klik(l, "menuItem1_Click");
            Assert.Equal(96, Liczba("select stan from towary where symbol='T1'"));
            Assert.Equal(50, Liczba("select stan from towary where symbol='T2'"));
        }

        [Fact]
        public void ZamowienieZapisaneJakoFakturaZdejmujeStan()
        {
            NowaBaza();
            Dane();
            // A saved order for 4 × T1 leaves the stock at 100.
            NowyDokument(new frmMain(), "menuItem4_Click", 0, "4");
            Assert.Equal(100, Liczba("select stan from towary where symbol='T1'"));
            TZamowienie zam = new TZamowienie();
            // The order is reloaded by id and id_inst and saved through an editor built with 9 as
            // its last argument; the row then has forma_dok 9 and the same 4 units come off T1.
            frmMain.WczytajZamowienie(1, 1, ref zam);
            Klik(new frmZamowienie(zam, 0, 9), "menuItem1_Click");
            Assert.Equal(9, Liczba("select forma_dok from zamowienia"));
            Assert.Equal(96, Liczba("select stan from towary where symbol='T1'"));
        }

        [Fact]
        public void NoweWZMaSwojRodzaj()
        {
            NowaBaza();
            Dane();
            // Menu item 6 creates a document numbered WZ/1/1 with forma_dok 8; its one unit of T2
            // does not lower the stock of 50.
            NowyDokument(new frmMain(), "menuItem6_Click", 1, "1");
            Assert.Equal("WZ/1/1", Skalar("select numer_zam from zamowienia where forma_dok=8"));
            Assert.Equal(50, Liczba("select stan from towary where symbol='T2'"));
        }

        [Fact]
        public void NowaPozycjaMaUpustKontrahentaNaTowar()
        {
            NowaBaza();
            Dane();
            // T3 is the third good inserted, hence combo index 2. Only the K1 discount applies: 2
            // × 2.50 less 10% = 4.50, plus 1 × 2.35 for T1 with no discount, because the 5% row
            // belongs to K2.
            Sql("Insert into towary(symbol,nazwa1,jm,cena,vat,stan) Values('T3','Sól','kg',2.50,22,10)");
            Sql("Insert into upusty_kontrah(symbol_ktr,symbol_art,upust) Values('K1','T3',10)");
            Sql("Insert into upusty_kontrah(symbol_ktr,symbol_art,upust) Values('K2','T1',5)");
            NowyDokument(new frmMain(), "menuItem4_Click", 2, "2", 0, "1");
            Assert.Equal(10, Liczba("select upust from zamowienia_skl where symbol_art='T3'"));
            Assert.Equal(0, Liczba("select upust from zamowienia_skl where symbol_art='T1'"));
            Assert.Equal(4.50 + 2.35, Liczba("select wartosc from zamowienia"), 6);
        }

        [Fact]
        public void KPZPlatnosciJestWKasieIWydrukowane()
        {
            string dir = NowaBaza();
            Dane();
            Sql("Insert into platnosci(symbol_ktr,numer,data,termin,kwota) Values('K1','FV/7/2','2026-11-01 00:00:00','2026-11-15 00:00:00',123.45)");
            // After the search, menuItem1 on the focused contractor opens the payments form of K1.
            frmKontrah k = new frmKontrah(1);
            Klik(k, "button1_Click");
            Pole<ListView>(k, "listView1_kontrah").Items[0].Focused = true;
            Gdy<frmPlatnosci>(p =>
            {
                ListView lista = Pole<ListView>(p, "listView1_platnosci");
                Assert.Equal("FV/7/2", lista.Items[0].Text);
                lista.Items[0].Focused = true;
                // Pays 100,50 of the 123.45 due; the kasa row must hold 100.5 and the printout
                // must spell the amount in words.
                Pole<TextBox>(p, "textBox1_kwota").Text = "100,50";
                // The print form is armed inside the payments action because it only opens after
                // frmPlatnosci's menuItem1; its button1 prints to the PrinterCE file read back
                // below.
                Gdy<frmDrukowanie>(d => { Klik(d, "button1_Click"); d.Close(); });
                Klik(p, "menuItem1_Click");
                p.Close();
            });
            Klik(k, "menuItem1_Click");
            Assert.Equal(1, Liczba("select count(*) from kasa where symbol_ktr='K1' and numerdok='FV/7/2' and wartosc=100.5 and flaga=1"));
            string wydruk = Drukarka(dir);
            Assert.Contains("KP NR KP/1/1", wydruk);
            Assert.Contains("Płatnik : Alfa sp.", wydruk);
            Assert.Contains("Kwota : " + (100.5).ToString("0.00"), wydruk);
            Assert.Matches(@"sto\s+zł\.\s+pięćdziesiąt\s+gr\.", wydruk);
        }
    }
}
