/*
 * Lists rows of the kontrah table read through the SQL CE connection frmMain.con, and lets the
 * user pick one row and hand its TKontrahent back through the static frmMain.kontrah. The
 * constructor clears that static and restores the column layout. The Szukaj button calls
 * Wyswietl(0), which builds a parameterized query from two one-character combo boxes and a text
 * box, reads the rows and fills the ListView. Each item's Tag holds its TKontrahent, and the menu
 * handlers read it to return the row or to open the payments dialog. Other handlers sort by a
 * clicked column through frmMain.SortListView, print the list, or save the column settings;
 * closing the form saves them again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace Zamowienia
{
	public class frmKontrah : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.ListView listView1_kontrah;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ContextMenu contextMenu1;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.ComboBox comboBox2;
        /// <summary>
        /// Column index and direction flag of the last client-side sort, kept between clicks so
        /// listView1_kontrah_ColumnClick can tell a repeat click from a new column.
        /// </summary>
        public int sort_kol = 0;
        public bool rosnaco = true;
        /// <summary>
        /// Copied from the constructor argument; the value 1 disables the Wybierz menu item, so the
        /// form cannot store a selection in frmMain.kontrah.
        /// </summary>
        public int wywolanie = 0;
        private System.Windows.Forms.MenuItem menuItem4;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

                public frmKontrah(int _w)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
                    frmMain.WyswietlZadanie(2);
            wywolanie = _w;
            // Cleared here so it stays null unless menuItem2_Click stores a row before the form
            // closes.
            frmMain.kontrah = null;
            // Runs after InitializeComponent because the list view and its six columns must
            // already exist.
            frmMain.OdczytajUstawienia(this.listView1_kontrah);
            if (wywolanie == 1) this.menuItem2.Enabled = false;
		}

/// <summary>
/// Clears the list and reloads it from the database; kolumna only picks the ORDER BY clause, and
/// button1 passes 0.
/// </summary>
private void Wyswietl(int kolumna)
{ 
    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            listView1_kontrah.BeginUpdate();
    listView1_kontrah.Items.Clear();
    try
    {
        String szukanytext = "";
        int ci = 0;
        SqlCeCommand sc = frmMain.con.CreateCommand();
        szukanytext = "Select symbol,skrot,nazwa1,nazwa2,kod,miasto,ulica,tel1,tel2,nip,flaga,symbol_fpl,poziom,symbol_trb From kontrah ";
        // The always-true condition lets each optional filter below append its own " and " without
        // checking whether it is the first condition.
        szukanytext += " Where 1=1 ";
        // Index 0 is the blank first item and -1 means no selection, so both leave the filter off.
        // Choosing "B" binds 'B%', which keeps only skrot values starting with B.
        if (comboBox1.SelectedIndex > 0)
        {
            szukanytext = szukanytext + " and skrot like @litera1 ";
            sc.Parameters.AddWithValue("@litera1", comboBox1.Text + "%");
        }
        // The leading underscore matches any single first character, so this tests the second
        // character of skrot. With "B" in the first box and "K" here, "BKOM" matches and "BAKO"
        // does not.
        if (comboBox2.SelectedIndex > 0)
        {
            szukanytext = szukanytext + " and skrot like @litera2 ";
            sc.Parameters.AddWithValue("@litera2", "_" + comboBox2.Text + "%");
        }
        // The four OR tests are wrapped in parentheses so they form one condition inside the AND
        // chain. Text "Kra" binds '%Kra%' four times, matching that text anywhere in skrot,
        // nazwa1, miasto or ulica.
        if (textBox1.Text != "")
        {
            szukanytext += " and (";
            szukanytext = szukanytext + " (skrot like @tekst1) ";
            szukanytext = szukanytext + " or (nazwa1 like @tekst2) ";
            szukanytext = szukanytext + " or (miasto like @tekst3) ";
            szukanytext = szukanytext + " or (ulica like @tekst4) ";
            szukanytext += ")";
            sc.Parameters.AddWithValue("@tekst1", "%" + this.textBox1.Text + "%");
            sc.Parameters.AddWithValue("@tekst2", "%" + this.textBox1.Text + "%");
            sc.Parameters.AddWithValue("@tekst3", "%" + this.textBox1.Text + "%");
            sc.Parameters.AddWithValue("@tekst4", "%" + this.textBox1.Text + "%");
        }

        // A kolumna of 0 orders by skrot and 1 orders by nazwa1. A value with no case adds no
        // ORDER BY clause at all.
        switch (kolumna)
        {
            case 0: //symbol
                szukanytext += " order by skrot ";
                break;
            case 1: //nazwa
                szukanytext += " order by nazwa1 ";
                break;
            case 2: //miasto
                szukanytext += " oreder by miasto ";
                break;
            case 3: //ulica
                szukanytext += " oreder by ulica ";
                break;
            case 4: //nip
                szukanytext += " oreder by nip ";
                break;
        }

        sc.CommandText = szukanytext;
        SqlCeDataReader dr = sc.ExecuteReader();
        int rb = 0;
        while (dr.Read())
        {
            // Each field is read in its own try, so a value that cannot be read as its type, such
            // as NULL, becomes "" or 0 for that field only and the rest of the row is kept.
            TKontrahent k = new TKontrahent();
            try{	k.symbol = dr.GetString(0);}
            catch {	k.symbol = "";}
            try{	k.skrot = dr.GetString(1);}
            catch {	k.skrot = "";}
            try{	k.nazwa1 = dr.GetString(2);}
            catch {	k.nazwa1 = "";}
            try{	k.nazwa2 = dr.GetString(3);}
            catch {	k.nazwa2 = "";}
            try{	k.kod = dr.GetString(4);}
            catch {	k.kod = "";}
            try{	k.miasto = dr.GetString(5);}
            catch {	k.miasto = "";}
            try{	k.ulica = dr.GetString(6);}
            catch {	k.ulica = "";}
            try{	k.tel1 = dr.GetString(7);}
            catch {	k.tel1 = "";}
            try{	k.tel2 = dr.GetString(8);}
            catch {	k.tel2 = "";}
            try{	k.nip = dr.GetString(9);}
            catch {	k.nip = "";}
            try{	k.flaga = dr.GetInt32(10);}
            catch {	k.flaga = 0;}
            try{	k.forma_pl = dr.GetString(11);}
            catch {	k.forma_pl = "";}
              try{	k.poziom = dr.GetInt32(12);}
            catch {	k.poziom = 0;}
              try{	k.symbol_trb = dr.GetString(13);}
            catch {	k.symbol_trb = "";}
                        
                            // The item gets one blank subitem per column after the first, so
                            // SubItems[ci] is valid for every ci greater than 0; index 0 is the
                            // item's own Text.
                            System.Windows.Forms.ListViewItem lv = new ListViewItem();
                            lv.Text = "";
                            ci = 1;
                            while (ci < this.listView1_kontrah.Columns.Count)
                            {
                                lv.SubItems.Add("");
                                ci++;
                            }
                            ci = 0;
                            // Fields are placed by matching each column's header text rather than
                            // its position. A column whose header matches none of the six texts
                            // stays blank.
                            while (ci < this.listView1_kontrah.Columns.Count)
                            {
                                // The column headed "Symbol" shows skrot, not the symbol field.
                                if (this.listView1_kontrah.Columns[ci].Text == "Symbol")
                                {
                                    if (ci == 0)
                                    {
                                        lv.Text = k.skrot;
                                    }
                                    else
                                        lv.SubItems[ci].Text = k.skrot;
                                }
                                            if (this.listView1_kontrah.Columns[ci].Text == "Nazwa")
                                            {
                                                if (ci == 0)
                                                {
                                                    lv.Text = k.nazwa1;
                                                }
                                                else
                                                    lv.SubItems[ci].Text = k.nazwa1;
                                            }
                                            if (this.listView1_kontrah.Columns[ci].Text == "Miejscowość")
                                            {
                                                if (ci == 0)
                                                {
                                                    lv.Text = k.miasto;
                                                }
                                                else
                                                    lv.SubItems[ci].Text = k.miasto;
                                            }
                                            if (this.listView1_kontrah.Columns[ci].Text == "Adres")
                                            {
                                                if (ci == 0)
                                                {
                                                    lv.Text = k.ulica;
                                                }
                                                else
                                                    lv.SubItems[ci].Text = k.ulica;
                                            }

                                            if (this.listView1_kontrah.Columns[ci].Text == "NIP")
                                            {
                                                if (ci == 0)
                                                {
                                                    lv.Text = k.nip;
                                                }
                                                else
                                                    lv.SubItems[ci].Text = k.nip;
                                            }

                                            if (this.listView1_kontrah.Columns[ci].Text == "Tel1")
                                            {
                                                if (ci == 0)
                                                {
                                                    lv.Text = k.tel1;
                                                }
                                                else
                                                    lv.SubItems[ci].Text = k.tel1;
                                            }
                            
                            ci++;
                        }


                        // menuItem2_Click and menuItem1_Click read this TKontrahent back from the
                        // focused item. rb alternates 1 and 0, so rows 1, 3, 5 get the tinted
                        // background and rows 2, 4, 6 are white.
                        lv.Tag = k;
                        if (rb == 0)
                        {
                            rb = 1;
                            lv.BackColor = Color.FromArgb(193,236,231);
                        }
                        else
                        {
                            rb = 0;
                            lv.BackColor = Color.White;
                        }
                        this.listView1_kontrah.Items.Add(lv);                       
                    }
                    dr.Close();
                    dr.Dispose();
                    dr = null;
                    sc.Dispose();
            }
    catch (Exception e)
    {
        System.Windows.Forms.MessageBox.Show(e.Message);
    }

    // This sits outside the try, so the update is ended and the cursor restored whether the query
    // succeeded or its error was shown.
    this.listView1_kontrah.EndUpdate();
    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
	}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
            // Saves column settings on demand through ZapiszUstawieniaNew, a separate routine from
            // the ZapiszUstawienia call made on close.
            frmMain.ZapiszUstawieniaNew(this.listView1_kontrah);
		}

		private void frmKontrah_Closed(object sender, System.EventArgs e)
		{
            frmMain.ZapiszUstawienia(this.listView1_kontrah);
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			this.Wyswietl(0);}

		/// <summary>
		/// Does nothing when no item has focus; otherwise it stores the row's TKontrahent in
		/// frmMain.kontrah and closes the form.
		/// </summary>
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
		if (this.listView1_kontrah.FocusedItem != null)
			{
				frmMain.kontrah = (TKontrahent)listView1_kontrah.FocusedItem.Tag;
				this.Close();
			}
		}

		/// <summary>
		/// With sort_kol 0, clicking column 0 flips rosnaco before sorting. Clicking column 2
		/// instead sets sort_kol to 2 and sorts with rosnaco unchanged.
		/// </summary>
		private void listView1_kontrah_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
            if (e.Column == sort_kol)
            {
                rosnaco = !rosnaco;
                frmMain.SortListView(this.listView1_kontrah, rosnaco, sort_kol);
            }
            else
            {
                sort_kol = e.Column;
                frmMain.SortListView(this.listView1_kontrah, rosnaco, sort_kol);
            }
		}
        /// <summary>
        /// Opens frmPlatnosci modally for the focused row and disposes it after it closes. An
        /// exception thrown while building or showing the dialog is caught and ignored.
        /// </summary>
        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            if (this.listView1_kontrah.FocusedItem != null)
            {
                try
                {
                    frmPlatnosci fp = new frmPlatnosci((TKontrahent)listView1_kontrah.FocusedItem.Tag);
                    fp.ShowDialog();
                    fp.Dispose();
                    fp = null;
                }
                catch { }
            }
        }

        private void menuItem4_Click(object sender, EventArgs e)
        {
            // Called before rodzaj_drukarki is checked. The value 1 selects DrukujlistViewT and
            // any other value selects DrukujlistViewG; both get the list view, a title and
            // frmMain.handlowiec.
            frmMain.KodyDrukarki();
            if (frmMain.rodzaj_drukarki == 1)
                frmMain.DrukujlistViewT(listView1_kontrah, "Lista kontrahentów ", frmMain.handlowiec);
            else
                frmMain.DrukujlistViewG(listView1_kontrah, "Lista kontrahentów ", frmMain.handlowiec);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container only on an explicit dispose, then lets the base form
			// release its own resources.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Both combo boxes get a blank first item at index 0, which Wyswietl treats as no filter.
		/// The six column header texts set here are the ones Wyswietl matches when placing fields.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.button1 = new System.Windows.Forms.Button();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.listView1_kontrah = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.comboBox2 = new System.Windows.Forms.ComboBox();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			this.mainMenu1.MenuItems.Add(this.menuItem4);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Płatności";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Wybierz";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// comboBox1
			// 
			this.comboBox1.BackColor = System.Drawing.Color.Moccasin;
			this.comboBox1.Items.Add("");
			this.comboBox1.Items.Add("A");
			this.comboBox1.Items.Add("B");
			this.comboBox1.Items.Add("C");
			this.comboBox1.Items.Add("D");
			this.comboBox1.Items.Add("E");
			this.comboBox1.Items.Add("F");
			this.comboBox1.Items.Add("G");
			this.comboBox1.Items.Add("H");
			this.comboBox1.Items.Add("I");
			this.comboBox1.Items.Add("J");
			this.comboBox1.Items.Add("K");
			this.comboBox1.Items.Add("L");
			this.comboBox1.Items.Add("M");
			this.comboBox1.Items.Add("N");
			this.comboBox1.Items.Add("O");
			this.comboBox1.Items.Add("P");
			this.comboBox1.Items.Add("Q");
			this.comboBox1.Items.Add("R");
			this.comboBox1.Items.Add("S");
			this.comboBox1.Items.Add("T");
			this.comboBox1.Items.Add("U");
			this.comboBox1.Items.Add("W");
			this.comboBox1.Items.Add("V");
			this.comboBox1.Items.Add("X");
			this.comboBox1.Items.Add("Y");
			this.comboBox1.Items.Add("Z");
			this.comboBox1.Items.Add("1");
			this.comboBox1.Items.Add("2");
			this.comboBox1.Items.Add("3");
			this.comboBox1.Items.Add("4");
			this.comboBox1.Items.Add("5");
			this.comboBox1.Items.Add("6");
			this.comboBox1.Items.Add("7");
			this.comboBox1.Items.Add("8");
			this.comboBox1.Items.Add("9");
			this.comboBox1.Items.Add("0");
			this.comboBox1.Location = new System.Drawing.Point(0, 0);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(32, 22);
			this.comboBox1.TabIndex = 0;
			// 
			// button1
			// 
			this.button1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.button1.Location = new System.Drawing.Point(187, 0);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(53, 21);
			this.button1.TabIndex = 1;
			this.button1.Text = "Szukaj";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// textBox1
			// 
			this.textBox1.BackColor = System.Drawing.Color.Moccasin;
			this.textBox1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.textBox1.Location = new System.Drawing.Point(62, 0);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(126, 21);
			this.textBox1.TabIndex = 2;
			// 
			// listView1_kontrah
			// 
			this.listView1_kontrah.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.listView1_kontrah.BackColor = System.Drawing.Color.White;
			this.listView1_kontrah.Columns.Add(this.columnHeader1);
			this.listView1_kontrah.Columns.Add(this.columnHeader2);
			this.listView1_kontrah.Columns.Add(this.columnHeader3);
			this.listView1_kontrah.Columns.Add(this.columnHeader4);
			this.listView1_kontrah.Columns.Add(this.columnHeader5);
			this.listView1_kontrah.Columns.Add(this.columnHeader6);
			this.listView1_kontrah.ContextMenu = this.contextMenu1;
			this.listView1_kontrah.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.listView1_kontrah.FullRowSelect = true;
			this.listView1_kontrah.Location = new System.Drawing.Point(0, 19);
			this.listView1_kontrah.Name = "listView1_kontrah";
			this.listView1_kontrah.Size = new System.Drawing.Size(240, 250);
			this.listView1_kontrah.TabIndex = 3;
			this.listView1_kontrah.View = System.Windows.Forms.View.Details;
			this.listView1_kontrah.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView1_kontrah_ColumnClick);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Symbol";
			this.columnHeader1.Width = 60;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Nazwa";
			this.columnHeader2.Width = 100;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Miejscowość";
			this.columnHeader3.Width = 80;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Adres";
			this.columnHeader4.Width = 60;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "NIP";
			this.columnHeader5.Width = 60;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Tel1";
			this.columnHeader6.Width = 60;
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.Add(this.menuItem3);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "Zapisz ustawienia kolumn";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// comboBox2
			// 
			this.comboBox2.BackColor = System.Drawing.Color.Moccasin;
			this.comboBox2.Items.Add("");
			this.comboBox2.Items.Add("A");
			this.comboBox2.Items.Add("B");
			this.comboBox2.Items.Add("C");
			this.comboBox2.Items.Add("D");
			this.comboBox2.Items.Add("E");
			this.comboBox2.Items.Add("F");
			this.comboBox2.Items.Add("G");
			this.comboBox2.Items.Add("H");
			this.comboBox2.Items.Add("I");
			this.comboBox2.Items.Add("J");
			this.comboBox2.Items.Add("K");
			this.comboBox2.Items.Add("L");
			this.comboBox2.Items.Add("M");
			this.comboBox2.Items.Add("N");
			this.comboBox2.Items.Add("O");
			this.comboBox2.Items.Add("P");
			this.comboBox2.Items.Add("Q");
			this.comboBox2.Items.Add("R");
			this.comboBox2.Items.Add("S");
			this.comboBox2.Items.Add("T");
			this.comboBox2.Items.Add("U");
			this.comboBox2.Items.Add("W");
			this.comboBox2.Items.Add("V");
			this.comboBox2.Items.Add("X");
			this.comboBox2.Items.Add("Y");
			this.comboBox2.Items.Add("Z");
			this.comboBox2.Items.Add("1");
			this.comboBox2.Items.Add("2");
			this.comboBox2.Items.Add("3");
			this.comboBox2.Items.Add("4");
			this.comboBox2.Items.Add("5");
			this.comboBox2.Items.Add("6");
			this.comboBox2.Items.Add("7");
			this.comboBox2.Items.Add("8");
			this.comboBox2.Items.Add("9");
			this.comboBox2.Items.Add("0");
			this.comboBox2.Location = new System.Drawing.Point(31, 0);
			this.comboBox2.Name = "comboBox2";
			this.comboBox2.Size = new System.Drawing.Size(32, 22);
			this.comboBox2.TabIndex = 4;
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "Drukowanie";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// frmKontrah
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.listView1_kontrah);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.comboBox1);
			this.Controls.Add(this.comboBox2);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "frmKontrah";
			this.Text = "Kontrahenci";
			this.Closed += new System.EventHandler(this.frmKontrah_Closed);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
