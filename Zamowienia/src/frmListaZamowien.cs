/*
 * Lists documents from the zamowienia table, joined to kontrah, whose date falls between the two
 * pickers, filtered by forma_dok according to the rodzaj given to the constructor. Wyswietl
 * rebuilds the ListView and stores a TZamowienie in each row's Tag. Przelicz sums those Tags into
 * the net total label, and the menu handlers read the focused row's Tag to edit, delete, print or
 * re-flag a document. The column layout is loaded through frmMain before the first listing, and
 * saved when the form closes or when the user asks. sort_kol and rosnaco are shared by the
 * in-memory column sort and the SQL ordering used on reload.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlServerCe;
using RES;

namespace Zamowienia
{
    public partial class frmListaZamowien : Form
    { public int sort_kol = 0;
      /// <summary>
      /// Sort direction handed to frmMain.SortListView; a repeated click on the same column flips
      /// it. Wyswietl's SQL ORDER BY does not use it.
      /// </summary>
      public bool rosnaco = true;
      /// <summary>
      /// 0 lists forma_dok 0 or 1, 9 lists 9 and 8 lists 8; any other value adds no forma_dok
      /// filter. The same value picks the edit form in menuItem1_Click and is passed to
      /// frmDrukowanie.
      /// </summary>
      public int rodzaj = 0;

       
        public frmListaZamowien(int _rodzaj)
        { InitializeComponent();
            rodzaj = _rodzaj;
            if (rodzaj == 9)
            { this.Text = "Lista dokumentów"; }
            if (rodzaj == 8)
            { this.Text = "Lista wydań zewnętrznych"; }
            // Settings are read before the first Wyswietl. Wyswietl fills cells by matching header
            // text, so whatever columns the ListView holds at that point get the right values.
            frmMain.OdczytajUstawienia(listView1_lista_zam);
            // Both pickers start on today, so the first listing covers only today's documents,
            // from 00:00:00 to 23:59:59.
            dateTimePicker1.Value = DateTime.Now;
            dateTimePicker2.Value = DateTime.Now;
            listView1_lista_zam.SmallImageList = frmMain.imageList1;
            Wyswietl(sort_kol);
        }
        /// <summary>
        /// Adds wartosc from the Tag of every row currently shown; an empty list gives 0. It relies
        /// on each Tag being a TZamowienie, as Wyswietl sets them.
        /// </summary>
        private double Przelicz()
        { TZamowienie _zam;
          double _suma = 0;
            for (int i = 0; i < listView1_lista_zam.Items.Count; i++)
            { _zam = (TZamowienie)listView1_lista_zam.Items[i].Tag;
              _suma = _suma + _zam.wartosc; 
             }
            return _suma;
       }
        private void Wyswietl(int kolumna)
        { int i;
          bool _kolor;
         // EndUpdate is outside the try, so the list is redrawn even when the query fails and the
         // error is shown in a message box.
         listView1_lista_zam.BeginUpdate();
            listView1_lista_zam.Items.Clear();
            try
            {
           
            
                i = 0;
                _kolor = false;
                SqlCeCommand _zapytanie = frmMain.con.CreateCommand();
                string _polecenie = "Select A.id,A.id_inst,A.numer_zam,A.data_zamowienia,A.wartosc,A.flaga,B.symbol,B.skrot,B.nazwa1,A.forma_dok From zamowienia A";
                _polecenie = _polecenie + " left outer join kontrah B On (A.symbol_ktr=B.symbol)";
                // Only the date part of each picker is used, and both ends are inclusive: picking
                // days 5 and 7 of one month gives 5th 00:00:00 to 7th 23:59:59. If the first day
                // is after the second, no rows match.
                _polecenie = _polecenie + " Where A.data_zamowienia>='" + dateTimePicker1.Value.Date.ToString("yyyy-MM-dd") + " 00:00:00' and A.data_zamowienia<='" + dateTimePicker2.Value.Date.ToString("yyyy-MM-dd") + " 23:59:59'";
                 if (rodzaj == 0)
                { _polecenie = _polecenie + " and (A.forma_dok=0 or A.forma_dok=1) "; }
                 if (rodzaj == 9)
                 { _polecenie = _polecenie + " and (A.forma_dok=9) "; }
                 if (rodzaj == 8)
                 { _polecenie = _polecenie + " and (A.forma_dok=8) "; }
                //sortowanie
                switch (kolumna)
                { case 0: _polecenie = _polecenie + " Order by A.numer_zam ";
                    break;
                  case 1: _polecenie = _polecenie + " Order by B.symbol,B.nazwa1 ";
                    break;
                  case 2: _polecenie = _polecenie + " Order by A.wartosc ";
                    break;
                  case 3:; _polecenie = _polecenie + " Order by A.data_zamowienia";
                    break;
                }
                // Column indexes 0 to 3 order by number, contractor symbol then name, value, or
                // date. Any other index leaves the query without ORDER BY.
                _zapytanie.CommandText = _polecenie;
                SqlCeDataReader _odczyt = _zapytanie.ExecuteReader();
                TZamowienie _zam;
                ListViewItem _elementl;
                while (_odczyt.Read())
                {
                    // Each field is read in its own try, so a NULL, such as contractor fields with
                    // no kontrah match on the left outer join, falls back to a default instead of
                    // dropping the row. An unreadable date keeps whatever new TZamowienie() set.
                    _zam = new TZamowienie();
                    try
                    { _zam.id = _odczyt.GetInt32(0); }
                    catch
                    { _zam.id = 0; }
                    try
                    { _zam.id_inst = _odczyt.GetInt32(1); }
                    catch
                    { _zam.id_inst = 0; }
                    try
                    { _zam.numer_zam = _odczyt.GetString(2); }
                    catch
                    { _zam.numer_zam = ""; }
                    try
                    { _zam.data_zamowienia = _odczyt.GetDateTime(3); }
                    catch
                    { }
                    try
                    { _zam.wartosc = _odczyt.GetDouble(4); }
                    catch
                    { _zam.wartosc = 0; }
                    try
                    { _zam.flaga = _odczyt.GetInt32(5); }
                    catch
                    { _zam.flaga = 0; }
                    try
                    { _zam.symbol_ktr = _odczyt.GetString(6); }
                    catch
                    { _zam.symbol_ktr = ""; }
                    try
                    { _zam._skrot = _odczyt.GetString(7); }
                    catch
                    { _zam._skrot = ""; }
                    try
                    { _zam.nazwak = _odczyt.GetString(8); }
                    catch
                    { _zam.nazwak = ""; }
                    try
                    { _zam.forma_dok = _odczyt.GetInt32(9); }
                    catch
                    { _zam.forma_dok = 0; }
                    // A new item has one subitem, its Text. Adding one per further column makes
                    // SubItems[i] valid for every column index used below.
                    _elementl = new ListViewItem();
                    i = 1;
                    for (; i < listView1_lista_zam.Columns.Count; i++)
                    { _elementl.SubItems.Add(""); }
                    i = 0;
                    // Cells are matched by header text, not position. For example, if "Data" sits
                    // at index 0, the date goes into the item's Text. Columns with any other
                    // header stay empty.
                    for (; i < listView1_lista_zam.Columns.Count; i++)
                    {
                        if (listView1_lista_zam.Columns[i].Text == "Numer")
                        {
                            if (i == 0)
                            { _elementl.Text = _zam.numer_zam; }
                            else
                            { _elementl.SubItems[i].Text = _zam.numer_zam; }
                        }
                        if (listView1_lista_zam.Columns[i].Text == "Kontrahent")
                        {
                            if (i == 0)
                            { _elementl.Text = _zam.nazwak; }
                            else
                            { _elementl.SubItems[i].Text = _zam.nazwak; }
                        }
                        if (listView1_lista_zam.Columns[i].Text == "Wartość")
                        {
                            if (i == 0)
                            { _elementl.Text = _zam.wartosc.ToString("0.00"); }
                            else
                            { _elementl.SubItems[i].Text = _zam.wartosc.ToString("0.00"); }
                        }
                        if (listView1_lista_zam.Columns[i].Text == "Data")
                        {
                            if (i == 0)
                            { _elementl.Text = _zam.data_zamowienia.ToString("dd-MM-yyyy"); }
                            else
                            { _elementl.SubItems[i].Text = _zam.data_zamowienia.ToString("dd-MM-yyyy"); }

                        }
                       
                    }
                    _elementl.Tag = _zam;
                    //ustawienie koloru
                    if (_zam.flaga == 2) _elementl.ImageIndex = 2;
                    // Row colours alternate. _kolor starts false, so the first row is tinted, the
                    // second white, and so on.
                    if (_kolor == true)
                    {
                        _elementl.BackColor = Color.White;
                        _kolor = false;
                    }
                    else
                    {
                        
                        _elementl.BackColor = Color.FromArgb(193,236,231); 
                        _kolor = true;
                    }
                    listView1_lista_zam.Items.Add(_elementl);
                }
                // The reader and command are disposed only on this success path.
                _odczyt.Close();
                _odczyt.Dispose();
                _odczyt = null;
                _zapytanie.Dispose();
           
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
            // The total is taken from whatever rows were added, including when the loop stopped
            // early on an exception.
            label3.Text = "Wartość netto : " + Przelicz().ToString("0.00");
            listView1_lista_zam.EndUpdate();
       }

        private void contextMenu1_Popup(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Saves on demand through ZapiszUstawieniaNew, while closing the form calls
        /// ZapiszUstawienia.
        /// </summary>
        private void menuItem4_Click(object sender, EventArgs e)
        { frmMain.ZapiszUstawieniaNew(listView1_lista_zam);
        }

        private void frmListaZamowien_Closed(object sender, EventArgs e)
        { frmMain.ZapiszUstawienia(listView1_lista_zam); }

        private void button1_Click(object sender, EventArgs e)
        { Wyswietl(sort_kol); }

        /// <summary>
        /// Clicking a new column sorts by it in the current direction without flipping it. Clicking
        /// the same column again reverses the direction. sort_kol also sets the ORDER BY the next
        /// time Wyswietl runs.
        /// </summary>
        private void listView1_lista_zam_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == sort_kol)
            {
                rosnaco = !rosnaco;
                frmMain.SortListView(listView1_lista_zam, rosnaco, sort_kol);
            }
            else
            {
                sort_kol = e.Column;
                frmMain.SortListView(listView1_lista_zam, rosnaco, sort_kol);
            }
        }

        private void menuItem1_Click(object sender, EventArgs e)
       { if (listView1_lista_zam.FocusedItem != null)
            {
                try
                {
                    // The row's Tag is passed by ref, so WczytajZamowienie can replace _zam with
                    // the reloaded record. The contractor is then loaded into the shared
                    // frmMain.kontrah, which is created on first use.
                    TZamowienie _zam = (TZamowienie)listView1_lista_zam.FocusedItem.Tag;
                    frmMain.WczytajZamowienie(_zam.id, _zam.id_inst, ref _zam);
                    frmMain.ListaKontrahentow.Clear();
                    if (frmMain.kontrah == null) frmMain.kontrah = new TKontrahent();
                    frmMain.WczytajKontrahenta(_zam.symbol_ktr, ref frmMain.kontrah, false);
                    // For a rodzaj other than 0, 8 or 9 no form opens, but the list is still
                    // reloaded.
                    if (rodzaj == 0)
                    {
                        frmZamowienie _edzam = new frmZamowienie(_zam, 0, 0);
                        _edzam.ShowDialog();
                        _edzam.Dispose();
                        _edzam = null;
                    }
                    if (rodzaj == 9)
                    {
                        frmFaktury _edzam = new frmFaktury(_zam, 0, 0);
                        _edzam.ShowDialog();
                        _edzam.Dispose();
                        _edzam = null;
                    }
                    if (rodzaj == 8)
                    {
                        frmWZ _edzam = new frmWZ(_zam, 0, 0);
                        _edzam.ShowDialog();
                        _edzam.Dispose();
                        _edzam = null;
                    }
                    Wyswietl(sort_kol);
                }
                catch (Exception ex)
                { MessageBox.Show(ex.Message); }
            }

        }

        private void menuItem3_Click(object sender, EventArgs e)
        {

        }

        private void menuItem2_Click(object sender, EventArgs e)
       { if (listView1_lista_zam.FocusedItem != null)
            {
                try
                {
                    // Button2 makes "No" the default answer.
                    if (MessageBox.Show("Czy na pewno usunąć wybrany dokument ?", "Kasowanie dokumentów", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        TZamowienie _zam = (TZamowienie)listView1_lista_zam.FocusedItem.Tag;
                        SqlCeCommand _zapytanie = frmMain.con.CreateCommand();
                        // The header is deleted first. For forma_dok 9, the item lines are then
                        // read and each symbol and quantity is passed to DodajStanMagazynowy. A
                        // failure on one line is skipped. This read must happen before the line
                        // delete below, or no lines would be left to read.
                        _zapytanie.CommandText = "Delete from zamowienia Where id=" + _zam.id.ToString("0") + " and id_inst=" + _zam.id_inst.ToString("0");
                        _zapytanie.ExecuteNonQuery();
                        if (_zam.forma_dok == 9)
                        {
                            _zapytanie.CommandText = "Select symbol_art,ilosc from zamowienia_skl Where id_zamowienia=" + _zam.id.ToString("0") + " and id_zamowienia_inst=" + _zam.id_inst.ToString("0");
                            SqlCeDataReader _odczyt = _zapytanie.ExecuteReader();
                            while (_odczyt.Read())
                            { 
                                try
                                {
                                    frmMain.DodajStanMagazynowy(_odczyt.GetString(0), _odczyt.GetDouble(1));
                                }
                                catch
                                { }
                            }
                            _odczyt.Close();
                            _odczyt.Dispose();
                            _odczyt = null;
                        }
                        _zapytanie.CommandText = "Delete from zamowienia_skl Where id_zamowienia=" + _zam.id.ToString("0") + " and id_zamowienia_inst=" + _zam.id_inst.ToString("0");
                        _zapytanie.ExecuteNonQuery();
                        _zapytanie.Dispose();
                        // After removing the row, Wyswietl(0) rebuilds the whole list ordered by
                        // document number, whatever sort_kol holds.
                        listView1_lista_zam.Items.Remove(listView1_lista_zam.FocusedItem);
                        Wyswietl(0);
                   }
                }
                catch (Exception ex)
                { MessageBox.Show(ex.Message); }
            }
        }

        private void menuItem5_Click(object sender, EventArgs e)
        { frmMain.KodyDrukarki();
            // KodyDrukarki runs first. Then frmMain.rodzaj_drukarki equal to 1 selects
            // DrukujlistViewT and any other value selects DrukujlistViewG. Both print the rows as
            // shown, with a title built from the picker dates and frmMain.handlowiec.
            if (frmMain.rodzaj_drukarki == 1)
                frmMain.DrukujlistViewT(listView1_lista_zam, "Lista dokumentów od dnia " + dateTimePicker1.Value.ToString("dd-MM-yyyy") + " do " + dateTimePicker2.Value.ToString("dd-MM-yyyy"),frmMain.handlowiec);
            else
                frmMain.DrukujlistViewG(listView1_lista_zam, "Lista dokumentów od dnia " + dateTimePicker1.Value.ToString("dd-MM-yyyy") + " do " + dateTimePicker2.Value.ToString("dd-MM-yyyy"),frmMain.handlowiec);
        }

        private void menuItem6_Click(object sender, EventArgs e)
        { if (listView1_lista_zam.FocusedItem != null)
            {
                try
                {
                    // The print form gets rodzaj and the focused document's id and id_inst. Any
                    // exception is silently ignored.
                    frmDrukowanie frm_drukuj = new frmDrukowanie(rodzaj, ((TZamowienie)listView1_lista_zam.FocusedItem.Tag).id, ((TZamowienie)listView1_lista_zam.FocusedItem.Tag).id_inst);
                    frm_drukuj.ShowDialog();
                    frm_drukuj.Dispose();
                    frm_drukuj = null;
                }
                catch
                { }
            }
       }

        private void menuItem7_Click(object sender, EventArgs e)
       { if (listView1_lista_zam.FocusedItem != null)
            {
                // Only rows with flaga 2 change. Flaga is set to 1 in the table and in the Tag,
                // and the icon is removed, so the row matches the database without a reload.
                if (((TZamowienie)listView1_lista_zam.FocusedItem.Tag).flaga == 2)
               {
                   SqlCeCommand _zapytanie = frmMain.con.CreateCommand();
                   _zapytanie.CommandText = "Update zamowienia set flaga=1 where id=" + ((TZamowienie)listView1_lista_zam.FocusedItem.Tag).id.ToString("0") + " and id_inst=" + ((TZamowienie)listView1_lista_zam.FocusedItem.Tag).id_inst.ToString("0");
                   _zapytanie.ExecuteNonQuery();
                   _zapytanie.Dispose();
                   ((TZamowienie)listView1_lista_zam.FocusedItem.Tag).flaga = 1;
                   listView1_lista_zam.FocusedItem.ImageIndex = -1;
               }
            }
        }


    }
}
