/*
 * Moves data between the device database behind frmMain.con and an FTP server, in one of four
 * modes given to the constructor: 0 connects and downloads zip files, 2 only loads zips already in
 * frmMain.sciezka, 1 exports pending rows to zips and uploads them, and 3 exports them and sets
 * their flags to 2 without uploading. Download and upload both begin in menuItem1_Click, which
 * subscribes Connection_OnConnect or Connection_OnConnect1 to Connection.Connected and then calls
 * polacz_GPRS, so the FTP work runs inside the connection event rather than after that call
 * returns. Incoming zips are unpacked by przylacz_pliki into .out files holding one SQL statement
 * per line, which obslugaSQL executes. Outgoing rows go the other way through GenerujPlik, which
 * writes INSERT lines into .in files that TPakowanie packs into zips. Exports pick rows whose
 * flaga is not 2, and a successful send moves rows from flaga 1 to 2; the six check boxes choose
 * the incoming categories and textBox1 is the running log.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using PalmTransmition;
using OpenNETCF.Net;
namespace Zamowienia
{
	/// <summary>
	/// Transfer window. Its behaviour is driven by pobieranie_czy_wysylanie, which is set in the
	/// constructor and read by every action method and both connection handlers.
	/// </summary>
	public class frmTransmisja : System.Windows.Forms.Form
	{
        /// <summary>
        /// Container that Dispose releases when it has been set.
        /// </summary>
        System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Shared by polacz_GPRS, which dials a destination, and by both FTP handlers, which call
        /// Disconnect when they finish. The constructor also uses it to list the destinations
        /// offered in comboBox1.
        /// </summary>
        public ConnectionManager Connection = new ConnectionManager();
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.CheckBox checkBox5;
        private System.Windows.Forms.CheckBox checkBox6;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Server address passed to ftp.Connect. Like haslo, polaczenie, port_gprs and handlo, it
        /// is filled from tblSettings by polacz_GPRS, so it stays at its initial value until that
        /// method has run.
        /// </summary>
        public string ip = "";
        public string haslo = "";
        /// <summary>
        /// Text matched against destination descriptions to choose the connection. polacz_GPRS
        /// overwrites it with the combo box text when an item is selected.
        /// </summary>
        public string polaczenie = "";
        /// <summary>
        /// Mode of the window: 0 downloads over the connection, 1 uploads over the connection, 2
        /// only loads local zips, 3 only exports locally and marks rows. The initial -1 matches no
        /// branch, so the constructor must set it before any action can run.
        /// </summary>
        public int pobieranie_czy_wysylanie = -1;
        /// <summary>
        /// Used as the FTP user name after all spaces are removed and it is lowercased. For
        /// example, a stored value of "Jan Nowak" logs in as "jannowak".
        /// </summary>
        public string handlo = "";
        public int port_gprs = 0;
        /// <summary>
        /// Releases the designer container, if present, before the base form cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.checkBox6 = new System.Windows.Forms.CheckBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "Start";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "Wyjście";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(1, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.Text = "Połączenie";
            // 
            // comboBox1
            // 
            this.comboBox1.Location = new System.Drawing.Point(0, 17);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(240, 22);
            this.comboBox1.TabIndex = 1;
            // 
            // checkBox1
            // 
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox1.Location = new System.Drawing.Point(1, 45);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(124, 20);
            this.checkBox1.TabIndex = 2;
            this.checkBox1.Text = "Kontrahenci";
            // 
            // checkBox2
            // 
            this.checkBox2.Checked = true;
            this.checkBox2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox2.Location = new System.Drawing.Point(1, 63);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(124, 20);
            this.checkBox2.TabIndex = 3;
            this.checkBox2.Text = "Towary";
            // 
            // checkBox3
            // 
            this.checkBox3.Checked = true;
            this.checkBox3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox3.Location = new System.Drawing.Point(140, 45);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(100, 20);
            this.checkBox3.TabIndex = 4;
            this.checkBox3.Text = "Katalogi";
            // 
            // checkBox4
            // 
            this.checkBox4.Checked = true;
            this.checkBox4.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox4.Location = new System.Drawing.Point(140, 63);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(100, 20);
            this.checkBox4.TabIndex = 5;
            this.checkBox4.Text = "Upusty";
            // 
            // checkBox5
            // 
            this.checkBox5.Checked = true;
            this.checkBox5.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox5.Location = new System.Drawing.Point(1, 82);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.Size = new System.Drawing.Size(100, 20);
            this.checkBox5.TabIndex = 6;
            this.checkBox5.Text = "Płatności";
            // 
            // checkBox6
            // 
            this.checkBox6.Checked = true;
            this.checkBox6.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox6.Location = new System.Drawing.Point(140, 82);
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.Size = new System.Drawing.Size(100, 20);
            this.checkBox6.TabIndex = 7;
            this.checkBox6.Text = "Zadania";
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.Color.Azure;
            this.textBox1.Location = new System.Drawing.Point(0, 121);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox1.Size = new System.Drawing.Size(240, 128);
            this.textBox1.TabIndex = 8;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(0, 248);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(240, 20);
            // 
            // timer1
            // 
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmTransmisja
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Moccasin;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.checkBox6);
            this.Controls.Add(this.checkBox5);
            this.Controls.Add(this.checkBox4);
            this.Controls.Add(this.checkBox3);
            this.Controls.Add(this.checkBox2);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label1);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "frmTransmisja";
            this.Text = "Transmisja";
            this.ResumeLayout(false);
        }
		#endregion

		/// <summary>
		/// p_czy_w becomes pobieranie_czy_wysylanie and decides the title, whether the check boxes
		/// can be changed, and whether the timer starts the work automatically.
		/// </summary>
		public frmTransmisja(int p_czy_w)
		{
            InitializeComponent();
            // The combo box is rebuilt from the live destination list on every construction, so
            // its item indexes follow the order of EnumDestinations.
            comboBox1.Items.Clear();
            string polaczenie = "";
            // The local polaczenie declared above hides the field of the same name, so the stored
            // setting read here is used only to preselect the combo box and is not kept on the
            // form.
            string roz = "select polaczenie from tblSettings";
            SqlCeCommand mycomm = frmMain.con.CreateCommand();
            mycomm.CommandText = roz;
            mycomm.CommandType = CommandType.Text;
            // Only the first row of tblSettings is read. When the table is empty or the column is
            // null, polaczenie keeps its initial value.
            SqlCeDataReader reader = mycomm.ExecuteReader();
            if (reader.Read())
            {
                if (!reader.IsDBNull(0)) polaczenie = reader.GetString(0);
            }
            reader.Close();
            reader.Dispose();
            int i = 0;
            // Only the descriptions are stored. polacz_GPRS later searches the destinations again
            // by text to find the Guid it needs to connect.
            foreach (DestinationInfo info in Connection.EnumDestinations())
            {
                comboBox1.Items.Add(info.Description);
            }
            string n = "";
            // Selects the first item whose description contains the stored setting as a substring.
            // For example, a stored value "GPRS" matches an item "Internet GPRS". When nothing
            // matches, no item is selected and polacz_GPRS falls back to the stored setting.
            for (i = 0; i < comboBox1.Items.Count;i++)
            {
                n = (string)comboBox1.Items[i];
                if ( n.IndexOf(polaczenie) != -1)
                {
                    comboBox1.SelectedIndex = i;
                    break;
                }
            }
            pobieranie_czy_wysylanie = p_czy_w;
            // Modes 0 and 2 keep the category check boxes enabled, because przylacz_pliki and
            // Connection_OnConnect read them to decide what to fetch and load.
            if (pobieranie_czy_wysylanie == 0 || pobieranie_czy_wysylanie == 2)
                this.Text = "Pobieranie danych";
            // In the sending modes the check boxes are disabled, because the upload path always
            // exports every category regardless of their state.
            if (pobieranie_czy_wysylanie == 1 || pobieranie_czy_wysylanie == 3)
            {
                this.Text = "Wysyłanie danych";
                checkBox1.Enabled = false;
                checkBox2.Enabled = false;
                checkBox3.Enabled = false;
                checkBox4.Enabled = false;
                checkBox5.Enabled = false;
                checkBox6.Enabled = false;
            }
            textBox1.Text = "";
            // Modes 2 and 3 start on their own. The timer fires once after 2000 ms and calls the
            // same handler as the Start menu item.
            if ( pobieranie_czy_wysylanie == 2 || pobieranie_czy_wysylanie == 3)
            {
                timer1.Enabled = true;
            }
		}

        /// <summary>
        /// Empty handler. It is not subscribed anywhere in this file.
        /// </summary>
        private void Connection_ConnectionFailed(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Empties the working folder of .zip, .xml and .out files before a download and after an
        /// upload. Each pattern has its own try, so a failure on one pattern does not stop the
        /// next. Within one pattern, the first file that cannot be deleted ends the deletion of the
        /// rest of that pattern.
        /// </summary>
        private void kasujpliki()
        {
            try
            {
                string[] pliki = Directory.GetFiles(frmMain.sciezka, "*.zip");
                foreach (string plik in pliki) File.Delete(plik);
                pliki = null;
            }
            catch
            {
            }
            try
            {
                string[] pliki = Directory.GetFiles(frmMain.sciezka, "*.xml");
                foreach (string plik in pliki) File.Delete(plik);
                pliki = null;
            }
            catch
            {
            }
            try
            {
                string[] pliki = Directory.GetFiles(frmMain.sciezka, "*.out");
                foreach (string plik in pliki) File.Delete(plik);
                pliki = null;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Loads the connection settings and asks ConnectionManager to connect to the chosen
        /// destination. It does not wait for the connection to come up: the FTP work runs later in
        /// whichever Connected handler menuItem1_Click subscribed.
        /// </summary>
        private void polacz_GPRS()
        {
            // All five columns are read from the first settings row. A null column leaves the
            // matching field at its previous value.
            string roz = "select haslo,ip,polaczenie,port_gprs,handlo from tblSettings";
            SqlCeCommand mycomm = frmMain.con.CreateCommand();
            mycomm.CommandText = roz;
            mycomm.CommandType = CommandType.Text;
            SqlCeDataReader reader = mycomm.ExecuteReader();
            if (reader.Read())
            {
                if (!reader.IsDBNull(0)) haslo = reader.GetString(0);
                if (!reader.IsDBNull(1)) ip = reader.GetString(1);
                if (!reader.IsDBNull(2)) polaczenie = reader.GetString(2);
                if (!reader.IsDBNull(3)) port_gprs = reader.GetInt32(3);
                if (!reader.IsDBNull(4)) handlo = reader.GetString(4);
            }
            reader.Close();
            reader.Dispose();
            // A selection in comboBox1 overrides the stored destination name, so the user's choice
            // is used to connect.
            if (comboBox1.SelectedItem != null) polaczenie = comboBox1.Text;
            try
            {
                Guid guid = Guid.Empty;
                // Picks the first destination whose description contains polaczenie, using the
                // same substring rule as the constructor's preselection.
                foreach (DestinationInfo info in Connection.EnumDestinations())
                {
                    if (info.Description.IndexOf(polaczenie) != -1)
                    {
                        guid = info.Guid;
                        break;
                    }
                }
                // When no description matches, guid stays empty and no connection is attempted. In
                // that case neither Connected handler fires and the log shows only the earlier
                // lines.
                if (guid != Guid.Empty)
                {
                    Connection.Connect(guid);
                }
            }
            catch
            {
                textBox1.Text = textBox1.Text + "Błąd połączenia.";
            }
        }
        /// <summary>
        /// Loads one table from frmMain.sciezka\tabela.out. Each line of the file is run as its own
        /// SQL command, and the file is deleted afterwards. With kasowanie set, every row of the
        /// table is removed first, so the table ends up holding only what the file supplied.
        /// </summary>
        private void obslugaSQL(string tabela, bool kasowanie)
        {
            string linia = "";
            SqlCeCommand cmd = frmMain.con.CreateCommand();
            cmd.CommandType = System.Data.CommandType.Text;
            try
            {
                // A failing delete is ignored and loading continues. In that case the new rows are
                // added on top of the rows already in the table.
                if (kasowanie)
                {
                    cmd.CommandText = "Delete from " + tabela;
                    cmd.ExecuteNonQuery();
                }
            }
            catch
            {
            }
            // Incoming files are read with the platform default code page, while GenerujPlik
            // writes outgoing files in windows-1250.
            Encoding enc = Encoding.Default;
            System.IO.StreamReader strReader = new System.IO.StreamReader(frmMain.sciezka + "\\" + tabela + ".out", enc);
            progressBar1.Value = 0;
            // The bar's maximum is the file size in bytes, and each line advances the bar by its
            // character count, so the bar tracks how far through the file reading has got.
            progressBar1.Maximum = System.Convert.ToInt32(strReader.BaseStream.Length);
            // Peek returns -1 at end of stream, so the loop runs once per remaining line,
            // including a last line that has no terminator.
            while (strReader.Peek() >= 0)
            {
                try
                {
                    // A failing statement is logged together with its full text, and the loop
                    // moves on to the next line. One bad line therefore does not stop the rest of
                    // the table from loading.
                    linia = strReader.ReadLine();
                    cmd.CommandText = linia;
                    cmd.ExecuteNonQuery();
                }
                catch
                {
                    textBox1.Text = textBox1.Text + "Błąd przy wczytywaniu: " + linia + "\r\n";
                }
                progressBar1.Value += linia.Length;
            }
            cmd.Dispose();
            strReader.Close();
            strReader = null;
            // The .out file is removed after processing, so a later pass over another zip finds it
            // again only if that zip contains it.
            File.Delete(frmMain.sciezka + "\\" + tabela + ".out");
        }
        /// <summary>
        /// Runs only in modes 0 and 2. For each zip in frmMain.sciezka it unpacks the zip and then
        /// loads every category whose check box is ticked and whose .out file is present. Loading
        /// order is payment catalogue, customer-group catalogue, goods-group catalogue, producer
        /// catalogue, kontrah and trasowka, upusty_kontrah, platnosci, towary and finally zadania.
        /// </summary>
        private void przylacz_pliki()
        {
            try
            {
                if (pobieranie_czy_wysylanie == 0 || pobieranie_czy_wysylanie == 2)
                {
                    PalmTransmition.TPakowanie cs = new PalmTransmition.TPakowanie();
                    string[] pliki = Directory.GetFiles(frmMain.sciezka, "*.zip");
                    // The category checks run inside the loop over zips. Because obslugaSQL
                    // deletes each .out file after loading it, a table is loaded again only if a
                    // later zip unpacks a fresh copy of its file.
                    foreach (string plik in pliki)
                    {
                        try
                        {
                            // An unpack failure is ignored. The category checks still run against
                            // any .out files that are already on disk.
                            cs.Rozpakuj(plik, frmMain.sciezka);
                        }
                        catch
                        {
                        }
                        // checkBox3 controls all four catalogue tables, matching the single
                        // katalogi.zip that the download step fetches under the same box.
                        if (checkBox3.Checked)
                        {
                            if (File.Exists(frmMain.sciezka + "\\kat_platnosci.out"))
                            {
                                try
                                {
                                    textBox1.Text = textBox1.Text + "Wczytywanie katalogu rodz. płatności\r\n";
                                    obslugaSQL("kat_platnosci", true);
                                }
                                catch
                                {
                                    textBox1.Text = textBox1.Text + "Błąd przy wczytywaniu katalogu rodz. płatności\r\n";
                                }
                            }
                        }
                        // The zip is deleted after each category step. Once the first delete
                        // succeeds, the later attempts find nothing to delete, and any exception
                        // they raise is swallowed.
                        try
                        {
                            File.Delete(plik);
                        }
                        catch
                        {
                        }
                        if (checkBox3.Checked)
                        {
                            if (File.Exists(frmMain.sciezka + "\\kat_grup_kontrah.out"))
                            {
                                try
                                {
                                    textBox1.Text = textBox1.Text + "Wczytywanie katalogu grup kontrahentów\r\n";
                                    obslugaSQL("kat_grup_kontrah", true);
                                }
                                catch
                                {
                                    textBox1.Text = textBox1.Text + "Błąd przy wczytywaniu katalogu grup kontrahentów\r\n";
                                }
                            }
                        }
                        try
                        {
                            File.Delete(plik);
                        }
                        catch
                        {
                        }
                        if (checkBox3.Checked)
                        {
                            if (File.Exists(frmMain.sciezka + "\\kat_grup_towarowych.out"))
                            {
                                try
                                {
                                    textBox1.Text = textBox1.Text + "Wczytywanie katalogu grup towarów...\r\n";
                                    obslugaSQL("kat_grup_towarowych", true);
                                }
                                catch
                                {
                                    textBox1.Text = textBox1.Text + "Błąd przy wczytywaniu katalogu grup towarowych.\r\n";
                                }
                            }
                        }
                        try
                        {
                            File.Delete(plik);
                        }
                        catch
                        {
                        }
                        if (checkBox3.Checked)
                        {
                            if (File.Exists(frmMain.sciezka + "\\kat_grup_producentow.out"))
                            {
                                try
                                {
                                    textBox1.Text = textBox1.Text + "Wczytywanie katalogu producentów...\r\n";
                                    obslugaSQL("kat_grup_producentow", true);
                                }
                                catch
                                {
                                    textBox1.Text = textBox1.Text + "Błąd przy wczytywaniu katalogu producentów.\r\n";
                                }
                            }
                        }
                        try
                        {
                            File.Delete(plik);
                        }
                        catch
                        {
                        }
                        // checkBox1 loads both kontrah and trasowka. Each table is loaded only if
                        // its .out file exists, so a missing trasowka file is skipped without any
                        // message.
                        if (checkBox1.Checked)
                        {
                            if (File.Exists(frmMain.sciezka + "\\kontrah.out"))
                            {
                                try
                                {
                                    textBox1.Text = textBox1.Text + "Wczytywanie kontrahentów...\r\n";
                                    obslugaSQL("kontrah", true);
                                }
                                catch
                                {
                                    textBox1.Text = textBox1.Text + "Błąd przy wczytywaniu kontrahentów.\r\n";
                                }
                            }
                            if (File.Exists(frmMain.sciezka + "\\trasowka.out"))
                            {
                                try
                                {
                                    textBox1.Text = textBox1.Text + "Wczytywanie trasowki...\r\n";
                                    obslugaSQL("trasowka", true);
                                }
                                catch
                                {
                                    textBox1.Text = textBox1.Text + "Błąd przy wczytywaniu trasówki.\r\n";
                                }
                            }
                        }
                        try
                        {
                            File.Delete(plik);
                        }
                        catch
                        {
                        }
                        if (checkBox4.Checked)
                        {
                            if (File.Exists(frmMain.sciezka + "\\upusty_kontrah.out"))
                            {
                                try
                                {
                                    textBox1.Text = textBox1.Text + "Wczytywanie upustów\r\n";
                                    obslugaSQL("upusty_kontrah", true);
                                }
                                catch
                                {
                                    textBox1.Text = textBox1.Text + "Błąd przy wczytywaniu upustów\r\n";
                                }
                            }
                        }
                        try
                        {
                            File.Delete(plik);
                        }
                        catch
                        {
                        }
                        if (checkBox5.Checked)
                        {
                            if (File.Exists(frmMain.sciezka + "\\platnosci.out"))
                            {
                                try
                                {
                                    textBox1.Text = textBox1.Text + "Wczytywanie płatności...\r\n";
                                    obslugaSQL("platnosci", true);
                                }
                                catch
                                {
                                    textBox1.Text = textBox1.Text + "Błąd przy wczytywaniu płatności.\r\n";
                                }
                            }
                        }
                        try
                        {
                            File.Delete(plik);
                        }
                        catch
                        {
                        }
                        // An unticked category leaves its .out file in the folder, and kasujpliki
                        // removes it at the start of the next download.
                        if (checkBox2.Checked)
                        {
                            if (File.Exists(frmMain.sciezka + "\\towary.out"))
                            {
                                try
                                {
                                    textBox1.Text = textBox1.Text + "Wczytywanie towarów...\r\n";
                                    obslugaSQL("towary", true);
                                }
                                catch
                                {
                                    textBox1.Text = textBox1.Text + "Błąd przy wczytywaniu towarów.\r\n";
                                }
                            }
                        }
                        try
                        {
                            File.Delete(plik);
                        }
                        catch
                        {
                        }
                        if (checkBox6.Checked)
                        {
                            if (File.Exists(frmMain.sciezka + "\\zadania.out"))
                            {
                                try
                                {
                                    textBox1.Text = textBox1.Text + "Wczytywanie zadań...\r\n";
                                    obslugaSQL("zadania", true);
                                }
                                catch
                                {
                                    textBox1.Text = textBox1.Text + "Błąd przy wczytywaniu zadań.\r\n";
                                }
                            }
                        }
                        try
                        {
                            File.Delete(plik);
                        }
                        catch
                        {
                        }
                        
                    }
                    // Written once after all zips have been handled, including when the folder
                    // held no zip at all.
                    textBox1.Text = textBox1.Text + "Koniec przyjmowania\r\n";
                }
            }
            catch(Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }
        }
        /// <summary>
        /// Writes one INSERT statement per row of rdr to frmMain.sciezka\nazwa.in, in windows-1250.
        /// The column list repeats for every row and is taken from the reader's field names, so the
        /// receiving table must use the same column names. For example, a row (5, O'Brien, 3.456)
        /// with columns id, nazwa, cena of types int, NVarChar, Float becomes: Insert into
        /// t(id,nazwa,cena) Values(5,'O''Brien',3.46).
        /// </summary>
        public void GenerujPlik(string nazwa, SqlCeDataReader rdr)
        {
            string linia = "";
            string tmp = "";
            StreamWriter sw = null;
            FileStream fs = null;
            // An existing file is removed first because FileMode.CreateNew would otherwise throw.
            // A reader that returns no rows still leaves an empty file.
            if (File.Exists(frmMain.sciezka + "\\" + nazwa + ".in")) File.Delete(frmMain.sciezka + "\\" + nazwa + ".in");
            fs = new FileStream(frmMain.sciezka + "\\" + nazwa + ".in", FileMode.CreateNew);
            sw = new StreamWriter(fs, Encoding.GetEncoding("windows-1250"));
            int i = 0;
            while (rdr.Read())
            {
                // The field names are joined with trailing commas, and the Substring below cuts
                // off the last comma before the Values part is appended.
                linia = "Insert into " + nazwa + "(";
                for (i = 0; i < rdr.FieldCount; i++)
                {
                    linia += rdr.GetName(i) + ",";
                }
                linia = linia.Substring(0, linia.Length - 1);
                linia += ") Values(";
                for (i = 0; i < rdr.FieldCount; i++)
                {
                    if (!rdr.IsDBNull(i))
                    {
                        // Carriage returns and line feeds become spaces because every statement
                        // must stay on one line: the receiving side treats each line as one
                        // command.
                        tmp = rdr.GetValue(i).ToString().Replace('\r',' ').Replace('\n',' ');
                        // The type checks are applied one after another, and each one replaces
                        // tmp. DateTime values are rewritten as quoted text in yyyy-MM-dd
                        // HH:mm:ss, while every other value starts from its default ToString text.
                        if (rdr.GetDataTypeName(i) == "DateTime")
                        {
                            tmp = "'" + rdr.GetDateTime(i).ToString("yyyy-MM-dd HH:mm:ss") + "'";
                        }
                        // Text is wrapped in apostrophes, and any apostrophe inside it is doubled
                        // so that it ends the literal only where intended.
                        if (rdr.GetDataTypeName(i) == "NVarChar")
                        {
                            tmp = "'" + tmp.Replace("'", "''") + "'";
                        }
                        // Float and Real values are rounded to two decimals, and a comma decimal
                        // separator is replaced with a dot. For example, 12.345 becomes "12.35"
                        // whatever the device culture is.
                        if (rdr.GetDataTypeName(i) == "Float" || rdr.GetDataTypeName(i) == "Real")
                        {
                            tmp = Convert.ToDouble(rdr.GetValue(i)).ToString("0.00").Replace(",", ".");
                        }
                    }
                    else
                    {
                        // Nulls are written as 0, or as an empty quoted string for NVarChar and
                        // DateTime columns, so the statement always has one value per column.
                        tmp = "0";
                        if (rdr.GetDataTypeName(i) == "NVarChar" || rdr.GetDataTypeName(i) == "DateTime")
                        {
                            tmp = "''";
                        }
                    }
                    linia += tmp;
                    // A comma is added after every value except the last, so the value list ends
                    // cleanly before the closing parenthesis.
                    if (i < rdr.FieldCount - 1)
                    {
                        linia += ",";
                    }
                }
                linia += ")";
                sw.WriteLine(linia);
            }
            sw.Close();
            sw = null;
            fs.Close();
            fs = null;
        }
        /// <summary>
        /// Writes one UPDATE statement per row to nazwa.in, using the same value formatting as
        /// GenerujPlik. Columns 0, 1 and 2 are used only as keys: id and id_inst as integers, and
        /// symbol_akw as a string. Every later column is written in the set list.
        /// </summary>
        public void GenerujPlikUp(string nazwa, SqlCeDataReader rdr)
        {
            string linia = "";
            string tmp = "";
            StreamWriter sw = null;
            FileStream fs = null;
            if (File.Exists(frmMain.sciezka + "\\" + nazwa + ".in")) File.Delete(frmMain.sciezka + "\\" + nazwa + ".in");
            fs = new FileStream(frmMain.sciezka + "\\" + nazwa + ".in", FileMode.CreateNew);
            sw = new StreamWriter(fs, Encoding.GetEncoding("windows-1250"));
            int i = 0;
            while (rdr.Read())
            {
                linia = "Update " + nazwa + " set ";
                // The loop starts at index 3 so that the three key columns are not written into
                // the set list.
                for (i = 3; i < rdr.FieldCount; i++)
                {
                    linia += rdr.GetName(i) + "=";
                    if (!rdr.IsDBNull(i))
                    {
                        tmp = rdr.GetValue(i).ToString().Replace('\r', ' ').Replace('\n', ' ');
                        if (rdr.GetDataTypeName(i) == "DateTime")
                        {
                            tmp = "'" + rdr.GetDateTime(i).ToString("yyyy-MM-dd HH:mm:ss") + "'";
                        }
                        if (rdr.GetDataTypeName(i) == "NVarChar")
                        {
                            tmp = "'" + tmp.Replace("'", "''") + "'";
                        }
                        if (rdr.GetDataTypeName(i) == "Float" || rdr.GetDataTypeName(i) == "Real")
                        {
                            tmp = Convert.ToDouble(rdr.GetValue(i)).ToString("0.00").Replace(",", ".");
                        }
                    }
                    else
                    {
                        tmp = "0";
                        if (rdr.GetDataTypeName(i) == "NVarChar" || rdr.GetDataTypeName(i) == "DateTime")
                        {
                            tmp = "''";
                        }
                    }
                    linia += tmp;
                    if (i < rdr.FieldCount - 1)
                    {
                        linia += ",";
                    }
                }
                // Example: a row (7, 1, A1, status 2) from zadania gives "Update zadania set
                // status=2 where id=7 and id_inst=1 and symbol_akw='A1'". The key columns must be
                // readable as int, int and string.
                linia += " where id=" + rdr.GetInt32(0) + " and id_inst=" + rdr.GetInt32(1) + " and symbol_akw='" + rdr.GetString(2).Replace("'", "''") + "'";
                sw.WriteLine(linia);
            }
            sw.Close();
            sw = null;
            fs.Close();
            fs = null;
        }
        /// <summary>
        /// Packs the orders and their lines into zamowienia.zip in frmMain.sciezka. It does nothing
        /// outside modes 1 and 3, and it does not change any flags; the caller marks the rows once
        /// it treats them as sent.
        /// </summary>
        public void wyslij_zamowienia(ProgressBar progressBar1, bool gprs)
        {
            if (pobieranie_czy_wysylanie == 1 || pobieranie_czy_wysylanie == 3)
            {
                PalmTransmition.TPakowanie cs = new PalmTransmition.TPakowanie();
                PalmTransmition.MyStringCollection coll = new PalmTransmition.MyStringCollection();
                SqlCeCommand mycomm = frmMain.con.CreateCommand();
                // Orders are exported whenever flaga is not 2, so an order stays in every export
                // until something sets its flag to 2.
                mycomm.CommandText = "select A.* from zamowienia A where A.flaga<>2";
                mycomm.CommandType = CommandType.Text;
                SqlCeDataReader reader = mycomm.ExecuteReader();
                GenerujPlik("zamowienia", reader);
                reader.Close();
                coll.Add(frmMain.sciezka + "\\zamowienia.in");
                // Order lines are picked by their parent order's flag, not by their own flaga
                // column, and they are joined on both id_zamowienia and id_zamowienia_inst.
                mycomm.CommandText = "select A.* from zamowienia_skl A inner join zamowienia B On (A.id_zamowienia=B.id and A.id_zamowienia_inst=B.id_inst and B.flaga<>2)";
                reader = mycomm.ExecuteReader();
                GenerujPlik("zamowienia_skl", reader);
                reader.Close();
                reader.Dispose();
                reader = null;
                coll.Add(frmMain.sciezka + "\\zamowienia_skl.in");
                // Both .in files go into one archive. The .in files are deleted afterwards, so
                // only the zip remains for the upload.
                cs.Spakuj(coll, frmMain.sciezka + "\\zamowienia.zip");
                coll = null;
                cs = null;
                if (File.Exists(frmMain.sciezka + "\\zamowienia.in")) File.Delete(frmMain.sciezka + "\\zamowienia.in");
                if (File.Exists(frmMain.sciezka + "\\zamowienia_skl.in")) File.Delete(frmMain.sciezka + "\\zamowienia_skl.in");
            }
        }
        /// <summary>
        /// Packs kasa and kasa_podpis rows whose flaga is not 2 into kp.zip, in modes 1 and 3 only.
        /// </summary>
        private void wyslij_kp(ProgressBar progressBar1, bool gprs)
        {
            if (pobieranie_czy_wysylanie == 1 || pobieranie_czy_wysylanie == 3)
            {
                PalmTransmition.TPakowanie cs = new PalmTransmition.TPakowanie();
                PalmTransmition.MyStringCollection coll = new PalmTransmition.MyStringCollection();
                SqlCeCommand mycomm = frmMain.con.CreateCommand();
                mycomm.CommandText = "select * from kasa where flaga<>2";
                mycomm.CommandType = CommandType.Text;
                SqlCeDataReader reader = mycomm.ExecuteReader();
                GenerujPlik("kasa", reader);
                reader.Close();
                coll.Add(frmMain.sciezka + "\\kasa.in");
                // The same command object is reused for the second table. The first reader is
                // closed before the next ExecuteReader call.
                mycomm.CommandText = "select * from kasa_podpis where flaga<>2";
                mycomm.CommandType = CommandType.Text;
                reader = mycomm.ExecuteReader();
                GenerujPlik("kasa_podpis", reader);
                reader.Close();
                coll.Add(frmMain.sciezka + "\\kasa_podpis.in");
                reader.Dispose();
                reader = null;
                // The archive name kp.zip is the name Connection_OnConnect1 looks for when it
                // uploads the KP data.
                cs.Spakuj(coll, frmMain.sciezka + "\\kp.zip");
                coll = null;
                cs = null;
                if (File.Exists(frmMain.sciezka + "\\kasa.in")) File.Delete(frmMain.sciezka + "\\kasa.in");
                if (File.Exists(frmMain.sciezka + "\\kasa_podpis.in")) File.Delete(frmMain.sciezka + "\\kasa_podpis.in");
            }
        }
        /// <summary>
        /// Packs przebieg rows whose flaga is not 2 into przebieg.zip, in modes 1 and 3 only.
        /// </summary>
        private void wyslij_przebieg(ProgressBar progressBar1, bool gprs)
        {
            if (pobieranie_czy_wysylanie == 1 || pobieranie_czy_wysylanie == 3)
            {
                PalmTransmition.TPakowanie cs = new PalmTransmition.TPakowanie();
                PalmTransmition.MyStringCollection coll = new PalmTransmition.MyStringCollection();
                SqlCeCommand mycomm = frmMain.con.CreateCommand();
                mycomm.CommandText = "select * from przebieg where flaga<>2";
                mycomm.CommandType = CommandType.Text;
                SqlCeDataReader reader = mycomm.ExecuteReader();
                GenerujPlik("przebieg", reader);
                reader.Close();
                coll.Add(frmMain.sciezka + "\\przebieg.in");
                reader.Dispose();
                reader = null;
                cs.Spakuj(coll, frmMain.sciezka + "\\przebieg.zip");
                coll = null;
                cs = null;
                if (File.Exists(frmMain.sciezka + "\\przebieg.in")) File.Delete(frmMain.sciezka + "\\przebieg.in");
            }
        }
        /// <summary>
        /// Packs koszty rows whose flaga is not 2 into koszty.zip, in modes 1 and 3 only.
        /// </summary>
        private void wyslij_koszty(ProgressBar progressBar1, bool gprs)
        {
            if (pobieranie_czy_wysylanie == 1 || pobieranie_czy_wysylanie == 3)
            {
                PalmTransmition.TPakowanie cs = new PalmTransmition.TPakowanie();
                PalmTransmition.MyStringCollection coll = new PalmTransmition.MyStringCollection();
                SqlCeCommand mycomm = frmMain.con.CreateCommand();
                mycomm.CommandText = "select * from koszty where flaga<>2";
                mycomm.CommandType = CommandType.Text;
                SqlCeDataReader reader = mycomm.ExecuteReader();
                GenerujPlik("koszty", reader);
                reader.Close();
                coll.Add(frmMain.sciezka + "\\koszty.in");
                reader.Dispose();
                reader = null;
                cs.Spakuj(coll, frmMain.sciezka + "\\koszty.zip");
                coll = null;
                cs = null;
                if (File.Exists(frmMain.sciezka + "\\koszty.in")) File.Delete(frmMain.sciezka + "\\koszty.in");
            }
        }
        /// <summary>
        /// Packs zadania rows whose flaga is not 2 into zadania.zip, in modes 1 and 3 only.
        /// </summary>
        private void wyslij_zadania(ProgressBar progressBar1, bool gprs)
        {
            if (pobieranie_czy_wysylanie == 1 || pobieranie_czy_wysylanie == 3)
            {
                PalmTransmition.TPakowanie cs = new PalmTransmition.TPakowanie();
                PalmTransmition.MyStringCollection coll = new PalmTransmition.MyStringCollection();
                SqlCeCommand mycomm = frmMain.con.CreateCommand();
                // Only the key columns plus status and opis_z are exported, so the generated
                // INSERTs list just these five columns.
                mycomm.CommandText = "select id,id_inst,symbol_akw,status,opis_z from zadania where flaga<>2";
                mycomm.CommandType = CommandType.Text;
                SqlCeDataReader reader = mycomm.ExecuteReader();
                GenerujPlik("zadania", reader);
                reader.Close();
                coll.Add(frmMain.sciezka + "\\zadania.in");
                reader.Dispose();
                reader = null;
                cs.Spakuj(coll, frmMain.sciezka + "\\zadania.zip");
                coll = null;
                cs = null;
                if (File.Exists(frmMain.sciezka + "\\zadania.in")) File.Delete(frmMain.sciezka + "\\zadania.in");
            }
        }
        /// <summary>
        /// Start action. It is also called once by the timer in modes 2 and 3. The mode decides
        /// whether it connects for a download, loads local zips, builds zips and connects for an
        /// upload, or builds zips and marks rows locally.
        /// </summary>
        private void menuItem1_Click(object sender, EventArgs e)
        {
            if (pobieranie_czy_wysylanie == 0)
            {
                // Old zip, xml and out files are cleared first, so przylacz_pliki later sees only
                // what this download fetched.
                kasujpliki();
                try
                {
                    textBox1.Text = "Połączenie z serwerem.\r\n"; 
                    // Removing the handler before adding it keeps it subscribed exactly once, even
                    // after repeated clicks on Start.
                    Connection.Connected -= new EventHandler(Connection_OnConnect);
                    Connection.Connected += new EventHandler(Connection_OnConnect);
                    polacz_GPRS();
                }
                catch
                {
                    textBox1.Text = textBox1.Text + "Błąd przy pobieraniu danych.\r\n";
                }
            }
            // Mode 2 loads whatever zips are already present and then closes the window. The menu
            // is disabled meanwhile so the action cannot be started twice.
            if (pobieranie_czy_wysylanie == 2)
            { 
                menuItem1.Enabled = false;
                menuItem2.Enabled = false;
                try
                {
                    // If przylacz_pliki throws, Close is skipped, the error line is logged and the
                    // window stays open with the menu enabled again.
                    przylacz_pliki();
                    this.Close();
                }
                catch
                {
                    textBox1.Text = textBox1.Text + "Błąd przy pobieraniu danych.\r\n";
                }
                menuItem1.Enabled = true;
                menuItem2.Enabled = true;
            }
            // Mode 1 first builds all five zips locally and only then connects. The actual upload
            // and the flag updates happen in Connection_OnConnect1 after the Connected event
            // fires.
            if (pobieranie_czy_wysylanie == 1)
            {
                // The connection is dropped before subscribing, so the next Connect call raises a
                // fresh Connected event for the upload handler.
                Connection.Disconnect();
                Connection.Connected -= new EventHandler(Connection_OnConnect1);
                Connection.Connected += new EventHandler(Connection_OnConnect1);
                // Lets the form repaint and process pending messages before the export work
                // begins.
                System.Windows.Forms.Application.DoEvents();
                textBox1.Text = textBox1.Text + "Generowanie danych o zadaniach...\r\n";
                try
                {
                    // Each export has its own try, so a failure in one category is logged and the
                    // remaining zips are still built.
                    wyslij_zadania(progressBar1, true);
                }
                catch
                {
                    textBox1.Text = textBox1.Text + "Błąd przy wysyłaniu zadań.\r\n";
                }

                textBox1.Text = textBox1.Text + "Generowanie danych o zamówieniach...\r\n";
                try
                {
                    wyslij_zamowienia(progressBar1, true);
                }
                catch
                {
                    textBox1.Text = textBox1.Text + "Błąd przy wysyłaniu zamówień.\r\n";
                }

                try
                {
                    textBox1.Text = textBox1.Text + "Generowanie danych o KP...\r\n";
                    wyslij_kp(progressBar1, true);
                }
                catch
                {
                    textBox1.Text = textBox1.Text + "Błąd przy wysyłaniu KP.\r\n";
                }
                try
                {
                    textBox1.Text = textBox1.Text + "Generowanie danych o kosztach...\r\n";
                    wyslij_koszty(progressBar1, true);
                }
                catch
                {
                    textBox1.Text = textBox1.Text + "Błąd przy wysyłaniu kosztów.\r\n";
                }
                try
                {
                    textBox1.Text = textBox1.Text + "Generowanie danych o przebiegu pojazdu...\r\n";
                    wyslij_przebieg(progressBar1, true);
                }
                catch
                {
                    textBox1.Text = textBox1.Text + "Błąd przy wysyłaniu przebiegu.\r\n";
                }
                try
                {
                    // Connecting is the last step. If no destination matches the chosen name, the
                    // zips stay in the folder and nothing is uploaded.
                    polacz_GPRS();
                }
                catch
                {
                    textBox1.Text = textBox1.Text + "Błąd połączenia z modemem .........\r\n";
                }
            }
            // Mode 3 builds the same zips as mode 1 but does not connect. After each export
            // succeeds it moves that category's rows from flaga 1 to 2 at once, and then it closes
            // the window, leaving the zips in frmMain.sciezka.
            if (pobieranie_czy_wysylanie == 3)
            {
                SqlCeCommand mycomm = frmMain.con.CreateCommand();
                menuItem1.Enabled = false;
                menuItem2.Enabled = false;
                textBox1.Text = textBox1.Text + "Generowanie danych o zadaniach...\r\n";
                try
                {
                    wyslij_zadania(progressBar1, true);
                    try
                    {
                        // Runs only after wyslij_zadania returned without an exception. A failing
                        // update is swallowed, and those rows keep flaga 1.
                        mycomm.CommandText = "Update zadania set flaga=2 Where flaga=1";
                        mycomm.ExecuteNonQuery();
                    }
                    catch
                    {
                    }
                }
                catch
                {
                    textBox1.Text = textBox1.Text + "Błąd przy wysyłaniu zadań.\r\n";
                }
                textBox1.Text = textBox1.Text + "Generowanie danych o zamówieniach...\r\n";
                try
                {
                    wyslij_zamowienia(progressBar1, true);
                    try
                    {
                        // Both the orders and the order lines are updated. Rows whose flag is
                        // neither 1 nor 2 are left as they are and will be exported again next
                        // time.
                        mycomm.CommandText = "Update zamowienia set flaga=2 Where flaga=1";
                        mycomm.ExecuteNonQuery();
                        mycomm.CommandText = "Update zamowienia_skl set flaga=2 Where flaga=1";
                        mycomm.ExecuteNonQuery();
                    }
                    catch
                    {
                    }
                }
                catch
                {
                    textBox1.Text = textBox1.Text + "Błąd przy wysyłaniu zamówień.\r\n";
                }
                try
                {
                    textBox1.Text = textBox1.Text + "Generowanie danych o KP...\r\n";
                    wyslij_kp(progressBar1, true);
                    try
                    {
                        mycomm.CommandText = "Update kasa set flaga=2 Where flaga=1";
                        mycomm.ExecuteNonQuery();
                        mycomm.CommandText = "Update kasa_podpis set flaga=2 Where flaga=1";
                        mycomm.ExecuteNonQuery();
                    }
                    catch
                    {
                    }
                }
                catch
                {
                    textBox1.Text = textBox1.Text + "Błąd przy wysyłaniu KP.\r\n";
                }
                try
                {
                    textBox1.Text = textBox1.Text + "Generowanie danych o kosztach...\r\n";
                    wyslij_koszty(progressBar1, true);
                    try
                    {
                        mycomm.CommandText = "Update koszty set flaga=2 Where flaga=1";
                        mycomm.ExecuteNonQuery();
                    }
                    catch
                    {
                    }
                }
                catch
                {
                    textBox1.Text = textBox1.Text + "Błąd przy wysyłaniu kosztów.\r\n";
                }
                try
                {
                    textBox1.Text = textBox1.Text + "Generowanie danych o przebiegu pojazdu...\r\n";
                    wyslij_przebieg(progressBar1, true);
                    try
                    {
                        mycomm.CommandText = "Update przebieg set flaga=2 Where flaga=1";
                        mycomm.ExecuteNonQuery();
                    }
                    catch
                    {
                    }
                }
                catch
                {
                    textBox1.Text = textBox1.Text + "Błąd przy wysyłaniu przebiegu.\r\n";
                }
                // The window is closed after all five categories, whatever the outcome of each
                // one.
                this.Close();
            }
        }
        /// <summary>
        /// Connected handler for downloads, acting only in mode 0. For each ticked category it
        /// fetches one zip over FTP into frmMain.sciezka, then disconnects and calls przylacz_pliki
        /// to load the tables. Download order is zadania, kontrah, trasowka, katalogi, upusty,
        /// towary and platnosci.
        /// </summary>
        private void Connection_OnConnect(object sender, EventArgs e)
        {
            try
            {
                if (pobieranie_czy_wysylanie == 0)
                {
                    Rebex.Net.Ftp ftp = new Rebex.Net.Ftp();
                    try
                    {
                        int j = 0;
                        // Both timeouts are 60000 ms here, twice the 30000 ms used by the upload
                        // handler.
                        ftp.Timeout = 60000;
                        ftp.AbortTimeout = 60000;
                        ftp.TransferProgress += new Rebex.Net.FtpTransferProgressEventHandler(ftp_TransferProgress);
                        ftp.Passive = true;
                        textBox1.Text = textBox1.Text + ftp.Connect(ip);
                        // Whatever Connect and Login return is appended to the log. The user name
                        // is handlo with its spaces removed and lowercased.
                        textBox1.Text = textBox1.Text + ftp.Login(handlo.Replace(" ", "").ToLower(), haslo) + "\r\n";
                        ftp.SetTransferType(Rebex.Net.FtpTransferType.Binary);
                        // The downloads run only when the session reports Connected after login.
                        // Otherwise the handler skips straight to the final disconnect and
                        // disposal.
                        if (ftp.State == Rebex.Net.FtpState.Connected)
                        {
                            long size = 0;
                            if (checkBox6.Checked)
                            {
                                try
                                {
                                    textBox1.Text = textBox1.Text + "Pobieranie zadań....\r\n";
                                    // The bar's maximum is reset to 0 and then set to the remote
                                    // file length, so ftp_TransferProgress can show this file's
                                    // progress. If the length query fails, the maximum stays 0.
                                    progressBar1.Value = 0;
                                    progressBar1.Maximum = 0;
                                    size = 0;
                                    try
                                    {
                                        // The long length is cast to int for the progress bar.
                                        progressBar1.Maximum = (int)ftp.GetFileLength("zadania.zip");
                                    }
                                    catch
                                    {
                                    }
                                    // Before each transfer the code calls Flush and then KeepAlive
                                    // in a loop until State reads Connected. The loop gives up
                                    // after 501 calls and tries the transfer anyway.
                                    ftp.Flush(2000);
                                    j = 0;
                                    while (ftp.State != Rebex.Net.FtpState.Connected)
                                    {
                                        ftp.KeepAlive();
                                        j++;
                                        if (j > 500)
                                        {
                                            break;
                                        }
                                    }
                                    // GetFile returns the number of bytes received, which the
                                    // catch below compares with the expected length.
                                    size = ftp.GetFile("zadania.zip", frmMain.sciezka + "\\zadania.zip");
                                }
                                catch
                                {
                                    // The error line is written only when size differs from the
                                    // bar's maximum. size is still 0 whenever GetFile itself
                                    // threw.
                                    if (size != progressBar1.Maximum)
                                        textBox1.Text = textBox1.Text + "Błąd przy pobieraniu zadań.\r\n";
                                }
                            }
                            if (checkBox1.Checked)
                            {
                                try
                                {
                                    textBox1.Text = textBox1.Text + "Pobieranie kontrahentów....\r\n";
                                    progressBar1.Maximum = 0;
                                    size = 0;
                                    progressBar1.Value = 0;
                                    try
                                    {
                                        progressBar1.Maximum = (int)ftp.GetFileLength("kontrah.zip");
                                    }
                                    catch
                                    {
                                    }
                                    ftp.Flush(2000);
                                    j = 0;
                                    while (ftp.State != Rebex.Net.FtpState.Connected)
                                    {
                                        ftp.KeepAlive();
                                        j++;
                                        if (j > 500)
                                        {
                                            break;
                                        }
                                    }
                                    size = ftp.GetFile("kontrah.zip", frmMain.sciezka + "\\kontrah.zip");
                                }
                                catch
                                {
                                    if (size != progressBar1.Maximum)
                                        textBox1.Text = textBox1.Text + "Błąd przy pobieraniu kontrahentów\r\n";
                                }
                                // trasowka.zip is fetched only together with kontrah, and only
                                // when frmMain.trasowka is 0.
                                if (frmMain.trasowka == 0)
                                {
                                    try
                                    {
                                        textBox1.Text = textBox1.Text + "Pobieranie trasówki....\r\n";
                                        progressBar1.Maximum = 0;
                                        size = 0;
                                        progressBar1.Value = 0;
                                        try
                                        {
                                            progressBar1.Maximum = (int)ftp.GetFileLength("trasowka.zip");
                                        }
                                        catch
                                        {
                                        }
                                        ftp.Flush(2000);
                                        j = 0;
                                        while (ftp.State != Rebex.Net.FtpState.Connected)
                                        {
                                            ftp.KeepAlive();
                                            j++;
                                            if (j > 500)
                                            {
                                                break;
                                            }
                                        }
                                        size = ftp.GetFile("trasowka.zip", frmMain.sciezka + "\\trasowka.zip");
                                    }
                                    catch
                                    {
                                        if (size != progressBar1.Maximum)
                                            textBox1.Text = textBox1.Text + "Błąd przy pobieraniu trasówki\r\n";
                                    }
                                }
                            }
                            // A single katalogi.zip covers all four catalogue tables that
                            // przylacz_pliki loads under checkBox3.
                            if (checkBox3.Checked)
                            {
                                try
                                {
                                    textBox1.Text = textBox1.Text + "Pobieranie katalogów....\r\n";
                                    progressBar1.Value = 0;
                                    progressBar1.Maximum = 0;
                                    size = 0;
                                    try
                                    {
                                        progressBar1.Maximum = (int)ftp.GetFileLength("katalogi.zip");
                                    }
                                    catch
                                    {
                                    }
                                    ftp.Flush(2000);
                                    j = 0;
                                    while (ftp.State != Rebex.Net.FtpState.Connected)
                                    {
                                        ftp.KeepAlive();
                                        j++;
                                        if (j > 500)
                                        {
                                            break;
                                        }
                                    }
                                    size = ftp.GetFile("katalogi.zip", frmMain.sciezka + "\\katalogi.zip");
                                }
                                catch
                                {
                                    if (size != progressBar1.Maximum)
                                        textBox1.Text = textBox1.Text + "Błąd przy pobieraniu katalogów\r\n";
                                }
                            }
                            if (checkBox4.Checked)
                            {
                                try
                                {
                                    textBox1.Text = textBox1.Text + "Pobieranie upustów....\r\n";
                                    progressBar1.Value = 0;
                                    progressBar1.Maximum = 0;
                                    size = 0;
                                    try
                                    {
                                        progressBar1.Maximum = (int)ftp.GetFileLength("upusty.zip");
                                    }
                                    catch
                                    {
                                    }
                                    ftp.Flush(2000);
                                    j = 0;
                                    while (ftp.State != Rebex.Net.FtpState.Connected)
                                    {
                                        ftp.KeepAlive();
                                        j++;
                                        if (j > 500)
                                        {
                                            break;
                                        }
                                    }
                                    size = ftp.GetFile("upusty.zip", frmMain.sciezka + "\\upusty.zip");
                                }
                                catch
                                {
                                    if (size != progressBar1.Maximum)
                                        textBox1.Text = textBox1.Text + "Błąd przy pobieraniu upustów\r\n";
                                }
                            }
                            if (checkBox2.Checked)
                            {
                                try
                                {
                                    textBox1.Text = textBox1.Text + "Pobieranie towarów....\r\n";
                                    progressBar1.Maximum = 0;
                                    size = 0;
                                    progressBar1.Value = 0;
                                    try
                                    {
                                        progressBar1.Maximum = (int)ftp.GetFileLength("towary.zip");
                                    }
                                    catch
                                    {
                                    }
                                    ftp.Flush(2000);
                                    j = 0;
                                    while (ftp.State != Rebex.Net.FtpState.Connected)
                                    {
                                        ftp.KeepAlive();
                                        j++;
                                        if (j > 500)
                                        {
                                            break;
                                        }
                                    }
                                    size = ftp.GetFile("towary.zip", frmMain.sciezka + "\\towary.zip");
                                }
                                catch
                                {
                                    if (size != progressBar1.Maximum)
                                        textBox1.Text = textBox1.Text + "Błąd przy pobieraniu towarów\r\n";
                                }
                            }
                            if (checkBox5.Checked)
                            {
                                try
                                {
                                    textBox1.Text = textBox1.Text + "Pobieranie płatności....\r\n";
                                    progressBar1.Value = 0;
                                    progressBar1.Maximum = 0;
                                    size = 0;
                                    try
                                    {
                                        progressBar1.Maximum = (int)ftp.GetFileLength("platnosci.zip");
                                    }
                                    catch
                                    {
                                    }
                                    ftp.Flush(2000);
                                    j = 0;
                                    while (ftp.State != Rebex.Net.FtpState.Connected)
                                    {
                                        ftp.KeepAlive();
                                        j++;
                                        if (j > 500)
                                        {
                                            break;
                                        }
                                    }
                                    size = ftp.GetFile("platnosci.zip", frmMain.sciezka + "\\platnosci.zip");
                                }
                                catch
                                {
                                    if (size != progressBar1.Maximum)
                                        textBox1.Text = textBox1.Text + "Błąd przy pobieraniu płatności.\r\n";
                                }
                            }
                            // The FTP session and the connection are both closed before loading.
                            // Loading runs locally from the downloaded files, and its errors are
                            // swallowed here.
                            textBox1.Text = textBox1.Text + ftp.Disconnect() + "\r\n";
                            Connection.Disconnect();
                            try
                            {
                                przylacz_pliki();
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                        // Any failure from connect or login onward drops the connection and logs a
                        // single line. No files are loaded on this path.
                        Connection.Disconnect();
                        textBox1.Text = textBox1.Text + "Błąd połączenia z serwerm \r\n";
                    }
                    // Final cleanup. Disconnect may run a second time here after the normal path,
                    // so it sits in its own try.
                    try
                    {
                        ftp.Disconnect();
                        ftp.Dispose();
                        ftp = null;
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Connected handler for uploads, acting only in mode 1. It sends zadania, zamowienia, kp,
        /// koszty and przebieg zips in that order, then deletes the local files and re-enables the
        /// menu. Each category moves its rows from flaga 1 to 2 only when both the upload and the
        /// rename succeeded, so a failed category is exported again next time.
        /// </summary>
        private void Connection_OnConnect1(object sender, EventArgs e)
        {
            try
            {
                if (pobieranie_czy_wysylanie == 1)
                {
                    int size = 0;
                    int n = 0;
                    System.IO.FileInfo myFile = null;
                    //Transfer dokumenów
                    Rebex.Net.Ftp ftp = new Rebex.Net.Ftp();
                    try
                    {
                        textBox1.Text = textBox1.Text + "Łączenie \r\n";
                        SqlCeCommand mycomm = frmMain.con.CreateCommand();
                        mycomm.CommandType = System.Data.CommandType.Text;
                        // Uploads use 30000 ms timeouts, half of the download handler's 60000 ms.
                        ftp.Timeout = 30000;
                        ftp.AbortTimeout = 30000;
                        ftp.TransferProgress += new Rebex.Net.FtpTransferProgressEventHandler(ftp_TransferProgress);
                        ftp.Passive = true;
                        textBox1.Text = textBox1.Text + ftp.Connect(ip);
                        textBox1.Text = textBox1.Text + ftp.Login(handlo.Replace(" ","").ToLower(), haslo) + "\r\n";
                        ftp.SetTransferType(Rebex.Net.FtpTransferType.Binary);
                        // When login does not leave the session Connected, nothing is uploaded.
                        // The handler still deletes the local zips and re-enables the menu below.
                        if (ftp.State == Rebex.Net.FtpState.Connected)
                        {
                            try
                            {
                                textBox1.Text = textBox1.Text + "Wysyłanie zadań.\r\n";
                                // If the zip is missing, FileInfo.Length throws, and the enclosing
                                // empty catch skips the category without logging an error.
                                myFile = new System.IO.FileInfo(frmMain.sciezka + "\\zadania.zip");
                                size = (int)myFile.Length;
                                myFile = null;
                                progressBar1.Value = 0;
                                // The maximum is set two above the file size. For a 1000-byte zip
                                // the bar runs to 1002, so a progress value equal to the full size
                                // stays in range.
                                progressBar1.Maximum = size + 2;
                                try
                                {
                                    n = 0;
                                    // The file is uploaded under a temporary name ending in ".zi".
                                    // n turns to 1 if PutFile throws, which blocks the rename and
                                    // the flag update that follow.
                                    ftp.PutFile(frmMain.sciezka + "\\zadania.zip", "zadania.zi");
                                }
                                catch
                                {
                                    n = 1;
                                }
                                try
                                {
                                    if (n == 0)
                                    {
                                        // The final name is a prefix, the current time as
                                        // ddMMyyHHmmss (day, month, two-digit year, hour, minute,
                                        // second) and a category extension. Because the rename
                                        // runs only after a complete upload, a file appears under
                                        // its final name only when it arrived whole.
                                        ftp.Rename("zadania.zi", "zad" + DateTime.Now.ToString("ddMMyyHHmmss") + ".zad");
                                    }
                                }
                                catch
                                {
                                    n = 1;
                                }
                                // n is 0 only when both PutFile and Rename succeeded, and only
                                // then are the rows marked as sent.
                                if (n == 0)
                                {
                                    mycomm.CommandText = "Update zadania set flaga=2 Where flaga=1";
                                    mycomm.ExecuteNonQuery();
                                }
                                if (n == 1)
                                {
                                    textBox1.Text = textBox1.Text + "Błąd przy wysyłaniu zadań.\r\n";
                                }
                            }
                            catch
                            {
                            }
                            // n starts at 1 and is cleared only after PutFile returns, so any
                            // earlier exception leaves the category counted as failed. The same
                            // pattern is used for KP, koszty and przebieg.
                            try
                            {
                                n = 1;
                                textBox1.Text = textBox1.Text + "Wysyłanie zamówień.\r\n";
                                myFile = new System.IO.FileInfo(frmMain.sciezka + "\\zamowienia.zip");
                                size = (int)myFile.Length;
                                myFile = null;
                                progressBar1.Value = 0;
                                progressBar1.Maximum = size + 2;
                                try
                                {
                                    ftp.PutFile(frmMain.sciezka + "\\zamowienia.zip", "zamowienia.zi");
                                    n = 0;
                                }
                                catch
                                {
                                    n = 1;
                                }
                                try
                                {
                                    if (n == 0)
                                    {
                                        ftp.Rename("zamowienia.zi", "zam" + DateTime.Now.ToString("ddMMyyHHmmss") + ".zam");
                                    }
                                }
                                catch
                                {
                                    n = 1;
                                }
                                // The flag updates have their own try. If marking fails, the
                                // category is reported as failed even though the file is already
                                // on the server.
                                if (n == 0)
                                {
                                    try
                                    {
                                        mycomm.CommandText = "Update zamowienia set flaga=2 Where flaga=1";
                                        mycomm.ExecuteNonQuery();
                                        mycomm.CommandText = "Update zamowienia_skl set flaga=2 Where flaga=1";
                                        mycomm.ExecuteNonQuery();
                                    }
                                    catch
                                    {
                                        n = 1;
                                    }
                                }
                                if (n == 1)
                                {
                                    textBox1.Text = textBox1.Text + "Błąd przy wysyłaniu zamówień.\r\n";
                                }
                            }
                            catch
                            {
                            }                            
                            try
                            {
                                textBox1.Text = textBox1.Text + "Wysyłanie KP.\r\n";
                                n = 1;
                                myFile = new System.IO.FileInfo(frmMain.sciezka + "\\kp.zip");
                                size = (int)myFile.Length;
                                myFile = null;
                                progressBar1.Value = 0;
                                progressBar1.Maximum = size + 2;
                                try
                                {
                                    ftp.PutFile(frmMain.sciezka + "\\kp.zip", "kp.zi");
                                    n = 0;
                                }
                                catch
                                {
                                    n = 1;
                                }
                                try
                                {
                                    if (n == 0)
                                    {
                                        ftp.Rename("kp.zi", "kp" + DateTime.Now.ToString("ddMMyyHHmmss") + ".kp");
                                    }
                                }
                                catch
                                {
                                    n = 1;
                                }
                                if (n == 0)
                                {
                                    try
                                    {
                                        mycomm.CommandText = "Update kasa set flaga=2 Where flaga=1";
                                        mycomm.ExecuteNonQuery();
                                        mycomm.CommandText = "Update kasa_podpis set flaga=2 Where flaga=1";
                                        mycomm.ExecuteNonQuery();
                                    }
                                    catch
                                    {
                                        n = 1;
                                    }
                                }
                                if (n == 1)
                                {
                                    textBox1.Text = textBox1.Text + "Błąd przy wysyłaniu KP.\r\n";
                                }
                            }
                            catch
                            {
                            }
                            try
                            {
                                textBox1.Text = textBox1.Text + "Wysyłanie kosztów.\r\n";
                                n = 1;
                                myFile = new System.IO.FileInfo(frmMain.sciezka + "\\koszty.zip");
                                size = (int)myFile.Length;
                                myFile = null;
                                progressBar1.Value = 0;
                                progressBar1.Maximum = size + 2;
                                try
                                {
                                    ftp.PutFile(frmMain.sciezka + "\\koszty.zip", "koszty.zi");
                                    n = 0;
                                }
                                catch
                                {
                                    n = 1;
                                }
                                try
                                {
                                    if (n == 0)
                                    {
                                        ftp.Rename("koszty.zi", "koszty" + DateTime.Now.ToString("ddMMyyHHmmss") + ".ko");
                                    }
                                }
                                catch
                                {
                                    n = 1;
                                }
                                if (n == 0)
                                {
                                    try
                                    {
                                        mycomm.CommandText = "Update koszty set flaga=2 Where flaga=1";
                                        mycomm.ExecuteNonQuery();
                                    }
                                    catch
                                    {
                                        n = 1;
                                    }
                                }
                                if (n == 1)
                                {
                                    textBox1.Text = textBox1.Text + "Błąd przy wysyłaniu kosztów.\r\n";
                                }
                            }
                            catch
                            {
                            }
                            try
                            {
                                textBox1.Text = textBox1.Text + "Wysyłanie przebiegu pojazdu.\r\n";
                                n = 1;
                                myFile = new System.IO.FileInfo(frmMain.sciezka + "\\przebieg.zip");
                                size = (int)myFile.Length;
                                myFile = null;
                                progressBar1.Value = 0;
                                progressBar1.Maximum = size + 2;
                                try
                                {
                                    ftp.PutFile(frmMain.sciezka + "\\przebieg.zip", "przebieg.zi");
                                    n = 0;
                                }
                                catch
                                {
                                    n = 1;
                                }
                                try
                                {
                                    if (n == 0)
                                    {
                                        ftp.Rename("przebieg.zi", "przebieg" + DateTime.Now.ToString("ddMMyyHHmmss") + ".pr");
                                    }
                                }
                                catch
                                {
                                    n = 1;
                                }
                                if (n == 0)
                                {
                                    try
                                    {
                                        mycomm.CommandText = "Update przebieg set flaga=2 Where flaga=1";
                                        mycomm.ExecuteNonQuery();
                                    }
                                    catch
                                    {
                                        n = 1;
                                    }
                                }
                                if (n == 1)
                                {
                                    textBox1.Text = textBox1.Text + "Błąd przy wysyłaniu przebiegu.\r\n";
                                }
                            }
                            catch
                            {
                            }
                            // Reached after all five categories, whatever their individual results
                            // were.
                            textBox1.Text = textBox1.Text + "Koniec przesłania.\r\n";
                            ftp.Disconnect();
                            Connection.Disconnect();
                        }
                    }
                    catch
                    {
                        // A failure at connect, login or any step outside the per-category blocks
                        // drops the connection and writes one line to the log.
                        Connection.Disconnect();
                       textBox1.Text = textBox1.Text + "Błąd połączenia z serwerm \r\n";
                    }
                    ftp.Dispose();
                    ftp = null;
                    // The local zips are removed whether the upload succeeded or not. Rows that
                    // were not marked are rebuilt from the database on the next send.
                    kasujpliki();
                    menuItem1.Enabled = true;
                    menuItem2.Enabled = true;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Shared progress handler for both FTP directions. It sets the bar to the bytes
        /// transferred so far in the current file.
        /// </summary>
        private void ftp_TransferProgress(object sender, Rebex.Net.FtpTransferProgressEventArgs e)
        {
            try
            {
                // An exception from setting the value, for example when the byte count exceeds a
                // maximum that stayed 0, is swallowed so the transfer goes on.
                progressBar1.Value = (int)e.BytesTransfered;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closes the window without stopping or waiting for any work in progress.
        /// </summary>
        private void menuItem2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Moves the caret to the end and scrolls to it, so the newest log line stays in view after
        /// each append.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            textBox1.SelectionStart = textBox1.TextLength;
            textBox1.ScrollToCaret();
        }

        /// <summary>
        /// One-shot automatic start for modes 2 and 3.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is disabled before the work starts, so the 2000 ms interval cannot fire
            // again while the action is running.
            timer1.Enabled = false;
            menuItem1_Click(sender, e);
        }
 	}
}
