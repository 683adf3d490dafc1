/*
 * Tests the main list forms against a fresh database: contractor search, the order list's date
 * range and netto sum, invoice deletion, saved column layout, sorting, and printing of the
 * contractor list. Rows are inserted with plain SQL through the Pomoc helpers, the forms are
 * driven by calling their private handlers, and results are checked through their ListView and
 * Label fields. Kolumna turns a list column into an array so a whole ordering can be compared in
 * one assert.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using Zamowienia;
using static Tests.Pomoc;

namespace Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Three contractors, K1 and K3 in Kraków; ABC, BCD and AXE are the values the search
        /// asserts read from column 0.
        /// </summary>
        private static void Kontrahenci()
        {
            Sql("Insert into kontrah(symbol,skrot,nazwa1,miasto,ulica,nip) Values('K1','ABC','Alfa sp.','Kraków','Długa 1','111')");
            Sql("Insert into kontrah(symbol,skrot,nazwa1,miasto,ulica,nip) Values('K2','BCD','Beta','Warszawa','Krótka 2','222')");
            Sql("Insert into kontrah(symbol,skrot,nazwa1,miasto,ulica,nip) Values('K3','AXE','Gamma','Kraków','Polna 3','333')");
        }

        /// <summary>
        /// Every document belongs to K1 with id_inst 1 and number D/&lt;id&gt;. The value is
        /// written with InvariantCulture so the SQL always gets a decimal point, whatever the
        /// current culture.
        /// </summary>
        private static void Dokument(int id, int forma_dok, DateTime data, double wartosc, int flaga)
        {
            Sql("Insert into zamowienia(id,id_inst,numer_zam,data_zamowienia,symbol_ktr,wartosc,flaga,forma_dok) Values(" + id + ",1,'D/" + id + "','"
                + data.ToString("yyyy-MM-dd HH:mm:ss") + "','K1'," + wartosc.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + flaga + "," + forma_dok + ")");
        }

        private static string[] Kolumna(ListView lista, int k)
        {
            string[] w = new string[lista.Items.Count];
            // A row with fewer than k+1 subitems would throw here.
            for (int i = 0; i < w.Length; i++) w[i] = lista.Items[i].SubItems[k].Text;
            return w;
        }

        [Fact]
        public void StartNaPustymFolderzeTworzyBaze()
        {
            string dir = NowaBaza();
            Assert.True(File.Exists(Path.Combine(dir, "Zamowienia.sdf")));
            Assert.Equal(1, Liczba("select count(*) from tblSettings"));
            Assert.Equal(0, Liczba("select count(*) from zamowienia"));
        }

        [Fact]
        public void KontrahenciSzukaniePoTekscieIPierwszychLiterach()
        {
            NowaBaza();
            Kontrahenci();
            frmKontrah f = new frmKontrah(1);
            ListView lista = Pole<ListView>(f, "listView1_kontrah");
            // The free text "Warsz" matches only Warszawa, which gives BCD.
            Pole<TextBox>(f, "textBox1").Text = "Warsz";
            Klik(f, "button1_Click");
            Assert.Equal(new[] { "BCD" }, Kolumna(lista, 0));
            Pole<TextBox>(f, "textBox1").Text = "";
            // With the text cleared, comboBox1 index 1 leaves ABC and AXE; choosing "X" in
            // comboBox2 then narrows the list to AXE alone.
            Pole<ComboBox>(f, "comboBox1").SelectedIndex = 1;
            Klik(f, "button1_Click");
            Assert.Equal(new[] { "ABC", "AXE" }, Kolumna(lista, 0));
            Pole<ComboBox>(f, "comboBox2").SelectedIndex = Pole<ComboBox>(f, "comboBox2").Items.IndexOf("X");
            Klik(f, "button1_Click");
            Assert.Equal(new[] { "AXE" }, Kolumna(lista, 0));
        }

        [Fact]
        public void ListaZamowienTrzymaSieDatISumujeNetto()
        {
            NowaBaza();
            Kontrahenci();
            // With the default date range, list 0 shows forma_dok 0 and 1: documents 1 and 2 give
            // 10.5 + 4.5 = 15.00, while the 5-day-old order and the forma_dok 9 document are left
            // out.
            Dokument(1, 0, DateTime.Now, 10.5, 1);
            Dokument(2, 1, DateTime.Now, 4.5, 1);
            Dokument(3, 0, DateTime.Now.AddDays(-5), 100, 1);
            Dokument(4, 9, DateTime.Now, 7, 1);
            frmListaZamowien f = new frmListaZamowien(0);
            ListView lista = Pole<ListView>(f, "listView1_lista_zam");
            Assert.Equal(2, lista.Items.Count);
            Assert.Equal("Wartość netto : " + (15.0).ToString("0.00"), Pole<Label>(f, "label3").Text);
            // Moving the start date 10 days back brings in document 3: 15 + 100 = 115.00.
            Pole<DateTimePicker>(f, "dateTimePicker1").Value = DateTime.Now.AddDays(-10);
            Klik(f, "button1_Click");
            Assert.Equal(3, lista.Items.Count);
            Assert.Equal("Wartość netto : " + (115.0).ToString("0.00"), Pole<Label>(f, "label3").Text);
        }

        [Fact]
        public void UsuniecieFakturyOddajeStanIZaznaczenieDoWyslania()
        {
            NowaBaza();
            Kontrahenci();
            Sql("Insert into towary(symbol,nazwa1,cena,vat,stan) Values('T1','Towar',2,22,10)");
            // An invoice with flaga 2 and one position of 3 units of T1, whose stock is 10.
            Dokument(1, 9, DateTime.Now, 6, 2);
            Sql("Insert into zamowienia_skl(id,id_inst,id_zamowienia,id_zamowienia_inst,symbol_art,ilosc,cena,vat,upust,flaga) Values(1,1,1,1,'T1',3,2,22,0,2)");
            frmListaZamowien f = new frmListaZamowien(9);
            ListView lista = Pole<ListView>(f, "listView1_lista_zam");
            lista.Items[0].Focused = true;
            // menuItem7 marks the focused document for sending by setting flaga back to 1.
            Klik(f, "menuItem7_Click");
            Assert.Equal(1, Liczba("select flaga from zamowienia where id=1"));
            // Deletion asks for confirmation in a message box, so the Yes answer is armed before
            // the click and stopped afterwards; the 3 units go back to stock, 10 + 3 = 13.
            Timer t = Odpowiedz(DialogResult.Yes);
            Klik(f, "menuItem2_Click");
            t.Stop();
            Assert.Equal(13, Liczba("select stan from towary where symbol='T1'"));
            Assert.Equal(0, Liczba("select count(*) from zamowienia_skl"));
            Assert.Empty(lista.Items);
        }

        [Fact]
        public void UkladKolumnWracaNaNowymFormularzu()
        {
            NowaBaza();
            Kontrahenci();
            frmKontrah f = new frmKontrah(1);
            ListView lista = Pole<ListView>(f, "listView1_kontrah");
            // Moves the first column to the end and sets its width to 77; menuItem3 saves the
            // layout, and a new form must restore both the order and the width.
            ColumnHeader symbol = lista.Columns[0];
            lista.Columns.RemoveAt(0);
            lista.Columns.Add(symbol);
            symbol.Width = 77;
            Klik(f, "menuItem3_Click");
            f.Dispose();
            f = new frmKontrah(1);
            lista = Pole<ListView>(f, "listView1_kontrah");
            Assert.Equal("Nazwa", lista.Columns[0].Text);
            Assert.Equal("Symbol", lista.Columns[lista.Columns.Count - 1].Text);
            Assert.Equal(77, lista.Columns[lista.Columns.Count - 1].Width);
            // After a search the data must follow the moved column: the last subitem holds ABC and
            // the item's own text is now the name.
            Klik(f, "button1_Click");
            Assert.Equal("ABC", lista.Items[0].SubItems[lista.Columns.Count - 1].Text);
            Assert.Equal("Alfa sp.", lista.Items[0].Text);
        }

        [Fact]
        public void SortowanieWedlugWartosciWObieStrony()
        {
            NowaBaza();
            Kontrahenci();
            Dokument(1, 0, DateTime.Now, 20, 1);
            Dokument(2, 0, DateTime.Now, 5, 1);
            Dokument(3, 0, DateTime.Now, 100, 1);
            frmListaZamowien f = new frmListaZamowien(0);
            f.Show();
            ListView lista = Pole<ListView>(f, "listView1_lista_zam");
            // Column 2 holds the value; the first click sorts it ascending to 5, 20, 100, and a
            // second click on the same column reverses the order.
            Klik(f, "listView1_lista_zam_ColumnClick", new ColumnClickEventArgs(2));
            Assert.Equal(new[] { 5.0, 20.0, 100.0 }, Array.ConvertAll(Kolumna(lista, 2), double.Parse));
            Klik(f, "listView1_lista_zam_ColumnClick", new ColumnClickEventArgs(2));
            Assert.Equal(new[] { 100.0, 20.0, 5.0 }, Array.ConvertAll(Kolumna(lista, 2), double.Parse));
            f.Close();
        }

        [Fact]
        public void WydrukListyKontrahentowNaObuDrukarkach()
        {
            string dir = NowaBaza();
            Kontrahenci();
            // The changed surname is reloaded by OdczytajParametry and must appear in the thermal
            // printout.
            Sql("Update tblHandlowcy set nazwisko='Nowak'");
            frmMain.OdczytajParametry();
            frmKontrah f = new frmKontrah(1);
            Klik(f, "button1_Click");
            // rodzaj_drukarki is changed directly in tblSettings without reloading parameters: 1
            // sends the list to the COM file and 0 to the PrinterCE file, and each output is
            // checked for the header and contractor data.
            Sql("Update tblSettings set rodzaj_drukarki=1");
            Klik(f, "menuItem4_Click");
            string com = Com(dir);
            Assert.Contains("Lista kontrahentów", com);
            Assert.Contains("Nowak", com);
            Assert.Contains("Alfa sp.", com);
            Assert.Contains("Warszawa", com);
            Sql("Update tblSettings set rodzaj_drukarki=0");
            Klik(f, "menuItem4_Click");
            string prn = Drukarka(dir);
            Assert.Contains("Lista kontrahentów", prn);
            Assert.Contains("Gamma", prn);
            Assert.Contains("Polna 3", prn);
        }
    }
}
