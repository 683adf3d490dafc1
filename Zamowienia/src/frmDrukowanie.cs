/*
 * Builds printable documents from a SQL Server CE database: orders (ZAMÓWIENIE), documents titled
 * Faktura VAT and WZ, and KP documents read from the kasa table. The constructor loads header
 * texts from tblSettings into the nag fields and miejsce, and the print methods then place them at
 * the top of each page. button1_Click picks a method from rodzaj and the printer type in frmMain,
 * and sends output either to a PrinterCE page printer or as fixed-width text through
 * frmMain.DrukujTekst. It prints once labelled "Oryginał" and then once per extra copy. Item
 * prices go through round, are summed per tax rate, and the total is spelled out by slownie_.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Text;
using FieldSoftware.PrinterCE_NetCF;

namespace Zamowienia
{
	/// <summary>
	/// Summary description for frmDrukowanie.
	/// </summary>
	public class frmDrukowanie : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Number of extra copies. button1_Click runs the chosen print method once with "Oryginał"
		/// and then this many times with "Kopia". The designer starts it at 1, and the constructor
		/// lowers it to 0 for printer type 1.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Name printed under the right-hand signature line. If it is left empty, each print method
		/// prints its own fixed placeholder, such as "osoba odbierająca" or "osoba wpłacająca".
		/// </summary>
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button button1;
		/// <summary>
		/// Only its FileName is read here. It is the output path of DrukujZamowienie_html, which
		/// deletes and recreates that file.
		/// </summary>
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Selects the document in button1_Click: 0 and 1 print an order, 2 a KP, 8 a WZ and 9 an
		/// invoice. Any other value makes the button do nothing. It stays -1 until the constructor
		/// stores the caller's value.
		/// </summary>
		private int rodzaj=-1;
		/// <summary>
		/// id and id_inst together key one document. The header queries filter on id and id_inst,
		/// and the item queries filter on id_zamowienia and id_zamowienia_inst, with both values
		/// written into the SQL text through ToString.
		/// </summary>
		private int id=-1;
		private int id_inst=-1;
		/// <summary>
		/// Stores the document kind and key, then reads the header texts once, so every print run
		/// and every copy reuses them without querying tblSettings again.
		/// </summary>
		public frmDrukowanie(int _rodzaj,int _id,int _id_inst)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            frmMain.KodyDrukarki();
			if(frmMain.rodzaj_drukarki==1) //Jesli drukarka termiczna
			{
				// With printer type 1 the copy counter starts at 0, so by default only the
				// "Oryginał" run is printed. The user can still raise the value before pressing
				// the button.
				numericUpDown1.Value=0;
			}
			rodzaj=_rodzaj;
			id=_id;
			id_inst=_id_inst;
            // =======================================
            //zczytanie nagłówka do dokumentów
            System.Data.SqlServerCe.SqlCeCommand cmd = frmMain.con.CreateCommand();
            // The seven columns fill nag1 to nag6 and miejsce by position, from 0 to 6. Only the
            // first row returned is used.
            cmd.CommandText = "select nag1,nag2,nag3,nag4,nag5,nag6,miejsce from tblSettings";
            System.Data.SqlServerCe.SqlCeDataReader dr = cmd.ExecuteReader();
            // If tblSettings has no row, every header field keeps its "" initializer, because
            // field initializers run before this constructor body.
            if (dr.Read())
            {
                // Each column has its own try so that a NULL in one column (GetString throws on
                // it) empties only that field while the others still load.
                try
                {
                    nag1 = dr.GetString(0);
                }
                catch
                {
                    nag1 = "";
                }
                try
                {
                    nag2 = dr.GetString(1);
                }
                catch
                {
                    nag2 = "";
                }
                try
                {
                    nag3 = dr.GetString(2);
                }
                catch
                {
                    nag3 = "";
                }
                try
                {
                    nag4 = dr.GetString(3);
                }
                catch
                {
                    nag4 = "";
                }
                try
                {
                    nag5 = dr.GetString(4);
                }
                catch
                {
                    nag5 = "";
                }
                try
                {
                    nag6 = dr.GetString(5);
                }
                catch
                {
                    nag6 = "";
                }
                try
                {
                    miejsce = dr.GetString(6);
                }
                catch
                {
                    miejsce = "";
                }
            }
            // The reader is closed and disposed before its command. The shared frmMain.con
            // connection is not closed here and is reused by every print method.
            dr.Close();
            dr.Dispose();
            cmd.Dispose();
            // =======================================
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit Dispose (disposing true); the base
			// Form cleanup runs in both cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(15, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 20);
            this.label1.Text = "Ilość kopii";
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Location = new System.Drawing.Point(81, 13);
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(100, 22);
            this.numericUpDown1.TabIndex = 1;
            this.numericUpDown1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(15, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(129, 20);
            this.label2.Text = "Osoba odbierająca";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(3, 58);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(234, 21);
            this.textBox1.TabIndex = 3;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(63, 102);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(100, 20);
            this.button1.TabIndex = 4;
            this.button1.Text = "Drukowanie";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // frmDrukowanie
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numericUpDown1);
            this.Controls.Add(this.label1);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "frmDrukowanie";
            this.Text = "Drukowanie";
            this.ResumeLayout(false);

          }
		#endregion
		/// <summary>
		/// Header lines from tblSettings. nag1 and nag2 share their line with a date, and nag3 is
		/// printed unconditionally. nag4 to nag6 are skipped when empty, except that both KP
		/// methods print nag4 unconditionally and print no nag5 or nag6.
		/// </summary>
		private string nag1="";
		private string nag2="";
		private string nag3="";
		private string nag4="";
		private string nag5="";
        /// <summary>
        /// Added to the payment line as "Miejsce wystawienia" by the order, invoice and WZ methods,
        /// both PrinterCE and text, when it is not empty. The HTML and KP methods do not print it.
        /// </summary>
        private string miejsce = "";
        private string nag6 = "";
        /// <summary>
        /// Rounds to two decimals with halves going up. Example: 0.125 gives y = 12.5 and a
        /// fraction of 0.5, so y becomes 13.5, floors to 13, and the result is 0.13; 0.124 returns
        /// 0.12. For -0.125, Floor(-12.5) is -13, so the fraction is 0.5 and the result is -0.12. A
        /// value stored slightly below its decimal form, such as 1.005, can come out as 1.00.
        /// </summary>
        internal static double round(double x)
        {
            double y;
            y = x * 100;
            // y - Floor(y) already lies in [0, 1), so Math.Abs leaves it unchanged. Adding 1
            // before the final Floor is what carries a fraction of one half or more up to the next
            // cent.
            if (Math.Abs(y - Math.Floor(y)) >= 0.5) y++;
            y = (Math.Floor(y)) / 100;
            return y;
        }

        //liczba słownie
        private string slownie_(double dana)
        {
            // Spells a non-negative amount out in words. It builds a thousands group, a group for
            // the last three digits, then a group for the hundredths, each from a hundreds word, a
            // tens word and a 0–19 word. Example: 1234.56 gives " jeden tys. dwieście trzydzieści
            // cztery zł. pięćdziesiąt sześć gr.", with a leading space. At a million or more the
            // thousands group needs tab_s[10], and a negative amount needs a negative index; both
            // throw IndexOutOfRangeException, which every caller catches, so only the words line
            // is dropped.
            double p1, p2;
            double p3;
            string wyraz;
            double liczba;
            string slownie = "";
            string slownie1;
            // tab_s is indexed by a hundreds digit, tab_d by a tens digit from 2 to 9, and tab_j
            // by a value from 0 to 19. Entry 0 of each is "", so a zero digit contributes no word,
            // only the space the concatenation adds.
            string[] tab_s = new string[10];
            string[] tab_d = new string[10];
            string[] tab_j = new string[20];
            tab_s[0] = "";
            tab_s[1] = "sto";
            tab_s[2] = "dwieście";
            tab_s[3] = "trzysta";
            tab_s[4] = "czterysta";
            tab_s[5] = "pięćset";
            tab_s[6] = "sześćset";
            tab_s[7] = "siedemset";
            tab_s[8] = "osiemset";
            tab_s[9] = "dziewięćset";
            tab_d[0] = "";
            tab_d[1] = "dziesiąt";
            tab_d[2] = "dwadzieścia";
            tab_d[3] = "trzydzieści";
            tab_d[4] = "czterdzieści";
            tab_d[5] = "pięćdziesiąt";
            tab_d[6] = "sześćdziesiąt";
            tab_d[7] = "siedemdziesiąt";
            tab_d[8] = "osiemdziesiąt";
            tab_d[9] = "dziewięćdziesiąt";
            tab_j[0] = "";
            tab_j[1] = "jeden";
            tab_j[2] = "dwa";
            tab_j[3] = "trzy";
            tab_j[4] = "cztery";
            tab_j[5] = "pięć";
            tab_j[6] = "sześć";
            tab_j[7] = "siedem";
            tab_j[8] = "osiem";
            tab_j[9] = "dziewięć";
            tab_j[10] = "dziesięć";
            tab_j[11] = "jedenaście";
            tab_j[12] = "dwanaście";
            tab_j[13] = "trzynaście";
            tab_j[14] = "czternaście";
            tab_j[15] = "piętnaście";
            tab_j[16] = "szesnaście";
            tab_j[17] = "siedemnaście";
            tab_j[18] = "osiemnaście";
            tab_j[19] = "dziewiętnaście";
            //wyznaczam złotówki
            p3 = Math.Floor(dana);
            //wyznaczenie groszy
            p2 = Math.Floor((dana - p3) * 100 + 0.005);
            //wyznaczam tys. tyś
            p1 = Math.Floor(p3 / 1000);
            p3 = p1;
            // An amount under 1000 skips this block. slownie then stays "", so no " tys." is
            // appended.
            if (p3 != 0)
            {
                // liczba is the hundreds digit of the thousands count. For 1234 it is 0, so
                // tab_s[0] adds "" and the words start with the space added below.
                liczba = Math.Floor(p3 / 100);
                wyraz = tab_s[Convert.ToInt32(Math.Floor(liczba))];
                slownie = wyraz;
                p3 = p3 - liczba * 100;
                // Values under 20 have single words in tab_j. From 20 up, the value is split into
                // a tens word and a units word, so 34 becomes tab_d[3] then tab_j[4]. A units
                // digit of 0 adds only a trailing space.
                if (p3 < 20)
                {
                    wyraz = tab_j[Convert.ToInt32(Math.Floor(p3))];
                    slownie = slownie + " " + wyraz;
                }
                else
                {
                    liczba = Math.Floor(p3 / 10);
                    wyraz = tab_d[Convert.ToInt32(Math.Floor(liczba))];
                    slownie = slownie + " " + wyraz;
                    p3 = p3 - liczba * 10;
                    wyraz = tab_j[Convert.ToInt32(Math.Floor(p3))];
                    slownie = slownie +  " " + wyraz;
                }
            }
            // The " tys." suffix is added only when the thousands block produced text; for 1234
            // slownie becomes " jeden tys.".
            if(slownie!="") slownie = slownie + " tys.";
            //wyznaczam złotówki
            p3 = Math.Floor(dana) - p1 * 1000;
            if (p3 != 0)
            {
                liczba = Math.Floor(p3 / 100);
                wyraz = tab_s[Convert.ToInt32(Math.Floor(liczba))];
                // A space is inserted only when both the earlier text and the hundreds word are
                // non-empty, so 234 after " jeden tys." reads " jeden tys. dwieście".
                slownie = slownie + (slownie != "" && wyraz != "" ? " " : "") + wyraz;
                p3 = p3 - liczba * 100;
                if (p3 < 20)
                {
                    wyraz = tab_j[Convert.ToInt32(Math.Floor(p3))];
                    slownie = slownie + " " + wyraz;
                }
                else
                {
                    liczba = Math.Floor(p3 / 10);
                    wyraz = tab_d[Convert.ToInt32(Math.Floor(liczba))];
                    slownie = slownie + " " + wyraz;
                    p3 = p3 - liczba * 10;
                    wyraz = tab_j[Convert.ToInt32(Math.Floor(p3))];
                    slownie = slownie + " " + wyraz;
                }
            }
            // " zł." is appended even when both groups are empty. Example: 0.45 gives p3 = 0 and
            // p1 = 0, so the whole part reads " zł." and the hundredths words follow.
            slownie = slownie + " zł.";
            // The whole-part words are kept in slownie1 so slownie can be cleared and reused for
            // the hundredths group.
            slownie1 = slownie;
            //wyznaczam grosze
            p3 = p2;
            slownie = "";
            // Every caller passes a value already rounded by round, so p2 stays between 0 and 99.
            // The hundreds step therefore yields liczba 0 and an empty tab_s word here.
            if (p3 != 0)
            {
                liczba = Math.Floor(p3 / 100);
                wyraz = tab_s[Convert.ToInt32(Math.Floor(liczba))];
                slownie = slownie + wyraz;
                p3 = p3 - liczba * 100;
                if (p3 < 20)
                {
                    wyraz = tab_j[Convert.ToInt32(Math.Floor(p3))];
                    slownie = slownie + " " + wyraz;
                }
                else
                {
                    liczba = Math.Floor(p3 / 10);
                    wyraz = tab_d[Convert.ToInt32(Math.Floor(liczba))];
                    slownie = slownie + " " + wyraz;
                    p3 = p3 - liczba * 10;
                    wyraz = tab_j[Convert.ToInt32(Math.Floor(p3))];
                    slownie = slownie + " " + wyraz;
                }
            }
            // Zero hundredths produce no words, so they are written out explicitly. For example,
            // 50.00 ends in " zł. zero gr.".
            if (slownie == "")
            {
                slownie = " zero gr.";
            }
            else
            {
                slownie = slownie + " gr.";
            }
            // The hundredths text starts with a space, so it joins directly onto the whole-part
            // text that ends in " zł.".
            return slownie1 + slownie;
         }
        //Drukowanie dokumentu na drukarkę HTML
        private void DrukujZamowienie_html(string org)
        {
            // Writes the order as an HTML file at saveFileDialog1.FileName. The file holds the
            // header and dates, optional opis.txt lines, the buyer block, one table row per item,
            // a per-rate tax summary, the amount due in figures and words, and two signature
            // names. Unlike the other order printers, it joins kontrah and kat_platnosci on id
            // columns and reads numbers with GetFloat. Any exception ends the method through the
            // empty catch without a message.
            int i;
            i = 0;
            try
            {
                System.Data.SqlServerCe.SqlCeCommand cmd = frmMain.con.CreateCommand();
                int j=0;
                double s = 0;
                double si = 0;
                // Per-rate summary table with six rows, one per rate. Column 0 holds the rate in
                // percent, column 1 the summed net line values, column 2 the tax on that sum, and
                // column 3 net plus tax.
                double[,] vat = new double[6, 4];
                string data="";
                System.IO.StreamWriter m_str = null;
                System.IO.FileStream m_fs = null;
                // The existing file is deleted first, because FileMode.CreateNew throws an
                // IOException when the file is already there.
                if (System.IO.File.Exists(saveFileDialog1.FileName)) System.IO.File.Delete(saveFileDialog1.FileName);
                m_fs = new System.IO.FileStream(saveFileDialog1.FileName, System.IO.FileMode.CreateNew);
                // The writer's ISO-8859-2 encoding matches the charset in the meta tag written
                // first, so non-ASCII letters in labels such as "Ilość" display as intended.
                m_str = new System.IO.StreamWriter(m_fs, System.Text.Encoding.GetEncoding("ISO-8859-2"));
                string tresc="";
                // The new array is already zero, so this loop only rewrites columns 0 to 2. Column
                // 3 needs no reset because the summary loop assigns it for every row.
                for (j = 0; j < 3; j++)
                {
                    vat[0, j] = 0;
                    vat[1, j] = 0;
                    vat[2, j] = 0;
                    vat[3, j] = 0;
                    vat[4, j] = 0;
                    vat[5, j] = 0;
                }
                // The rates that line items are matched against. -1 marks the row printed as
                // "zw.", with no tax. A line whose rate equals none of these six values is added
                // to no row, so it is missing from the summary and from the amount due.
                vat[0, 0] = 22;
                vat[1, 0] = 7;
                vat[2, 0] = 5;
                vat[3, 0] = 3;
                vat[4, 0] = 0;
                vat[5, 0] = -1;
                double nw = 0;
                double nb = 0;
                double vats = 0;
                double kwota = 0;
                double upust = 0;
                double cena_nwu = 0;
                double cena = 0;
                string str = "";
                string opis = "";
                nw = 0;
                nb = 0;
                s = 0;
                si = 0;
                kwota = 0;
                upust = 0;
                vats = 0;
                str = "";
                cena_nwu = 0;
                cena = 0;
                // Columns are read by position later: 4 data_zamowienia, 6 termin_pl, 7 numer_zam,
                // 12 to 17 the kontrah fields, 18 C.nazwa and 19 opis. The left joins keep the
                // order row when no buyer or payment row matches, and those columns then come back
                // NULL.
                str = "Select A.id,A.id_inst,A.id_kontrah,A.flaga,A.data_zamowienia,";
                str = str + " A.termin_real,A.termin_pl,A.numer_zam,A.forma_dok,A.wartosc,A.id_platnosci,";
                str = str + " A.id_platnosci_inst,B.nazwa1,B.nazwa2,B.kod,B.miasto,B.ulica,B.nip,C.nazwa,A.opis From zamowienia A";
                str = str + " left Join kontrah B On (B.id=A.id_kontrah) ";
                str = str + " left Join kat_platnosci C On (C.id=A.id_platnosci and C.id_inst=A.id_platnosci_inst)";
                str = str + " Where A.id=" + id.ToString() + " and A.id_inst=" +id_inst.ToString();
                cmd.CommandText = str;
                System.Data.SqlServerCe.SqlCeDataReader dr = cmd.ExecuteReader();
                str = "";
                // With no matching order row, none of the header, buyer or item parts are written.
                // The summary, the amount due of 0.00 and the signatures are still written.
                if (dr.Read())
                {
                    // The meta tag is written first, before the html element, so a browser reading
                    // the file picks the same ISO-8859-2 encoding the writer uses.
                    m_str.WriteLine("<meta http-equiv='Content-Type' content='text/html; charset=ISO-8859-2' /><html>");
                    // "Data sprzedaży" and "Data wystawienia" both show this data_zamowienia
                    // value. A NULL leaves only the label.
                    if (dr.IsDBNull(4) == false) data = dr.GetDateTime(4).ToShortDateString();
                    str = "Data sprzedaży " + data;
                    // A two-cell full-width table keeps nag1 at the left and the date at the right
                    // edge of the same line; the next table does the same for nag2.
                    tresc = "<table width='100%' cellspacing='0'>";
                    tresc = tresc + "<tr><td>";
                    tresc = tresc + nag1 + "</td><td align='right'>" + str;
                    tresc = tresc + "</td></table>";
                    m_str.WriteLine(tresc);
                    str = "Data wystawienia " + data;
                    tresc = "<table width='100%' cellspacing='0'>";
                    tresc = tresc + "<tr><td>";
                    tresc = tresc + nag2 + "</td><td align='right'>" + str;
                    tresc = tresc + "</td></table>";
                    m_str.WriteLine(tresc);
                    // nag3 is written even when empty, while nag4 to nag6 get a row only when they
                    // have text.
                    m_str.WriteLine("<table width='100%' cellspacing='0'><tr><td>" + nag3 + "</td></tr><table>");
                    if (nag4 != "") m_str.WriteLine("<table width='100%' cellspacing='0'><tr><td>" + nag4 + "</td></tr><table>");
                    if (nag5 != "") m_str.WriteLine("<table width='100%' cellspacing='0'><tr><td>" + nag5 + "</td></tr><table>");
                    if (nag6 != "") m_str.WriteLine("<table width='100%' cellspacing='0'><tr><td>" + nag6 + "</td></tr><table>");

                    m_str.WriteLine("<table width='100%' cellspacing='0'><tr><td align=center><b>");
                    // numer_zam is read without an IsDBNull check. A NULL there makes GetString
                    // throw, and the empty catch then ends the whole method.
                    m_str.WriteLine("ZAMÓWIENIE NR " + dr.GetString(7) + "</b></td></tr><table>");

                    m_str.WriteLine(" ");
                    // If opis.txt exists in frmMain.sciezka, each of its lines becomes one table
                    // row before the buyer block. It is read with the system default encoding, not
                    // ISO-8859-2.
                    if (File.Exists(frmMain.sciezka + "\\opis.txt"))
                    {
                        System.Text.Encoding d = System.Text.Encoding.Default;
                        StreamReader sr2 = new StreamReader(frmMain.sciezka + "\\opis.txt", d);
                        // Peek returns -1 at the end of the stream, which stops the loop after the
                        // last line.
                        while (sr2.Peek() >= 0)
                        {
                            str = sr2.ReadLine();
                            try
                            {
                                m_str.WriteLine("<table width='100%' cellspacing='0'><tr><td>" + str + "</td></tr><table>");
                            }
                            catch
                            {
                            }
                        }
                        sr2.Close();
                        sr2 = null;
                    }
                    str = "";
                    // By position, str takes B.nazwa1 (12), nazwa1 takes B.nazwa2 (13) and nazwa2
                    // takes B.kod (14). The third buyer row therefore prints kod, miasto and
                    // ulica.
                    if (dr.IsDBNull(12) == false) str = dr.GetString(12).Trim();
                    string nazwa1 = "";
                    if (dr.IsDBNull(13) == false) nazwa1 = dr.GetString(13).Trim();
                    string nazwa2 = "";
                    if (dr.IsDBNull(14) == false) nazwa2 = dr.GetString(14).Trim();
                    string miasto = "";
                    if (dr.IsDBNull(15) == false) miasto = dr.GetString(15).Trim();
                    string ulica = "";
                    if (dr.IsDBNull(16) == false) ulica = dr.GetString(16).Trim();
                    string nip = "";
                    if (dr.IsDBNull(17) == false) nip = dr.GetString(17).Trim();

                    m_str.WriteLine("<table width='100%' cellspacing='0'>");
                    m_str.WriteLine("<tr><td>Odbiorca : " + str + "</td></tr>");
                    m_str.WriteLine("<tr><td>" + nazwa1 + "</td></tr>");
                    m_str.WriteLine("<tr><td>" + nazwa2 + " " + miasto + " " + ulica + "</td></tr>");
                    m_str.WriteLine("<tr><td><b>NIP : " + nip + "</b></td></tr></table>");

                    string forma_pl = "", termin_pl;

                    forma_pl = "";
                    // C.nazwa comes from the left join on kat_platnosci, so an order without a
                    // matching payment row prints an empty payment method.
                    if (dr.IsDBNull(18) == false) forma_pl = dr.GetString(18);
                    opis = "";
                    // opis is kept in a local because the header reader is closed before the item
                    // query. It is printed after the amount due.
                    if (dr.IsDBNull(19) == false) opis = dr.GetString(19);
                    termin_pl = "";
                    if (dr.IsDBNull(6) == false) termin_pl = dr.GetDateTime(6).ToShortDateString();
                    m_str.WriteLine("<table  width='100%'><tr><td>Forma płatności : " + forma_pl + "            Termin płatności : " + termin_pl + "</td></tr></table>");

                    // The Wart.VAT and Wart. brutto headings appear only when frmMain.dok_vat or
                    // frmMain.dok_brutto is 1. Each item row adds its cells under the same two
                    // flags, so the cells stay under their headings.
                    str = "<table  width='100%' cellspacing='0'>";
                    m_str.WriteLine(str);
                    str = "<table  width='100%' cellspacing='0'><tr>";
                    str = str + "<TH WIDTH='5%' BGCOLOR='GRAY'>Lp.</th>";
                    str = str + "<TH WIDTH='20%' BGCOLOR='GRAY'>Nazwa towaru</th>";
                    str=str+ "<th width='8%'BGCOLOR='GRAY'>PKWiU</th>";
                    str = str + "<th width='5%'BGCOLOR='GRAY'>Jm.</th>";
                    str = str + "<th width='9%'BGCOLOR='GRAY'>Ilość</th>";
                    str = str + "<th width='9%'BGCOLOR='GRAY'>Cena netto</th>";
                    str = str + "<th width='9%'BGCOLOR='GRAY'>Cena brutto</th>";
                    str = str + "<th width='9%'BGCOLOR='GRAY'>Wart.netto</th>";
                    str = str + "<th width='5%'BGCOLOR='GRAY'>Vat%</th>";
                    if (frmMain.dok_vat == 1)
                    {
                        str = str + "<th width='9%'BGCOLOR='GRAY'>Wart.VAT</th>";
                    }
                    if (frmMain.dok_brutto == 1)
                    {
                        str = str + "<th width='9%'BGCOLOR='GRAY'>Wart. brutto</th>";
                    }
                    str = str + "</tr>";
                    m_str.WriteLine(str);
                    // Everything still needed from the header row has been copied into locals, so
                    // the reader can be closed before the command is reused for the items.
                    dr.Close();

                    // The inner join drops any item whose towary row is missing. Columns by
                    // position: 6 ilosc, 7 cena, 8 vat, 9 upust, 10 B.nazwa1, 12 jm and 13 pkwiu.
                    str = "Select A.id,A.id_inst,A.id_zamowienia,A.id_zamowienia_inst,A.id_towaru,A.id_towaru_inst,A.ilosc,A.cena,A.vat,A.upust,B.nazwa1,B.nazwa2,B.jm,B.pkwiu from zamowienia_skl A";
                    str = str + " inner join towary B On (B.id=A.id_towaru and B.id_inst=A.id_towaru_inst)";
                    str = str + " Where A.id_zamowienia=" + id.ToString() + " and A.id_zamowienia_inst=" + id_inst.ToString() + "";
                    cmd.CommandText = str;
                    System.Data.SqlServerCe.SqlCeDataReader dr2 = cmd.ExecuteReader();
                    str = "";
                    // k is the printed row number and starts at 1; i counts rows too, but this
                    // method starts no new page.
                    int k = 1;
                    while (dr2.Read())
                    {
                        tresc = "<tr>";
                        tresc = "<td align=right>" + k.ToString("0")+"</td>";
                        str = "";
                        // Each text cell is read inside its own try, so a NULL name, PKWiU or jm
                        // prints an empty cell instead of ending the method.
                        try
                        {
                            str = dr2.GetString(10);
                        }
                        catch
                        {
                            str = "";
                        }
                        tresc = tresc + "<td align=left>" + str + "</td>";
                        str = "";
                        try
                        {
                            str = dr2.GetString(13);
                        }
                        catch
                        {
                            str = "";
                        }
                        tresc = tresc + "<td align=left>" + str + "</td>";
                        try//'jm'
                        {
                            str = dr2.GetString(12);
                        }
                        catch
                        {
                            str = "";
                        }
                        tresc = tresc + "<td align=left>" + str + "</td>";
                        str = "";
                        try
                        {
                            // kwota first holds the quantity. The price step below replaces it
                            // with the line's net value, so that step must run after this one.
                            kwota = dr2.GetFloat(6);
                            str = dr2.GetFloat(6).ToString("0.00");
                        }
                        catch
                        {
                            str = "0.00";
                        }
                        tresc = tresc + "<td align=right>" + str + "</td>";

                        str = "";
                        try
                        {
                            try
                            {
                                // A NULL or unreadable upust counts as 0, meaning no reduction of
                                // the price.
                                upust = dr2.GetFloat(9);
                            }
                            catch
                            {
                                upust = 0;
                            }
                            // The unit price is reduced by upust percent and rounded to cents
                            // before it is multiplied by the quantity. Example: a quantity of 3 at
                            // 10.00 with upust 15 gives cena_nwu 8.50 and a line net value of
                            // round(3 × 8.50) = 25.50.
                            cena_nwu = round(dr2.GetFloat(7) * (1 - upust / 100));
                            kwota = round(kwota * cena_nwu);
                            str = cena_nwu.ToString("0.00");
                            // nw accumulates the per-line net values. The printed totals come from
                            // the vat table instead.
                            nw = nw + kwota;
                        }
                        catch
                        {
                            str = "0.00";
                        }
                        tresc = tresc + "<td align=right>" + str + "</td>";

                        str = "";
                        try
                        {
                            try
                            {
                                upust = dr2.GetFloat(9);
                            }
                            catch
                            {
                                upust = 0;
                            }
                            // Gross unit price: the same reduced price raised by vats percent
                            // unless vats is -1, with each step rounded. Example: 8.50 at 22 gives
                            // round(10.37) = 10.37.
                            cena = round(dr2.GetFloat(7) * (1 - upust / 100));
                            vats = dr2.GetFloat(8);
                            if (vats != -1)
                            {
                                cena = round(cena * (1 + vats / 100));
                            }
                            str = cena.ToString("0.00");
                        }
                        catch
                        {
                            str = "0.00";
                        }
                        tresc = tresc + "<td align=right>" + str + "</td>";
                        str = kwota.ToString("0.00");
                        tresc = tresc + "<td align=right>" + str + "</td>";
                        str = "";
                        try
                        {
                            // If the vat column cannot be read, the cell shows "0.00" and vats
                            // keeps the previous line's rate, or 0 on the first line.
                            vats = dr2.GetFloat(8);
                            str = dr2.GetFloat(8).ToString("0.00");
                            // Exact double comparison against the six rates in column 0. The first
                            // equal row gets this line's net value added to column 1.
                            for (j = 0; j < 6; j++)
                            {
                                if (vat[j, 0] == vats)
                                {
                                    vat[j, 1] += kwota;
                                    break;
                                }
                            }
                        }
                        catch
                        {
                            str = "0.00";
                        }
                        // For rates 0 and above, s is the gross line value and si the tax, each
                        // rounded on its own. Example: 25.50 at 22 gives s = 31.11 and si = 5.61.
                        // For -1, gross equals net and the tax is 0.
                        if (vats >= 0)
                        {
                            // nb adds each line's rounded gross value.
                            nb = nb + round(kwota * ((100 + vats) / 100));
                            s = round(kwota * ((100 + vats) / 100));
                            si = round(kwota * (vats / 100));
                        }
                        else
                        {
                            nb = nb + kwota;
                            s = kwota;
                            si = 0;
                        }
                        tresc = tresc + "<td align=right>" + str + "</td>";
                        str ="";
                        // The VAT and gross cells are appended under the same flags as their
                        // headings, so a row has exactly as many cells as the heading row.
                        if (frmMain.dok_vat == 1)
                        {
                            str = si.ToString("0.00");
                            tresc = tresc + "<td align=right>" + str + "</td>";
                        }
                        str = "";
                        if (frmMain.dok_brutto == 1)
                        {
                            str =s.ToString("0.00");
                            tresc = tresc + "<td align=right>" + str + "</td>";
                        }
                        tresc = tresc + "</tr>";
                        m_str.WriteLine(tresc);
                        tresc = "";
                        k++;
                        i++;
                    }
                    m_str.WriteLine("</table>");
                    dr2.Close();
                    dr2.Dispose();
                }
                //podsumowanie vat
                for (j = 0; j < 6; j++)
                {
                    // The -1 row gets no tax, so its gross in column 3 equals its net.
                    if (vat[j, 0] >= 0)
                    {
                        vat[j, 2] = round(vat[j, 1] * vat[j, 0] / 100);

                    }
                    else
                    {
                        vat[j, 2] = 0;
                    }
                    vat[j, 3] = vat[j, 1] + vat[j, 2];

                }
                m_str.WriteLine("<br>");
                double netto = 0;
                double wart_vat = 0;
                double brutto = 0;
                tresc = "";
                m_str.WriteLine("<table width='30%' ><tr><th width='30%' BGCOLOR='GRAY'>Netto</th><th width='10%' BGCOLOR='GRAY'>Vat%</th><th width='30%' BGCOLOR='GRAY'>Wart.VAT</th><th width='30%' BGCOLOR='GRAY'>Brutto</th></tr>");
                for (j = 0; j < 6; j++)
                {
                    // Rates with a net sum of exactly 0 get no row, which also hides rates used
                    // only by lines whose net values cancel out.
                    if (vat[j, 1] != 0)
                    {
                        tresc = "<tr>";
                        tresc = tresc + "<td align=right>" + vat[j, 1].ToString("0.00") + "</td>";
                        netto = netto + vat[j, 1];
                        if (vat[j, 0] >= 0)
                        {
                            tresc = tresc + "<td align=right>" + vat[j, 0].ToString("0.00") + "</td>";
                        }
                        else
                        {
                            // The -1 rate is printed as "zw." instead of a number.
                            tresc = tresc + "<td align=right>" + "zw." + "</td>";
                        }
                        tresc = tresc + "<td align=right>" + vat[j, 2].ToString("0.00") + "</td>";
                        wart_vat = wart_vat + vat[j, 2];
                        tresc = tresc + "<td align=right>" + vat[j, 3].ToString("0.00") + "</td>";
                        brutto = brutto + vat[j, 3];
                        tresc = tresc + "</tr>";
                        m_str.WriteLine(tresc);
                     }
                }
                // The totals row leaves the rate cell blank on a grey background, and the netto,
                // wart_vat and brutto sums accumulated above fill the other cells.
                str = "<tr>";
                str = "<td align=right>" + netto.ToString("0.00") + "</td>";
                str = str + "<td align=right bgcolor='GRAY'> </td>";
                str = str + "<td align=right>" + wart_vat.ToString("0.00") + "</td>";
                str = str + "<td align=right>" + brutto.ToString("0.00") + "</td>";
                str = str + "</tr></table>";
                m_str.WriteLine(str);
                m_str.WriteLine("<table widht='100%'><tr><td><b>");
                // The amount due is brutto, the sum of the per-rate gross values from the summary,
                // so it follows the per-rate tax rounding rather than the per-line s values.
                m_str.WriteLine("Do zapłaty " + brutto.ToString("0.00") + "</b></td></tr>");
                // slownie_ throws for negative amounts and for amounts of a million or more. The
                // empty catch then omits only the words row.
                try
                {
                    m_str.WriteLine("<tr><td>Słownie " + slownie_(round(brutto)) + "</td></tr>");
                }
                catch
                {
                }
                m_str.WriteLine("<tr><td> </td></tr>");
                // The order's opis is printed with a blank row after it only when it is non-empty.
                if (opis != "")
                {
                    m_str.WriteLine("<tr><td>" + opis + "</td></tr>");
                    m_str.WriteLine("<tr><td> </td></tr>");
                }
                m_str.WriteLine("<tr><td> </td></tr>");
                m_str.WriteLine("<tr><td> </td></tr>");
                m_str.WriteLine("<tr><td> </td></tr>");
                m_str.WriteLine("<tr><td> </td></tr>");
                m_str.WriteLine("<tr><td> </td></tr>");
                m_str.WriteLine("<tr><td> </td></tr>");
                m_str.WriteLine("<tr><td> </td></tr>");
                m_str.WriteLine("<tr><td align=center width='50%'>...........................</td><td align=center width='50%'>...........................</tr>");

                // Only the first tblHandlowcy row is read, as the issuer's name. With no row or a
                // NULL, the text "osoba wystawiająca" is printed instead.
                str = "Select nazwisko From tblHandlowcy";
                cmd.CommandText = str;
                dr = cmd.ExecuteReader();
                str = "";
                if (dr.Read())
                {
                    if (dr.IsDBNull(0) == false) str = dr.GetString(0);
                }
                dr.Close();
                if (str == "") str = "osoba wystawiająca";
                m_str.Write("<tr><td align=center>" + str + "</td>");
                str = textBox1.Text;
                // The receiving person's name comes from the form's text box, or the placeholder
                // "osoba odbierająca" when it is empty.
                if (str == "") str = "osoba odbierająca";
                m_str.Write("<td align=center>" + str + "</td></tr>");
                m_str.WriteLine("</table></html>");
                // Closing the StreamWriter flushes it and also closes the underlying FileStream
                // m_fs.
                m_str.Close();
            }
            catch
            {
            }
            finally
            {
            }
        }
        //Drukowanie dokumentu na drukarkę PrinterCE
		private void DrukujZamowienie(string org)
		{
			// Prints the order on a PrinterCE page printer. It takes buyer and payment data
			// through joins on symbol columns and draws org in bold at the right of the nag3 line.
			// The item table has no PKWiU or gross unit price column. Column headings are repeated
			// on a new page after every 71 item rows. Exceptions are shown in a MessageBox, and
			// finally shuts the printer down.
			int i;
			i=0;
            PrinterCE prn = null;
            System.Data.SqlServerCe.SqlCeCommand cmd = frmMain.con.CreateCommand();
            try
            {
                double y = 0;
                int j=0;
                // Same per-rate table as the HTML version: column 0 rate, 1 summed net, 2 tax on
                // that sum, 3 gross.
                double[,] vat = new double[6, 4];
                string data="";
                for (j = 0; j < 3; j++)
                {
                    vat[0, j] = 0;
                    vat[1, j] = 0;
                    vat[2, j] = 0;
                    vat[3, j] = 0;
                    vat[4, j] = 0;
                    vat[5, j] = 0;
                }
                // A line rate that matches none of these six values is left out of the summary and
                // of the amount due.
                vat[0, 0] = 22;
                vat[1, 0] = 7;
                vat[2, 0] = 5;
                vat[3, 0] = 3;
                vat[4, 0] = 0;
                vat[5, 0] = -1;
                prn = new PrinterCE("925R5P114W");
                // Because of this setting, every coordinate below, such as the x1 offsets and the
                // 0.5 margin, is in inches.
                prn.ScaleMode = PrinterCE.MEASUREMENT_UNITS.INCHES;
                // If SelectPrinter returns false, the whole document is skipped and EndDoc is not
                // called, but the finally block still calls ShutDown.
                if (prn.SelectPrinter(true))
                {
                    double x1;
                    double nw = 0;
                    double nb = 0;
                    double vats = 0;
                    double kwota = 0;
                    double upust = 0;
                    double cena_nwu = 0;
                    double cena_bru = 0;
                    double cena = 0;
                    double kwo;
                    string str = "";
                    string nazwa1="";
                    string nazwa2="";
                    string miasto="";
                    string ulica="";
                    string nip = "";
                    string opis = "";
                    // Same column positions as the HTML query (4 date, 6 term, 7 number, 12 to 17
                    // buyer, 18 payment name, 19 opis), but kontrah and kat_platnosci are joined
                    // on symbol_ktr and symbol_fpl. A.symbol_fpl appears twice only to keep those
                    // positions.
                    str = "Select A.id,A.id_inst,A.symbol_ktr,A.flaga,A.data_zamowienia,";
                    str = str + " A.termin_real,A.termin_pl,A.numer_zam,A.forma_dok,A.wartosc,A.symbol_fpl,";
                    str = str + " A.symbol_fpl,B.nazwa1,B.nazwa2,B.kod,B.miasto,B.ulica,B.nip,C.nazwa,A.opis From zamowienia A";
                    str = str + " left Join kontrah B On (B.symbol=A.symbol_ktr) ";
                    str = str + " left Join kat_platnosci C On (C.symbol=A.symbol_fpl)";
                    str = str + " Where A.id=" + id.ToString() + " and A.id_inst=" +id_inst.ToString();
                    cmd.CommandText = str;
                    System.Data.SqlServerCe.SqlCeDataReader dr = cmd.ExecuteReader();
                    str = "";
                    // With no order row, nothing is printed down to the summary. The summary, the
                    // amount due of 0.00 and the signatures are still drawn.
                    if (dr.Read())
                    {
                        prn.FontBold = false;
                        prn.FontSize = 12;
                        prn.ForeColor = Color.Black;
                        // y keeps this line's TextY, so the date drawn with explicit coordinates
                        // lands beside nag1 rather than on the next line.
                        y = prn.TextY;
                        prn.DrawText(nag1);
                        if (dr.IsDBNull(4) == false) data = dr.GetDateTime(4).ToShortDateString();
                        str = "Data zamówienia " + data;
                        // Right-aligned so that its right edge sits at PrPgWidth + 0.5 inch: the
                        // left position is that edge minus the string's printed width.
                        prn.DrawText(str, prn.PrPgWidth + 0.5 - prn.GetStringWidth(str), y);
                        y = prn.TextY;
                        // Each later header line is drawn at x 0 and the current TextY, after y
                        // has been saved again for the text that goes on the right.
                        prn.DrawText(nag2, 0, prn.TextY);
                        str = "Data wystawienia " + data;
                        prn.DrawText(str, prn.PrPgWidth + 0.5 - prn.GetStringWidth(str), y);
                        y = prn.TextY;
                        prn.DrawText(nag3, 0, prn.TextY);
                        prn.FontBold = true;
                        // org ("Oryginał" or "Kopia" from button1_Click) is drawn in bold at the
                        // right of the nag3 line, so each printed copy is labelled.
                        prn.DrawText(org, prn.PrPgWidth + 0.5 - prn.GetStringWidth(org), y);
                        prn.FontBold = false;
                        if (nag4 != "") prn.DrawText(nag4, 0, prn.TextY);
                        if (nag5 != "") prn.DrawText(nag5, 0, prn.TextY);
                        if (nag6 != "") prn.DrawText(nag6, 0, prn.TextY);
                        prn.DrawText(" ", 0, prn.TextY);
                        prn.FontSize = 14;
                        prn.FontBold = true;
                        // The title is in 14-point bold. A NULL numer_zam makes GetString throw,
                        // and the catch shows the message and ends the document.
                        prn.DrawText("                                ZAMÓWIENIE NR " + dr.GetString(7));
                        prn.FontBold = false;
                        prn.FontSize = 10;
                        prn.DrawText(" ", 0, prn.TextY);

                        // The optional opis.txt lines are drawn in 8 point, one per line, and the
                        // font goes back to 10 point afterwards.
                        if (File.Exists(frmMain.sciezka + "\\opis.txt"))
                        {
                            prn.FontBold = false;
                            prn.FontSize = 8;
                            System.Text.Encoding d = System.Text.Encoding.Default;
                            StreamReader sr2 = new StreamReader(frmMain.sciezka+"\\opis.txt", d);
                            while (sr2.Peek() >= 0)
                            {
                                str = sr2.ReadLine();
                                try
                                {
                                    prn.DrawText(str, 0, prn.TextY);
                                }
                                catch
                                {
                                }
                            }
                            sr2.Close();
                            sr2 = null;
                        }
                        prn.FontSize = 10;
                        prn.DrawText(" ", 0, prn.TextY);

                        str = "";
                        // As in the HTML method, str gets B.nazwa1, nazwa1 gets B.nazwa2 and
                        // nazwa2 gets B.kod, so the third line shows kod, miasto and ulica.
                        if (dr.IsDBNull(12) == false) str = dr.GetString(12).Trim();

                        nazwa1 = "";
                        if (dr.IsDBNull(13) == false) nazwa1 = dr.GetString(13).Trim();

                        nazwa2 = "";
                        if (dr.IsDBNull(14) == false) nazwa2 = dr.GetString(14).Trim();

                        miasto = "";
                        if (dr.IsDBNull(15) == false) miasto = dr.GetString(15).Trim();

                        ulica = "";
                        if (dr.IsDBNull(16) == false) ulica = dr.GetString(16).Trim();

                        nip = "";
                        if (dr.IsDBNull(17) == false) nip = dr.GetString(17).Trim();

                        prn.DrawText("Zamawiający : " + str, 0, prn.TextY);
                        prn.DrawText("              " + nazwa1, 0, prn.TextY);
                        prn.DrawText(nazwa2 + " " + miasto + " " + ulica, 0, prn.TextY);
                        prn.FontBold = true;
                        prn.DrawText("NIP : " + nip, 0, prn.TextY);
                        prn.FontBold = false;
                        prn.FontSize = 10;
                        string forma_pl = "", termin_pl;
                        forma_pl = "";
                        // forma_pl is NULL, and so prints empty, when no kat_platnosci row has the
                        // order's symbol_fpl.
                        if (dr.IsDBNull(18) == false) forma_pl = dr.GetString(18);
                        opis = "";
                        if (dr.IsDBNull(19) == false) opis = dr.GetString(19);
                        termin_pl = "";
                        if (dr.IsDBNull(6) == false) termin_pl = dr.GetDateTime(6).ToShortDateString();
                        prn.DrawText(" ", 0, prn.TextY);
                        // miejsce from tblSettings is appended to the payment line only when it
                        // has text.
                        if (miejsce == "")
                        {
                            prn.DrawText(" Forma płatności : " + forma_pl + " Termin płatności : " + termin_pl);
                        }
                        else
                        {
                            prn.DrawText(" Forma płatności : " + forma_pl + " Termin płatności : " + termin_pl + " Miejsce wystawienia : " + miejsce);
                        }
                        // x1 accumulates the left edge of each heading in inches. The row loop
                        // uses its own offsets and right-aligns numbers against x1 plus a width,
                        // so changing one side means rechecking the other.
                        prn.DrawLine(0, prn.TextY, prn.PrPgWidth, prn.TextY);
                        y = prn.TextY;
                        prn.DrawText("Lp.", 0, y);
                        x1 = 0.15;
                        prn.DrawText("Nazwa towaru", x1, y);
                        x1 = x1 + 3.5;
                        prn.DrawText("Jm.", x1, y);
                        x1 = x1 + 0.4;
                        prn.DrawText("Ilość", x1, y);
                        x1 = x1 + 0.45;
                        prn.DrawText("Cena netto", x1, y);
                        x1 = x1 + 0.65;
                        prn.DrawText("Wart. netto", x1, y);
                        x1 = x1 + 0.65;
                        prn.DrawText("Vat%", x1, y);
                        x1 = x1 + 0.45;
                        // The optional headings follow the same dok_vat and dok_brutto flags as
                        // the row cells; without VAT, "Wartość brutto" moves left into the
                        // Wart.VAT slot.
                        if (frmMain.dok_vat == 1)
                        {
                            prn.DrawText("Wart.VAT", x1, y);
                            x1 = x1 + 0.55;
                        }
                        if (frmMain.dok_brutto == 1)
                        {
                            prn.DrawText("Wartość brutto", x1, y);
                        }
                        prn.DrawLine(0, prn.TextY, prn.PrPgWidth, prn.TextY);
                        // The order's values are already in locals, so the reader can be closed
                        // before the command runs the item query.
                        dr.Close();

                        // Items join towary on symbol_art. This column list has no pkwiu, so
                        // position 12 (jm) is the last. Positions used: 6 ilosc, 7 cena, 8 vat, 9
                        // upust, 10 name, 12 jm.
                        str = "Select A.id,A.id_inst,A.id_zamowienia,A.id_zamowienia_inst,A.id,A.id_inst,A.ilosc,A.cena,A.vat,A.upust,B.nazwa1,B.nazwa2,B.jm from zamowienia_skl A";
                        str = str + " inner join towary B On (B.symbol=A.symbol_art)";
                        str = str + " Where A.id_zamowienia=" + id.ToString() + " and A.id_zamowienia_inst=" + id_inst.ToString() + "";
                        cmd.CommandText = str;
                        System.Data.SqlServerCe.SqlCeDataReader dr2 = cmd.ExecuteReader();
                        str = "";
                        int k = 1;
                        // Item rows are drawn in 9 point, one size below the 10-point header text.
                        prn.FontSize = 9;
                        while (dr2.Read())
                        {
                            // y is captured once per row, so every cell in the row shares one
                            // line. Traced offsets: name at 0.15, jm at 3.65, and right edges at
                            // 4.35 for quantity, 4.9 for net price, 5.65 for net value, 5.9 for
                            // rate, 6.6 for VAT and 7.4 for gross.
                            y = prn.TextY;
                            prn.DrawText(k.ToString(), 0, y);
                            x1 = 0.15;
                            str = "";
                            if (dr2.IsDBNull(10) == false) str = dr2.GetString(10);
                            prn.DrawText(str, x1, y);
                            x1 = x1 + 3.5;
                            str = "";
                            if (dr2.IsDBNull(12) == false) str = dr2.GetString(12);
                            prn.DrawText(str, x1, y);
                            x1 = x1 + 0.25;
                            str = "";
                            // The quantity is stored in kwota and shown with two decimals. A NULL
                            // quantity leaves the cell empty.
                            if (dr2.IsDBNull(6) == false)
                            {
                                kwota = dr2.GetDouble(6);
                                str = dr2.GetDouble(6).ToString("0.00");
                            }
                            // Right-aligned at x1 + 0.45 by subtracting the printed width from
                            // that edge.
                            prn.DrawText(str, (x1 + 0.45) - prn.GetStringWidth(str), y);
                            x1 = x1 + 0.55;

                            str = "";
                            // Only a non-NULL price is turned into a net value. The reduced price
                            // is rounded before it is multiplied by the quantity, as in the HTML
                            // version: 3 × round(10.00 × 0.85) = 25.50.
                            if (dr2.IsDBNull(7) == false)
                            {
                                try
                                {
                                    upust = dr2.GetDouble(9);
                                }
                                catch
                                {
                                    upust = 0;
                                }
                                cena_nwu = round(dr2.GetDouble(7) * (1 - upust / 100));
                                kwota = round(kwota * cena_nwu);
                                str = cena_nwu.ToString("0.00");
                                nw = nw + kwota;
                            }
                            prn.DrawText(str, (x1 + 0.45) - prn.GetStringWidth(str), y);
                            x1 = x1 + 0.65;

                            str = "";
                            try
                            {
                                try
                                {
                                    upust = dr2.GetDouble(9);
                                }
                                catch
                                {
                                    upust = 0;
                                }
                                cena_bru = round(dr2.GetDouble(7) * (1 - upust / 100));
                                vats = dr2.GetDouble(8);
                                if (vats != -1)
                                {
                                    cena_bru = round(cena_bru * (1 + vats / 100));
                                }
                                str = cena_bru.ToString("0.00");
                            }
                            catch
                            {

                            }
                            str = "";
                            // The line's net value is right-aligned at x1 + 0.55.
                            prn.DrawText(kwota.ToString("0.00"), (x1 + 0.55) - prn.GetStringWidth(kwota.ToString("0.00")), y);
                            x1 = x1 + 0.40;
                            str = "";
                            // A NULL vat leaves the rate cell empty, adds the line to no summary
                            // row and keeps vats from the previous line for the gross and VAT
                            // cells.
                            if (dr2.IsDBNull(8) == false)
                            {
                                vats = dr2.GetDouble(8);
                                // Rates print as whole numbers ("22"), and -1 prints as "zw.".
                                if (vats != -1)
                                    str = dr2.GetDouble(8).ToString("0");
                                else
                                    str = "zw.";
                                for (j = 0; j < 6; j++)
                                {
                                    if (vat[j, 0] == vats)
                                    {
                                        vat[j, 1] += kwota;
                                        break;
                                    }
                                }
                            }
                            // cena is the line's rounded gross value (25.50 at 22 gives 31.11).
                            // For a negative rate it equals the net value.
                            if (vats >= 0)
                            {
                                nb += round(kwota * ((100 + vats) / 100));
                                cena = round(kwota * ((100 + vats) / 100));
                            }
                            else
                            {
                                nb = nb + kwota;
                                cena = kwota;
                            }
                            prn.DrawText(str, (x1 + 0.40) - prn.GetStringWidth(str), y);
                            x1 = x1 + 0.45;
                            if (frmMain.dok_vat == 1)
                            {
                                if (vats >= 0)
                                {
                                    // kwo is not rounded here; ToString("0.00") rounds it only for
                                    // display, while the summary computes tax per rate on the
                                    // summed net.
                                    kwo = kwota * (vats / 100);
                                }
                                else
                                    kwo = 0;
                                str = kwo.ToString("0.00");
                                prn.DrawText(str, (x1 + 0.65) - prn.GetStringWidth(str), y);
                                x1 = x1 + 0.55;
                            }
                            if (frmMain.dok_brutto == 1)
                            {
                                str = cena.ToString("0.00");
                                prn.DrawText(str, (x1 + 0.9) - prn.GetStringWidth(str), y);
                            }
                            k++;
                            i++;

                            // i passes 70 after the 71st row on a page. A new page then starts,
                            // the counter resets, and the rule and headings are drawn again using
                            // the same offsets as the first page.
                            if (i > 70)
                            {
                                prn.NewPage();
                                i = 0;
                                prn.DrawLine(0, prn.TextY, prn.PrPgWidth, prn.TextY);
                                y = prn.TextY;
                                prn.DrawText("Lp.", 0, y);
                                x1 = 0.15;
                                prn.DrawText("Nazwa towaru", x1, y);
                                x1 = x1 + 3.5;
                                prn.DrawText("Jm.", x1, y);
                                x1 = x1 + 0.4;
                                prn.DrawText("Ilość", x1, y);
                                x1 = x1 + 0.45;
                                prn.DrawText("Cena netto", x1, y);
                                x1 = x1 + 0.65;
                                prn.DrawText("Wart. netto", x1, y);
                                x1 = x1 + 0.65;
                                prn.DrawText("Vat%", x1, y);
                                x1 = x1 + 0.45;
                                if (frmMain.dok_vat == 1)
                                {
                                    prn.DrawText("Wart.VAT", x1, y);
                                    x1 = x1 + 0.55;
                                }
                                if (frmMain.dok_brutto == 1)
                                {
                                    prn.DrawText("Wartość brutto", x1, y);
                                }
                                prn.DrawLine(0, prn.TextY, prn.PrPgWidth, prn.TextY);
                            }
                        }
                        dr2.Close();
                    }
                    dr.Close();
                    // Rule closing the item table, drawn even when no order row was found.
                    prn.DrawLine(0, prn.TextY, prn.PrPgWidth, prn.TextY);
                    //podsumowanie vat
                    for (j = 0; j < 6; j++)
                    {
                        if (vat[j, 0] >= 0)
                        {
                            vat[j, 2] = round(vat[j, 1] * vat[j, 0] / 100);

                        }
                        else
                        {
                            vat[j, 2] = 0;
                        }
                        vat[j, 3] = vat[j, 1] + vat[j, 2];

                    }
                    prn.DrawText(" ", 0, prn.TextY);
                    double netto = 0;
                    double wart_vat = 0;
                    double brutto = 0;
                    // Summary headings sit at 0.2, 0.7, 1.4 and 1.9 inches. The values below are
                    // right-aligned at 0.7, 1.0, 1.6 and 2.3 inches.
                    y = prn.TextY;
                    prn.DrawText("netto", 0.2, y);
                    prn.DrawText("VAT%", 0.7, y);
                    prn.DrawText("w.VAT", 1.4, y);
                    prn.DrawText("brutto", 1.9, y);
                    for (j = 0; j < 6; j++)
                    {
                        // Rates with a net sum of 0 are skipped, so only rates actually used get a
                        // summary line.
                        if (vat[j, 1] != 0)
                        {
                            y = prn.TextY;
                            prn.DrawText(vat[j, 1].ToString("0.00"), 0.7 - (prn.GetStringWidth(vat[j, 1].ToString("0.00"))), y);
                            netto = netto + vat[j, 1];
                            if (vat[j, 0] >= 0)
                            {
                                // The rate prints as a whole number here, while the text printers
                                // show it with two decimals.
                                prn.DrawText(vat[j, 0].ToString("0"), 1 - (prn.GetStringWidth(vat[j, 0].ToString("0"))), y);
                            }
                            else
                            {
                                prn.DrawText("zw.", 1 - (prn.GetStringWidth("zw.")), y);
                            }
                            prn.DrawText(vat[j, 2].ToString("0.00"), 1.6 - (prn.GetStringWidth(vat[j, 2].ToString("0.00"))), y);
                            wart_vat = wart_vat + vat[j, 2];
                            prn.DrawText(vat[j, 3].ToString("0.00"), 2.3 - (prn.GetStringWidth(vat[j, 3].ToString("0.00"))), y);
                            brutto = brutto + vat[j, 3];
                        }
                    }
                    // The rule under the rate lines is only as wide as the summary, ending at 2.3
                    // inches.
                    prn.DrawLine(0, prn.TextY, 2.3, prn.TextY);
                    y = prn.TextY;
                    prn.DrawText(netto.ToString("0.00"), 0.7 - (prn.GetStringWidth(netto.ToString("0.00"))), y);
                    prn.DrawText(wart_vat.ToString("0.00"), 1.6 - (prn.GetStringWidth(wart_vat.ToString("0.00"))), y);
                    prn.DrawText(brutto.ToString("0.00"), 2.3 - (prn.GetStringWidth(brutto.ToString("0.00"))), y);

                    prn.FontBold = true;
                    prn.DrawText(" ", 0, prn.TextY);
                    // The amount due is brutto, summed from the per-rate gross values rather than
                    // from the per-line gross values.
                    prn.DrawText("Do zapłaty " + brutto.ToString("0.00"), 0, prn.TextY);
                    prn.FontBold = false;
                    // The words line is dropped silently when slownie_ throws, which happens for
                    // negative amounts and for amounts of a million or more.
                    try
                    {
                        prn.DrawText("Słownie " + slownie_(round(brutto)));
                    }
                    catch
                    {
                    }
                    prn.DrawText(" ", 0, prn.TextY);
                    prn.DrawText(" ", 0, prn.TextY);
                    if (opis != "")
                    {
                        prn.DrawText(opis, 0, prn.TextY);
                        prn.DrawText(" ", 0, prn.TextY);
                    }
                    y = prn.TextY;
                    // Each dotted line is centred one eighth of the page width in from its side:
                    // on an 8-inch PrPgWidth the centres are at 1 and 7 inches.
                    prn.DrawText("...........................", prn.PrPgWidth / 8 - prn.GetStringWidth("...........................") / 2, y);
                    prn.DrawText("...........................", prn.PrPgWidth - prn.PrPgWidth / 8 - prn.GetStringWidth("...........................") / 2, y);

                    // The first tblHandlowcy row supplies the issuer name under the left dotted
                    // line. If there is no row or the value is NULL, the placeholder is printed.
                    str = "Select nazwisko From tblHandlowcy";
                    cmd.CommandText = str;
                    dr = cmd.ExecuteReader();
                    str = "";
                    if (dr.Read())
                    {
                        if (dr.IsDBNull(0) == false) str = dr.GetString(0);
                    }
                    dr.Close();
                    dr.Dispose();
                    if (str=="") str = "osoba wystawiająca";
                    y = prn.TextY;
                    prn.DrawText(str, prn.PrPgWidth/8-(prn.GetStringWidth(str))/2, y);
                    str = textBox1.Text;
                    // For this order layout the empty-box placeholder is "osoba zamawiająca".
                    if (str == "") str = "osoba zamawiająca";
                    prn.DrawText(str, prn.PrPgWidth-prn.PrPgWidth/8-(prn.GetStringWidth(str))/2, y);
                    // EndDoc is reached only when the printer was selected and nothing threw.
                    prn.EndDoc();
                }
            }
            catch (Exception a)
            {
                // Exceptions in this method are shown to the user by message, and the next copy in
                // button1_Click is still attempted.
                MessageBox.Show(a.Message);
            }
            finally
            {
                // ShutDown runs whether printing finished, failed or was skipped because no
                // printer was selected.
                if (prn != null) prn.ShutDown();
            }
            prn.Dispose();
            prn = null;
            cmd.Dispose();
        }
        //Drukowanie zamówienia na drukarkę com
		private void DrukujZamowienie_com(string org)
		{
			// Sends the order as fixed-width text through frmMain.DrukujTekst. button1_Click opens
			// the serial port once before all copies and closes it afterwards. Widths come from
			// composite format strings, and the two dated header lines are padded to 79
			// characters. After every 41 item rows it sends frmMain.EJECT and repeats the
			// headings. Pricing and the per-rate summary follow the same rules as the other order
			// printers.
			int i;
			i=0;
			System.Data.SqlServerCe.SqlCeCommand cmd = frmMain.con.CreateCommand();
			try
			{
                int j=0;
                double s = 0;
                double si = 0;
                string str2;
                // Per-rate table: column 0 rate, 1 summed net, 2 tax on that sum, 3 gross; six
                // rows.
                double[,] vat = new double[6, 4];
                string data="";
                for (j = 0; j < 3; j++)
                {
                    vat[0, j] = 0;
                    vat[1, j] = 0;
                    vat[2, j] = 0;
                    vat[3, j] = 0;
                    vat[4, j] = 0;
                    vat[5, j] = 0;
                }
                vat[0, 0] = 22;
                vat[1, 0] = 7;
                vat[2, 0] = 5;
                vat[3, 0] = 3;
                vat[4, 0] = 0;
                vat[5, 0] = -1;
                    double nw = 0;
                    double nb = 0;
                    double vats = 0;
                    double kwota = 0;
                    double upust = 0;
                    double cena_nwu = 0;
                    s = 0;
                    si = 0;
                    string str = "";
                    string nazwa1="";
                    string nazwa2="";
                    string miasto="";
                    string ulica="";
                    string nip = "";
                    string opis = "";
                    // Joins on symbol columns with the same column positions as the PrinterCE
                    // version.
                    str = "Select A.id,A.id_inst,A.symbol_ktr,A.flaga,A.data_zamowienia,";
                    str = str + " A.termin_real,A.termin_pl,A.numer_zam,A.forma_dok,A.wartosc,A.symbol_fpl,";
                    str = str + " A.symbol_fpl,B.nazwa1,B.nazwa2,B.kod,B.miasto,B.ulica,B.nip,C.nazwa,A.opis From zamowienia A";
                    str = str + " left Join kontrah B On (B.symbol=A.symbol_ktr) ";
                    str = str + " left Join kat_platnosci C On (C.symbol=A.symbol_fpl)";
                    str = str + " Where A.id=" + id.ToString() + " and A.id_inst=" +id_inst.ToString();
                    cmd.CommandText = str;
                    System.Data.SqlServerCe.SqlCeDataReader dr = cmd.ExecuteReader();
                    str = "";
                    // With no matching order row, no RESET or header is sent. The rule, summary,
                    // zero amount due and signatures still go out.
                    if (dr.Read())
                    {
                        // frmMain.RESET is sent before any text of this document.
                        frmMain.DrukujTekst(frmMain.RESET);
                        if (dr.IsDBNull(4) == false) data = dr.GetDateTime(4).ToShortDateString();
                        str = "Data zamówienia " + data;
                        // Spaces are put in front of the date text until the whole line is 79
                        // characters long, which right-aligns the date. A 30-character nag1 plus a
                        // space and a 26-character date text is 57 characters, so 22 spaces are
                        // added. A line already 79 or longer is sent unchanged.
                        string data_zam = nag1+" "+str;
                        while (data_zam.Length < 79)
                        {
                            str = " " + str;
                            data_zam = nag1 + " " + str;
                        }
                        frmMain.DrukujTekst(data_zam + "\r\n");
                        str = " ";
                        str = "Data wystawienia " + data;
                        // The second header line is padded to 79 characters the same way, with
                        // "Data wystawienia" and the same date.
                        data_zam = nag2 + " " + str;
                        while (data_zam.Length < 79)
                        {
                            str = " " + str;
                            data_zam = nag2 + " " + str;
                        }
                        frmMain.DrukujTekst(data_zam + "\r\n");
                        str = " ";
                        // nag3 is sent even when empty; nag4 to nag6 only when they have text.
                        frmMain.DrukujTekst(nag3 + "\r\n");
                        if (nag4 != "") frmMain.DrukujTekst(nag4 + "\r\n");
                        if (nag5 != "") frmMain.DrukujTekst(nag5 + "\r\n");
                        if (nag6 != "") frmMain.DrukujTekst(nag6 + "\r\n");
                        // frmMain.INS_B is sent right before the title and frmMain.DEL_B right
                        // after it. INS_CE then follows before the opis.txt lines, and no later
                        // code in this method sends anything to end it.
                        frmMain.DrukujTekst("\r\n" + frmMain.INS_B);
                        frmMain.DrukujTekst("        ZAMÓWIENIE NR " + dr.GetString(7) + "\r\n" + frmMain.DEL_B);
                        frmMain.DrukujTekst("\r\n" + frmMain.INS_CE);

                        // opis.txt from frmMain.sciezka, if present, is sent line by line with CR
                        // LF after each.
                        if (File.Exists(frmMain.sciezka + "\\opis.txt"))
                        {
                            System.Text.Encoding d = System.Text.Encoding.Default;
                            StreamReader sr2 = new StreamReader(frmMain.sciezka + "\\opis.txt", d);
                            while (sr2.Peek() >= 0)
                            {
                                str = sr2.ReadLine();
                                try
                                {
                                    frmMain.DrukujTekst(str + "\r\n");
                                }
                                catch
                                {
                                }
                            }
                            sr2.Close();
                            sr2 = null;
                        }
                        str = "";
                        // As in the other order methods, str takes B.nazwa1, nazwa1 takes B.nazwa2
                        // and nazwa2 takes B.kod.
                        if (dr.IsDBNull(12) == false) str = dr.GetString(12).Trim();

                        nazwa1 = "";
                        if (dr.IsDBNull(13) == false) nazwa1 = dr.GetString(13).Trim();

                        nazwa2 = "";
                        if (dr.IsDBNull(14) == false) nazwa2 = dr.GetString(14).Trim();

                        miasto = "";
                        if (dr.IsDBNull(15) == false) miasto = dr.GetString(15).Trim();

                        ulica = "";
                        if (dr.IsDBNull(16) == false) ulica = dr.GetString(16).Trim();

                        nip = "";
                        if (dr.IsDBNull(17) == false) nip = dr.GetString(17).Trim();

                        frmMain.DrukujTekst("Zamawiający : " + str + "\r\n");
                        frmMain.DrukujTekst("              " + nazwa1 + "\r\n");
                        frmMain.DrukujTekst(nazwa2 + " " + miasto + " " + ulica + "\r\n");
                        // The NIP line is wrapped in INS_B and DEL_B, the same pair used around
                        // the title.
                        frmMain.DrukujTekst(frmMain.INS_B+"NIP : " + nip + frmMain.DEL_B + "\r\n");
                        str = "";
                        if (dr.IsDBNull(18) == false) str = dr.GetString(18);
                        opis = "";
                        if (dr.IsDBNull(19) == false) opis = dr.GetString(19);
                        string forma_pl = "", termin_pl;
                        forma_pl = "";
                        if (dr.IsDBNull(18) == false) forma_pl = dr.GetString(18);
                        opis = "";
                        if (dr.IsDBNull(19) == false) opis = dr.GetString(19);
                        termin_pl = "";
                        if (dr.IsDBNull(6) == false) termin_pl = dr.GetDateTime(6).ToShortDateString();
                        frmMain.DrukujTekst("\r\n");
                        // miejsce from tblSettings is appended to the payment line only when it
                        // has text.
                        if (miejsce == "")
                        {
                            frmMain.DrukujTekst(" Forma płatności : " + forma_pl + " Termin płatności : " + termin_pl + "\r\n");
                        }
                        else
                        {
                            frmMain.DrukujTekst(" Forma płatności : " + forma_pl + " Termin płatności : " + termin_pl + " Miejsce wystawienia : " + miejsce + "\r\n");
                        }
                        // The dash rule grows by 11 and 15 characters when the VAT and gross value
                        // columns are on. That matches " Wart.VAT |" and " Wart. brutto |", and
                        // the row cells {0,10}+"|" and {0,14}+"|".
                        frmMain.DrukujTekst("------------------------------------------------------------------------------------------------------------------------------");
                        if (frmMain.dok_vat == 1) { frmMain.DrukujTekst("-----------"); };
                        if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst("---------------"); };
                        frmMain.DrukujTekst("\r\n");
                        // The headings are sent as one fixed string. The row formats below ({0,5},
                        // {0,-40}, {0,-14}, {0,-6}, {0,10}, {0,12} three times, {0,6}) each add a
                        // "|" after the field.
                        frmMain.DrukujTekst(" Lp. | Nazwa towaru                           |    PKWiU     |  Jm. |   Ilość   | Cena netto| Cena brutto| Wart.netto | Vat% |");
                        if (frmMain.dok_vat == 1) { frmMain.DrukujTekst(" Wart.VAT |"); };
                        if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst(" Wart. brutto |"); };
                        frmMain.DrukujTekst("\r\n");
                        frmMain.DrukujTekst("------------------------------------------------------------------------------------------------------------------------------");
                        if (frmMain.dok_vat == 1) {frmMain.DrukujTekst("-----------");};
                        if (frmMain.dok_brutto == 1) {frmMain.DrukujTekst("---------------");};
                        frmMain.DrukujTekst("\r\n");
                        dr.Close();

                        // Same item query as the invoice text method, including B.pkwiu at
                        // position 13. Items are joined on symbol_art.
                        str = "Select A.id,A.id_inst,A.id_zamowienia,A.id_zamowienia_inst,A.id,A.id_inst,A.ilosc,A.cena,A.vat,A.upust,B.nazwa1,B.nazwa2,B.jm,B.pkwiu from zamowienia_skl A";
                        str = str + " inner join towary B On (B.symbol=A.symbol_art)";
                        str = str + " Where A.id_zamowienia=" + id.ToString() + " and A.id_zamowienia_inst=" + id_inst.ToString() + "";
                        cmd.CommandText = str;
                        System.Data.SqlServerCe.SqlCeDataReader dr2 = cmd.ExecuteReader();
                        str = "";
                        int k = 1;
                        while (dr2.Read())
                        {
                            // The row number is right-aligned in 5 characters, followed by "|".
                            data_zam = string.Format("{0,5}",k.ToString("0"))+"|";
                            str = "";
                            try
                            {
                                str = dr2.GetString(10);
                            }
                            catch
                            {
                                str = "";
                            }
                            // Names longer than 40 characters are cut so the row keeps its width.
                            // PKWiU and jm are padded but not cut, so longer values push the later
                            // columns right.
                            if (str.Length > 40) str = str.Substring(0, 40);
                            data_zam = data_zam + string.Format("{0,-40}", str)+"|";
                            str = "";
                            try
                            {
                                str = dr2.GetString(13);
                            }
                            catch
                            {
                                str = "";
                            }
                            data_zam = data_zam + string.Format("{0,-14}", str)+"|";
                            try//'jm'
                            {
                                str = dr2.GetString(12);
                            }
                            catch
                            {
                                str = "";
                            }
                            data_zam = data_zam + string.Format("{0,-6}", str)+"|";
                            str = "";
                            try
                            {
                                // kwota first holds the quantity, which the price step below turns
                                // into the line's net value. A failed read prints "0.00".
                                kwota = dr2.GetDouble(6);
                                str = dr2.GetDouble(6).ToString("0.00");
                            }
                            catch
                            {
                                str = "0.00";
                            }
                            data_zam = data_zam + string.Format("{0,10}", str)+"|";
                            str = "";
                            try
                            {
                                try
                                {
                                    upust = dr2.GetDouble(9);
                                }
                                catch
                                {
                                    upust = 0;
                                }
                                // The reduced price is rounded, then multiplied by the quantity
                                // and rounded again: 3 × 8.50 = 25.50.
                                cena_nwu = round(dr2.GetDouble(7) * (1 - upust / 100));
                                kwota = round(kwota * cena_nwu);
                                str = cena_nwu.ToString("0.00");
                                nw = nw + kwota;
                            }
                            catch
                            {
                                str = "0.00";
                            }
                            data_zam = data_zam + string.Format("{0,12}", str)+"|";

                            str = "";
                            try
                            {
                                try
                                {
                                    upust = dr2.GetDouble(9);
                                }
                                catch
                                {
                                    upust = 0;
                                }
                                // cena_nwu is reused for the gross unit price: the reduced price
                                // raised by vats percent unless vats is -1 (8.50 at 22 gives
                                // 10.37).
                                cena_nwu = round(dr2.GetDouble(7) * (1 - upust / 100));
                                vats = dr2.GetDouble(8);
                                if (vats != -1)
                                {
                                    cena_nwu = round(cena_nwu * (1 + vats / 100));
                                }
                                str = cena_nwu.ToString("0.00");
                            }
                            catch
                            {
                                str = "0.00";
                            }
                            data_zam = data_zam + string.Format("{0,12}", str)+"|";
                            // The net line value, right-aligned in 12 characters.
                            str = kwota.ToString("0.00");
                             data_zam = data_zam + string.Format("{0,12}", str)+"|";
                            str = "";
                            try
                            {
                                // The rate is printed with two decimals, or "zw." for -1. If the
                                // read fails, "0.00" is shown and vats keeps the previous line's
                                // value.
                                vats = dr2.GetDouble(8);
                                if (vats != -1)
                                    str = dr2.GetDouble(8).ToString("0.00");
                                else
                                    str = "zw.";
                                // Exact double match against the six rates. A rate matching none
                                // of them never reaches the summary.
                                for (j = 0; j < 6; j++)
                                {
                                    if (vat[j, 0] == vats)
                                    {
                                        vat[j, 1] += kwota;
                                        break;
                                    }
                                }
                            }
                            catch
                            {
                                str = "0.00";
                            }
                             // s and si are the line's gross value and tax, each rounded
                             // separately: 25.50 at 22 gives 31.11 and 5.61.
                             if (vats >= 0)
                            {
                                nb = nb + round(kwota * ((100 + vats) / 100));
                                s = round(kwota * ((100 + vats) / 100));
                                si = round(kwota * (vats / 100));
                            }
                            else
                            {
                                nb = nb + kwota;
                                s = kwota;
                                si = 0;
                            }
                             data_zam = data_zam + string.Format("{0,6}", str)+"|";
                             // The optional cells follow the same flags as the optional headings,
                             // so the column count stays in step.
                             if (frmMain.dok_vat == 1)
                             {
                                 str = si.ToString("0.00");
                                 data_zam = data_zam + string.Format("{0,10}", str) + "|";
                             }
                             if (frmMain.dok_brutto == 1)
                             {
                                 str =s.ToString("0.00");
                                 data_zam = data_zam + string.Format("{0,14}", str) + "|";
                            }
                             frmMain.DrukujTekst(data_zam + "\r\n");
                            data_zam = "";
                            k++;
                            i++;
                            // After the 41st row (i passes 40), EJECT is sent, the counter resets
                            // and the rule and headings are repeated before the next row.
                            if (i > 40)
                            {
                                frmMain.DrukujTekst(frmMain.EJECT);
                                i = 0;
                                frmMain.DrukujTekst("------------------------------------------------------------------------------------------------------------------------------");
                                if (frmMain.dok_vat == 1) { frmMain.DrukujTekst("-----------"); };
                                if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst("---------------"); };
                                frmMain.DrukujTekst("\r\n");
                                frmMain.DrukujTekst(" Lp. | Nazwa towaru                           |    PKWiU      |  Jm. |   Ilość   | Cena netto| Cena brutto| Wart.netto | Vat% |");
                                if (frmMain.dok_vat == 1) { frmMain.DrukujTekst(" Wart.VAT |"); };
                                if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst(" Wart. brutto |"); };
                                frmMain.DrukujTekst("\r\n");
                                frmMain.DrukujTekst("--------------------------------------------------------------------------------------------------------------------------");
                                if (frmMain.dok_vat == 1) { frmMain.DrukujTekst("-----------"); };
                                if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst("---------------"); };
                                frmMain.DrukujTekst("\r\n");
                            }
                        }
                        dr2.Close();
                        dr2.Dispose();
                    }
                    dr.Close();
                    // Rule closing the item table, extended under the same flags as the heading
                    // rules.
                    frmMain.DrukujTekst("------------------------------------------------------------------------------------------------------------------------------");
                    if (frmMain.dok_vat == 1) { frmMain.DrukujTekst("-----------"); };
                    if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst("---------------"); };
                    frmMain.DrukujTekst("\r\n");
                    //podsumowanie vat
                    for (j = 0; j < 6; j++)
                    {
                        // Per-rate tax is round(net sum × rate / 100). The -1 row gets 0, so its
                        // gross equals its net.
                        if (vat[j, 0] >= 0)
                        {
                            vat[j, 2] = round(vat[j, 1] * vat[j, 0] / 100);

                        }
                        else
                        {
                            vat[j, 2] = 0;
                        }
                        vat[j, 3] = vat[j, 1] + vat[j, 2];

                    }
                    frmMain.DrukujTekst("\r\n");
                    double netto = 0;
                    double wart_vat = 0;
                    double brutto = 0;
                    str = "";
                    // Summary columns are 11, 6, 10 and 13 characters wide, each followed by "|",
                    // matching the header text.
                    frmMain.DrukujTekst("   Netto   | Vat% | Wart.VAT |   Brutto    |\r\n");
                    frmMain.DrukujTekst("--------------------------------------------\r\n");
                    for (j = 0; j < 6; j++)
                    {
                        // Rates with a net sum of 0 get no line.
                        if (vat[j, 1] != 0)
                        {
                            str = string.Format("{0,11}",vat[j, 1].ToString("0.00"))+"|";
                            netto = netto + vat[j, 1];
                            if (vat[j, 0] >= 0)
                            {
                                // Here the rate keeps two decimals ("22.00"), right-aligned in 6
                                // characters; -1 prints as "zw.".
                                str = str + string.Format("{0,6}",vat[j, 0].ToString("0.00"))+"|";
                            }
                            else
                            {
                                str = str + string.Format("{0,6}","zw.")+"|";
                            }
                            str = str + string.Format("{0,10}",vat[j, 2].ToString("0.00"))+"|";
                            wart_vat = wart_vat + vat[j, 2];
                            str = str + string.Format("{0,13}",vat[j, 3].ToString("0.00"))+"|\r\n";
                            brutto = brutto + vat[j, 3];
                            frmMain.DrukujTekst(str);
                        }
                    }
                    frmMain.DrukujTekst("--------------------------------------------\r\n");
                    str = string.Format("{0,11}",netto.ToString("0.00"));
                    // "|------|" fills the rate column in the totals line, which has no single
                    // rate.
                    str = str + "|------|";
                    str = str + string.Format("{0,10}",wart_vat.ToString("0.00"));
                    str = str + "|";
                    str = str +  string.Format("{0,13}",brutto.ToString("0.00"))+"|";
                    frmMain.DrukujTekst(str+"\r\n");

                    // The amount due is brutto, summed from the per-rate gross values. It is sent
                    // between INS_B and DEL_B like the title.
                    frmMain.DrukujTekst(frmMain.INS_B+"\r\n");
                    frmMain.DrukujTekst("Do zapłaty " + brutto.ToString("0.00") + "\r\n"+frmMain.DEL_B);
                    try
                    {
                        // If slownie_ throws (negative amount or a million or more), the words
                        // line is skipped and the rest still prints.
                        frmMain.DrukujTekst("Słownie " + slownie_(round(brutto)) + "\r\n");
                    }
                    catch
                    {
                    }
                    frmMain.DrukujTekst("\r\n");
                    if (opis != "")
                    {
                        frmMain.DrukujTekst(opis + "\r\n");
                        frmMain.DrukujTekst("\r\n");
                    }
                    // Two dotted signature lines on one text line; the names below are placed to
                    // sit under them.
                    frmMain.DrukujTekst("          ...........................                              ...........................\r\n");

                    // The first tblHandlowcy row gives the issuer name. With no row or a NULL,
                    // "osoba wystawiająca" is sent instead.
                    str = "Select nazwisko From tblHandlowcy";
                    cmd.CommandText = str;
                    dr = cmd.ExecuteReader();
                    str = "";
                    if (dr.Read())
                    {
                        if (dr.IsDBNull(0) == false) str = dr.GetString(0);
                    }
                    dr.Close();
                    if (str=="") str = "osoba wystawiająca";
                    // i is reused to hold the printed width of ten spaces plus the issuer name.
                    // Example: "osoba wystawiająca" is 18 characters, so i = 28.
                    i = str.Length + 10;
                    frmMain.DrukujTekst("          " +str);
                    str = textBox1.Text;
                    if (str == "") str = "osoba zamawiająca";
                    str2 = " ";
                    // str2 grows to 69 - i spaces, at least one, so the second name starts at
                    // character 69. With i = 28 that is 41 spaces.
                    while (str2.Length < 69- i)
                    {
                        str2 = str2 + " ";
                    }
                    frmMain.DrukujTekst(str2 + str);
                    // The final EJECT ends this copy, so the next copy starts with its own RESET.
                    frmMain.DrukujTekst(frmMain.EJECT);
            }
			catch (Exception a)
			{
				// Any exception is shown as a message. button1_Click then continues with the next
				// copy and still closes the port.
				MessageBox.Show(a.Message);
			}
			finally
			{
				// The command is disposed in finally, so it is released even after an exception.
				cmd.Dispose();
			}
		}
        //Drukowanie dokumentu kasa przyjeta na drukarkę PrinterCE
		private void DrukujKP(string org)
		{
            // Prints a KP document from the kasa table on PrinterCE. It draws the header with nag1
            // to nag4 and the issue date, the KP number, the payer block, numerdok after "Zapłata
            // za", uwagi, and the amount in figures and words. Two signature names follow. There
            // are no item rows or tax summary.
            PrinterCE prn = null;
            try
            {
                // The command is created inside the try and is not disposed in this method.
                System.Data.SqlServerCe.SqlCeCommand cmd = frmMain.con.CreateCommand();
                double y = 0;
                double kwota = 0;
                prn = new PrinterCE("925R5P114W");
                prn.ScaleMode = PrinterCE.MEASUREMENT_UNITS.INCHES;
                if (prn.SelectPrinter(true))
                {
                    string str = "";
                    string nazwa1 = "";
                    string nazwa2 = "";
                    string miasto = "";
                    string ulica = "";
                    string nip = "";
                    // Columns by position: 4 data_wystawienia, 5 numer, 6 wartosc, 8 to 13 the
                    // kontrah fields joined on symbol_ktr, 14 numerdok and 15 uwagi.
                    str = "Select A.id,A.id_inst,A.id,A.id_inst,A.data_wystawienia,";
                    str = str + " A.numer,A.wartosc,A.flaga,";
                    str = str + " B.nazwa1,B.nazwa2,B.kod,B.miasto,B.ulica,B.nip,A.numerdok,A.uwagi From kasa A";
                    str = str + " left Join kontrah B On (B.symbol=A.symbol_ktr) ";
                    str = str + " Where A.id=" + id.ToString() + " and A.id_inst=" +id_inst.ToString();
                    cmd.CommandText = str;
                    System.Data.SqlServerCe.SqlCeDataReader dr = cmd.ExecuteReader();
                    str = "";
                    // With no kasa row, only the closing rule and the signature block are printed.
                    if (dr.Read())
                    {
                        prn.FontBold = false;
                        prn.FontSize = 12;
                        prn.ForeColor = Color.Black;
                        y = prn.TextY;
                        prn.DrawText(nag1);
                        // str is reused to hold the date first and then the full "Data
                        // wystawienia" text, which is right-aligned at PrPgWidth + 0.5.
                        if (dr.IsDBNull(4) == false) str = dr.GetDateTime(4).ToShortDateString();
                        str = "Data wystawienia " + str;
                        prn.DrawText(str, prn.PrPgWidth + 0.5 - prn.GetStringWidth(str), y);
                        y = prn.TextY;
                        prn.DrawText(nag2, 0, prn.TextY);
                        // y was saved before nag2, so org is drawn at the right of the nag2 line
                        // here, not beside nag3 as in the order layouts.
                        prn.DrawText(org, prn.PrPgWidth + 0.5 - prn.GetStringWidth(org), y);
                        prn.DrawText(nag3, 0, prn.TextY);
                        // nag4 is drawn even when empty; nag5 and nag6 are not used on this
                        // document.
                        prn.DrawText(nag4);
                        prn.FontBold = true;
                        prn.DrawText(" ", 0, prn.TextY);
                        // A NULL numer makes GetString throw, and the catch shows the message.
                        prn.DrawText("                                         KP NR " + dr.GetString(5));
                        prn.DrawText(" ", 0, prn.TextY);
                        prn.FontBold = false;
                        prn.FontSize = 10;

                        str = "";
                        // str takes B.nazwa1 (8), nazwa1 takes B.nazwa2 (9) and nazwa2 takes B.kod
                        // (10), so the second payer line shows kod, miasto and ulica.
                        if (dr.IsDBNull(8) == false) str = dr.GetString(8).Trim();

                        nazwa1 = "";
                        if (dr.IsDBNull(9) == false) nazwa1 = dr.GetString(9).Trim();

                        nazwa2 = "";
                        if (dr.IsDBNull(10) == false) nazwa2 = dr.GetString(10).Trim();

                        miasto = "";
                        if (dr.IsDBNull(11) == false) miasto = dr.GetString(11).Trim();

                        ulica = "";
                        if (dr.IsDBNull(12) == false) ulica = dr.GetString(12).Trim();

                        nip = "";
                        if (dr.IsDBNull(13) == false) nip = dr.GetString(13).Trim();

                        prn.DrawText("Płatnik : " + str + " " + nazwa1);
                        prn.DrawText(nazwa2 + " " + miasto + " " + ulica);
                        prn.FontBold = true;
                        prn.DrawText("NIP : " + nip);
                        prn.FontBold = false;
                        prn.FontSize = 10;
                        str = "";
                        prn.DrawText(" ", 0, prn.TextY);
                        prn.DrawLine(0, prn.TextY, prn.PrPgWidth, prn.TextY);
                        // numerdok follows "Zapłata za". A NULL prints the label alone.
                        if (dr.IsDBNull(14) == false) str = dr.GetString(14);
                        prn.DrawText("Zapłata za " + str, 0, prn.TextY);
                        str = "";
                        if (dr.IsDBNull(15) == false) str = dr.GetString(15);
                        prn.DrawText("Uwagi : " + str, 0, prn.TextY);
                        y = prn.TextY;
                        kwota = 0;
                        // A NULL wartosc prints "Kwota : 0.00", and its words read " zł. zero
                        // gr.".
                        if (dr.IsDBNull(6) == false) kwota = dr.GetDouble(6);
                        prn.DrawText("Kwota : " + kwota.ToString("0.00"), 0, y);

                        try
                        {
                            // The words are drawn on the next line. An amount that slownie_ cannot
                            // spell, negative or a million or more, leaves that line out.
                            prn.DrawText("Słownie " + slownie_(round(kwota)), 0, prn.TextY);
                        }
                        catch
                        {
                        }
                        dr.Close();
                    }
                    dr.Close();
                    prn.DrawLine(0, prn.TextY, prn.PrPgWidth, prn.TextY);
                    prn.DrawText(" ", 0, prn.TextY);
                    prn.DrawText(" ", 0, prn.TextY);
                    y = prn.TextY;
                    // The dotted lines are centred one eighth of the page width in from each side,
                    // and the two names below use the same centres.
                    prn.DrawText("...........................", prn.PrPgWidth / 8 - prn.GetStringWidth("...........................") / 2, y);
                    prn.DrawText("...........................", prn.PrPgWidth - prn.PrPgWidth / 8 - prn.GetStringWidth("...........................") / 2, y);

                    // The first tblHandlowcy row supplies the issuer name; if it is missing,
                    // "osoba wystawiająca" is drawn.
                    str = "Select nazwisko From tblHandlowcy";
                    cmd.CommandText = str;
                    dr = cmd.ExecuteReader();
                    str = "";
                    if (dr.Read())
                    {
                        if (dr.IsDBNull(0) == false) str = dr.GetString(0);
                    }
                    dr.Close();
                    if (str=="") str = "osoba wystawiająca";
                    y = prn.TextY;
                    prn.DrawText(str, prn.PrPgWidth/8-(prn.GetStringWidth(str))/2, y);
                    str = textBox1.Text;
                    // For a KP the empty-box placeholder is "osoba wpłacająca".
                    if (str == "") str = "osoba wpłacająca";
                    prn.DrawText(str, prn.PrPgWidth-prn.PrPgWidth/8-(prn.GetStringWidth(str))/2, y);
                    // EndDoc runs only when the printer was selected and no exception occurred
                    // first.
                    prn.EndDoc();
                }
            }

            catch (Exception a)
            {
                MessageBox.Show(a.Message);
            }
            finally
            {
                // ShutDown runs in every case, including when SelectPrinter returned false.
                if (prn != null) prn.ShutDown();
            }
            prn.Dispose();
            prn = null;
		}
        //Drukowanie dokumentu kasa przyjeta na drukarkę termiczną komunikacja szeregowa
        private void DrukujKP_com(string org)
		{
            // Sends the KP document as plain text through frmMain.DrukujTekst, with the same
            // content as DrukujKP but in fixed-width lines and with EJECT at the end.
            System.Data.SqlServerCe.SqlCeCommand cmd = frmMain.con.CreateCommand();
            try
            {
                double kwota = 0;
                int i;
                string str = "";
                string str2 = " ";
                string nazwa1 = "";
                string nazwa2 = "";
                string miasto = "";
                string ulica = "";
                string nip = "";
                // Same kasa query and column positions as DrukujKP.
                str = "Select A.id,A.id_inst,A.id,A.id_inst,A.data_wystawienia,";
                str = str + " A.numer,A.wartosc,A.flaga,";
                str = str + " B.nazwa1,B.nazwa2,B.kod,B.miasto,B.ulica,B.nip,A.numerdok,A.uwagi From kasa A";
                str = str + " left Join kontrah B On (B.symbol=A.symbol_ktr) ";
                str = str + " Where A.id=" + id.ToString() + " and A.id_inst=" +id_inst.ToString();
                cmd.CommandText = str;
                System.Data.SqlServerCe.SqlCeDataReader dr = cmd.ExecuteReader();
                str = "";
                // With no kasa row, RESET and the header are not sent; the rule, the signatures
                // and EJECT still go out.
                if (dr.Read())
                {
                    // frmMain.RESET goes out before any text of this document.
                    frmMain.DrukujTekst(frmMain.RESET);
                    if (dr.IsDBNull(4) == false) str = dr.GetDateTime(4).ToShortDateString();
                    str = "Data wystawienia " + str;
                    string data_zam = nag1 + " " + str;
                    // Spaces are put in front of the date text until the line with nag1 is 79
                    // characters long. A longer line is sent as it is.
                    while (data_zam.Length < 79)
                    {
                        str = " " + str;
                        data_zam = nag1 + " " + str;
                    }
                    frmMain.DrukujTekst(data_zam + "\r\n");
                    str = " ";
                    // nag2, nag3 and nag4 are sent even when empty, each as its own line.
                    frmMain.DrukujTekst(nag2 + "\r\n");
                    frmMain.DrukujTekst(nag3 + "\r\n");
                    frmMain.DrukujTekst(nag4 + "\r\n");
                    // The KP number line is sent between frmMain.INS_B and frmMain.DEL_B. INS_CE
                    // follows and nothing later in this method pairs with it.
                    frmMain.DrukujTekst(frmMain.INS_B + "\r\n");
                    frmMain.DrukujTekst("                    KP NR " + dr.GetString(5) + "\r\n");
                    frmMain.DrukujTekst(frmMain.DEL_B + "\r\n" + frmMain.INS_CE);

                    str = "";
                    // str takes B.nazwa1, nazwa1 takes B.nazwa2 and nazwa2 takes B.kod, as in
                    // DrukujKP.
                    if (dr.IsDBNull(8) == false) str = dr.GetString(8).Trim();

                    nazwa1 = "";
                    if (dr.IsDBNull(9) == false) nazwa1 = dr.GetString(9).Trim();

                    nazwa2 = "";
                    if (dr.IsDBNull(10) == false) nazwa2 = dr.GetString(10).Trim();

                    miasto = "";
                    if (dr.IsDBNull(11) == false) miasto = dr.GetString(11).Trim();

                    ulica = "";
                    if (dr.IsDBNull(12) == false) ulica = dr.GetString(12).Trim();

                    nip = "";
                    if (dr.IsDBNull(13) == false) nip = dr.GetString(13).Trim();

                    frmMain.DrukujTekst("Płatnik : " + str + " " + nazwa1 + "\r\n"); ;
                    frmMain.DrukujTekst("          " + nazwa2 + " " + miasto + " " + ulica + "\r\n");
                    frmMain.DrukujTekst(frmMain.INS_B + "NIP : " + nip + frmMain.DEL_B + "\r\n");
                    str = "";
                    // A dash rule separates the payer block from the payment details.
                    frmMain.DrukujTekst("--------------------------------------------------------------------------------------------\r\n");
                    if (dr.IsDBNull(14) == false) str = dr.GetString(14);
                    frmMain.DrukujTekst("Zapłata za " + str + "\r\n");
                    str = "";
                    if (dr.IsDBNull(15) == false) str = dr.GetString(15);
                    frmMain.DrukujTekst("Uwagi " + str + "\r\n");
                    kwota = 0;
                    // A NULL wartosc prints 0.00.
                    if (dr.IsDBNull(6) == false) kwota = dr.GetDouble(6);
                    str = "Kwota : " + kwota.ToString("0.00") + "\r\n";
                    frmMain.DrukujTekst(str);
                    try
                    {
                        // If slownie_ throws, the words line is skipped.
                        frmMain.DrukujTekst("Słownie " + slownie_(round(kwota)) + "\r\n");
                    }
                    catch
                    {
                    }
                    dr.Close();
                }
                dr.Close();

                frmMain.DrukujTekst("--------------------------------------------------------------------------------------------\r\n\r\n");
                frmMain.DrukujTekst("          ...........................                              ...........................\r\n");

                str = "Select nazwisko From tblHandlowcy";
                cmd.CommandText = str;
                dr = cmd.ExecuteReader();
                str = "";
                if (dr.Read())
                {
                    if (dr.IsDBNull(0) == false) str = dr.GetString(0);
                }
                dr.Close();
                if (str=="") str = "osoba wystawiająca";
                // Same signature spacing as the order text method: ten spaces plus the issuer
                // name, then padding to column 69 before the payer's name or "osoba wpłacająca".
                i = str.Length + 10;
                frmMain.DrukujTekst("          " +str);
                str = textBox1.Text;
                if (str == "") str = "osoba wpłacająca";
                str2 = " ";
                while (str2.Length < 69- i)
                {
                    str2 = str2 + " ";
                }
                frmMain.DrukujTekst(str2 + str);

                // EJECT ends the document so that the next copy starts on its own.
                frmMain.DrukujTekst(frmMain.EJECT);
            }
            catch (Exception a)
            {
                // Exceptions are shown by message. Since the catch does not rethrow, the dispose
                // below still runs.
                MessageBox.Show(a.Message);
            }
            // Placed after the try/catch rather than in finally. It runs after a handled exception
            // as well as after a normal finish.
            cmd.Dispose();
		}
        /// <summary>
        /// Prints the document chosen by rodzaj. "Oryginał" is printed once, then "Kopia" once for
        /// each unit in numericUpDown1. The int counter is compared with the decimal Value, so a
        /// value of 2 gives three prints in total. For text output the port is opened once before
        /// all prints and closed after them. Each print method catches its own exceptions, so
        /// CloseCom is reached even when a copy fails.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            int i;
            switch (rodzaj)
            {
                // Cases 0 and 1 run identical code and print the same order layout.
                case 0://Drukowanie zamówienia
                    if (frmMain.rodzaj_drukarki == 1)
                    {
                        // OpenCom runs before the first print and CloseCom after the last copy, so
                        // all copies share one open port.
                        frmMain.OpenCom();
                        DrukujZamowienie_com("Oryginał");
                        for (i = 0; i < numericUpDown1.Value; i++) DrukujZamowienie_com("Kopia");
                        frmMain.CloseCom();
                    }
                    else
                    {
                        // Any printer type other than 1 uses the PrinterCE method. Each call
                        // selects a printer again and shuts it down at the end.
                        DrukujZamowienie("Oryginał");
                        for (i = 0; i < numericUpDown1.Value; i++) DrukujZamowienie("Kopia");
                    }
                    break;
                case 1: //Drukowanie zamówienia
                    if (frmMain.rodzaj_drukarki == 1)
                    {
                        frmMain.OpenCom();
                        DrukujZamowienie_com("Oryginał");
                        for (i = 0; i < numericUpDown1.Value; i++) DrukujZamowienie_com("Kopia");
                        frmMain.CloseCom();
                    }
                    else
                    {
                        DrukujZamowienie("Oryginał");
                        for (i = 0; i < numericUpDown1.Value; i++) DrukujZamowienie("Kopia");
                    }
                    break;
                // WZ documents use the text or PrinterCE WZ layout, read from the same zamowienia
                // tables as orders.
                case 8: //Drukowanie WZ
                    if (frmMain.rodzaj_drukarki == 1)
                    {
                        frmMain.OpenCom();
                        DrukujWZ_com("Oryginał");
                        for (i = 0; i < numericUpDown1.Value; i++) DrukujWZ_com("Kopia");
                        frmMain.CloseCom();
                    }
                    else
                    {
                        DrukujWZ("Oryginał");
                        for (i = 0; i < numericUpDown1.Value; i++) DrukujWZ("Kopia");
                    }
                    break;
                // Invoices use the layouts with the "Faktura VAT NR" title, also read from the
                // zamowienia tables.
                case 9: //Drukowanie faktury
                    if (frmMain.rodzaj_drukarki == 1)
                    {
                        frmMain.OpenCom();
                        DrukujFakture_com("Oryginał");
                        for (i = 0; i < numericUpDown1.Value; i++) DrukujFakture_com("Kopia");
                        frmMain.CloseCom();
                    }
                    else
                    {
                        DrukujFakture("Oryginał");
                        for (i = 0; i < numericUpDown1.Value; i++) DrukujFakture("Kopia");
                    }
                    break;
                case 2://Drukowanie KP
                    // KP goes to the text printer either for printer type 1 or when frmMain.do_com
                    // is 1. It is the only case that also checks do_com.
                    if (frmMain.rodzaj_drukarki == 1 || frmMain.do_com == 1)
                    {
                        frmMain.OpenCom();
                        DrukujKP_com("Oryginał");
                        for (i = 0; i < numericUpDown1.Value; i++) DrukujKP_com("Kopia");
                        frmMain.CloseCom();
                    }
                    else
                    {
                        DrukujKP("Oryginał");
                        for (i = 0; i < numericUpDown1.Value; i++) DrukujKP("Kopia");
                    }
                    break;
            }
        }
        /// <summary>
        /// Prints an invoice on PrinterCE from the zamowienia tables. The flow matches
        /// DrukujZamowienie, with these differences: the first date is labelled "Data sprzedaży",
        /// the title is "Faktura VAT NR", the buyer is "Odbiorca", and a PKWiU column sits after
        /// the product name. Headings repeat on a new page after every 71 item rows, and errors are
        /// shown in a MessageBox.
        /// </summary>
        private void DrukujFakture(string org)//Drukowanie faktury na drukarkę
        {
            int i;
            i = 0;
            PrinterCE prn = null;
            System.Data.SqlServerCe.SqlCeCommand cmd = frmMain.con.CreateCommand();
            try
            {
                double y = 0;
                int j = 0;
                // Per-rate table: column 0 rate, 1 summed net, 2 tax, 3 gross; six rates set just
                // below.
                double[,] vat = new double[6, 4];
                string data = "";
                for (j = 0; j < 3; j++)
                {
                    vat[0, j] = 0;
                    vat[1, j] = 0;
                    vat[2, j] = 0;
                    vat[3, j] = 0;
                    vat[4, j] = 0;
                    vat[5, j] = 0;
                }
                // The -1 row collects lines printed as "zw.". A line rate equal to none of the six
                // values stays out of the summary and the amount due.
                vat[0, 0] = 22;
                vat[1, 0] = 7;
                vat[2, 0] = 5;
                vat[3, 0] = 3;
                vat[4, 0] = 0;
                vat[5, 0] = -1;
                prn = new PrinterCE("925R5P114W");
                // Every coordinate below is in inches because of this setting.
                prn.ScaleMode = PrinterCE.MEASUREMENT_UNITS.INCHES;
                // If no printer is selected, nothing is drawn and EndDoc is skipped; the finally
                // block still calls ShutDown.
                if (prn.SelectPrinter(true))
                {
                    double x1;
                    double nw = 0;
                    double nb = 0;
                    double vats = 0;
                    double kwota = 0;
                    double upust = 0;
                    double cena_nwu = 0;
                    double cena_bru = 0;
                    double cena = 0;
                    double kwo;
                    string str = "";
                    string nazwa1 = "";
                    string nazwa2 = "";
                    string miasto = "";
                    string ulica = "";
                    string nip = "";
                    string opis = "";
                    // Same header query and column positions as DrukujZamowienie: 4 date, 6 term,
                    // 7 number, 12 to 17 buyer, 18 payment name, 19 opis.
                    str = "Select A.id,A.id_inst,A.symbol_ktr,A.flaga,A.data_zamowienia,";
                    str = str + " A.termin_real,A.termin_pl,A.numer_zam,A.forma_dok,A.wartosc,A.symbol_fpl,";
                    str = str + " A.symbol_fpl,B.nazwa1,B.nazwa2,B.kod,B.miasto,B.ulica,B.nip,C.nazwa,A.opis From zamowienia A";
                    str = str + " left Join kontrah B On (B.symbol=A.symbol_ktr) ";
                    str = str + " left Join kat_platnosci C On (C.symbol=A.symbol_fpl)";
                    str = str + " Where A.id=" + id.ToString() + " and A.id_inst=" + id_inst.ToString();
                    cmd.CommandText = str;
                    System.Data.SqlServerCe.SqlCeDataReader dr = cmd.ExecuteReader();
                    str = "";
                    // Without a matching row, only the summary with zero totals, the amount due
                    // and the signatures are drawn.
                    if (dr.Read())
                    {
                        prn.FontBold = false;
                        prn.FontSize = 12;
                        prn.ForeColor = Color.Black;
                        // The saved y puts the right-aligned date on the nag1 line, whose right
                        // edge is at PrPgWidth + 0.5.
                        y = prn.TextY;
                        prn.DrawText(nag1);
                        if (dr.IsDBNull(4) == false) data = dr.GetDateTime(4).ToShortDateString();
                        str = "Data sprzedaży " + data;
                        prn.DrawText(str, prn.PrPgWidth + 0.5 - prn.GetStringWidth(str), y);
                        y = prn.TextY;
                        prn.DrawText(nag2, 0, prn.TextY);
                        str = "Data wystawienia " + data;
                        prn.DrawText(str, prn.PrPgWidth + 0.5 - prn.GetStringWidth(str), y);
                        y = prn.TextY;
                        prn.DrawText(nag3, 0, prn.TextY);
                        prn.FontBold = true;
                        // org is drawn in bold at the right of the nag3 line, marking the original
                        // and each copy.
                        prn.DrawText(org, prn.PrPgWidth + 0.5 - prn.GetStringWidth(org), y);
                        prn.FontBold = false;
                        if (nag4 != "") prn.DrawText(nag4, 0, prn.TextY);
                        if (nag5 != "") prn.DrawText(nag5, 0, prn.TextY);
                        if (nag6 != "") prn.DrawText(nag6, 0, prn.TextY);
                        prn.DrawText(" ", 0, prn.TextY);
                        prn.FontSize = 14;
                        prn.FontBold = true;
                        // A NULL numer_zam makes GetString throw, and the catch then shows the
                        // message and the invoice stops.
                        prn.DrawText("                              Faktura VAT NR " + dr.GetString(7));
                        prn.FontBold = false;
                        prn.FontSize = 10;
                        prn.DrawText(" ", 0, prn.TextY);

                        // The optional opis.txt lines are drawn in 8 point, one per line, before
                        // the buyer block.
                        if (File.Exists(frmMain.sciezka + "\\opis.txt"))
                        {
                            prn.FontBold = false;
                            prn.FontSize = 8;
                            System.Text.Encoding d = System.Text.Encoding.Default;
                            StreamReader sr2 = new StreamReader(frmMain.sciezka + "\\opis.txt", d);
                            while (sr2.Peek() >= 0)
                            {
                                str = sr2.ReadLine();
                                try
                                {
                                    prn.DrawText(str, 0, prn.TextY);
                                }
                                catch
                                {
                                }
                            }
                            sr2.Close();
                            sr2 = null;
                        }
                        prn.FontSize = 10;
                        prn.DrawText(" ", 0, prn.TextY);

                        str = "";
                        // str takes B.nazwa1, nazwa1 takes B.nazwa2 and nazwa2 takes B.kod, so the
                        // third line shows kod, miasto and ulica.
                        if (dr.IsDBNull(12) == false) str = dr.GetString(12).Trim();

                        nazwa1 = "";
                        if (dr.IsDBNull(13) == false) nazwa1 = dr.GetString(13).Trim();

                        nazwa2 = "";
                        if (dr.IsDBNull(14) == false) nazwa2 = dr.GetString(14).Trim();

                        miasto = "";
                        if (dr.IsDBNull(15) == false) miasto = dr.GetString(15).Trim();

                        ulica = "";
                        if (dr.IsDBNull(16) == false) ulica = dr.GetString(16).Trim();

                        nip = "";
                        if (dr.IsDBNull(17) == false) nip = dr.GetString(17).Trim();

                        prn.DrawText("Odbiorca : " + str, 0, prn.TextY);
                        prn.DrawText("           " + nazwa1, 0, prn.TextY);
                        prn.DrawText(nazwa2 + " " + miasto + " " + ulica, 0, prn.TextY);
                        prn.FontBold = true;
                        prn.DrawText("NIP : " + nip, 0, prn.TextY);
                        prn.FontBold = false;
                        prn.FontSize = 10;
                        string forma_pl = "", termin_pl;
                        forma_pl = "";
                        if (dr.IsDBNull(18) == false) forma_pl = dr.GetString(18);
                        opis = "";
                        if (dr.IsDBNull(19) == false) opis = dr.GetString(19);
                        termin_pl = "";
                        if (dr.IsDBNull(6) == false) termin_pl = dr.GetDateTime(6).ToShortDateString();
                        prn.DrawText(" ", 0, prn.TextY);
                        // miejsce is appended to the payment line only when tblSettings gave it
                        // text.
                        if (miejsce == "")
                        {
                            prn.DrawText(" Forma płatności : " + forma_pl + " Termin płatności : " + termin_pl);
                        }
                        else
                        {
                            prn.DrawText(" Forma płatności : " + forma_pl + " Termin płatności : " + termin_pl + " Miejsce wystawienia : " + miejsce);
                        }
                        prn.DrawLine(0, prn.TextY, prn.PrPgWidth, prn.TextY);
                        y = prn.TextY;
                        prn.DrawText("Lp.", 0, y);
                        x1 = 0.15;
                        // The name column is 3.1 inches here instead of 3.5, to make room for a
                        // 1-inch PKWiU column.
                        prn.DrawText("Nazwa towaru", x1, y);
                        x1 = x1 + 3.1;
                        prn.DrawText("PKWiU", x1, y);
                        x1 = x1 + 1;
                        prn.DrawText("Jm.", x1, y);
                        x1 = x1 + 0.4;
                        prn.DrawText("Ilość", x1, y);
                        x1 = x1 + 0.45;
                        prn.DrawText("Cena netto", x1, y);
                        x1 = x1 + 0.65;
                        prn.DrawText("Wart. netto", x1, y);
                        x1 = x1 + 0.65;
                        prn.DrawText("Vat%", x1, y);
                        x1 = x1 + 0.45;
                        // The optional headings follow dok_vat and dok_brutto, the same flags the
                        // row cells check.
                        if (frmMain.dok_vat == 1)
                        {
                            prn.DrawText("Wart.VAT", x1, y);
                            x1 = x1 + 0.55;
                        }
                        if (frmMain.dok_brutto == 1)
                        {
                            prn.DrawText("Wartość brutto", x1, y);
                        }
                        prn.DrawLine(0, prn.TextY, prn.PrPgWidth, prn.TextY);
                        dr.Close();

                        // This item query includes B.pkwiu at position 13, which the PKWiU column
                        // reads; items join towary on symbol_art.
                        str = "Select A.id,A.id_inst,A.id_zamowienia,A.id_zamowienia_inst,A.id,A.id_inst,A.ilosc,A.cena,A.vat,A.upust,B.nazwa1,B.nazwa2,B.jm,B.pkwiu from zamowienia_skl A";
                        str = str + " inner join towary B On (B.symbol=A.symbol_art)";
                        str = str + " Where A.id_zamowienia=" + id.ToString() + " and A.id_zamowienia_inst=" + id_inst.ToString() + "";
                        cmd.CommandText = str;
                        System.Data.SqlServerCe.SqlCeDataReader dr2 = cmd.ExecuteReader();
                        str = "";
                        int k = 1;
                        // Item rows use 9 point.
                        prn.FontSize = 9;
                        while (dr2.Read())
                        {
                            // One y per row keeps all cells on one line. Traced offsets: PKWiU at
                            // 3.25, jm at 4.2, and right edges at 4.9 for quantity, 5.45 for net
                            // price, 6.2 for net value, 6.45 for rate, 7.15 for VAT and 7.95 for
                            // gross.
                            y = prn.TextY;
                            prn.DrawText(k.ToString(), 0, y);
                            x1 = 0.15;
                            str = "";
                            if (dr2.IsDBNull(10) == false) str = dr2.GetString(10);
                            prn.DrawText(str, x1, y);
                            x1 = x1 + 3.1;
                            str = "";
                            if (dr2.IsDBNull(13) == false) str = dr2.GetString(13);
                            prn.DrawText(str, x1, y);
                            x1 = x1 + 0.95;
                            str = "";
                            if (dr2.IsDBNull(12) == false) str = dr2.GetString(12);
                            prn.DrawText(str, x1, y);
                            x1 = x1 + 0.25;
                            str = "";
                            if (dr2.IsDBNull(6) == false)
                            {
                                // The quantity first goes into kwota, which the price step turns
                                // into the net line value.
                                kwota = dr2.GetDouble(6);
                                str = dr2.GetDouble(6).ToString("0.00");
                            }
                            prn.DrawText(str, (x1 + 0.45) - prn.GetStringWidth(str), y);
                            x1 = x1 + 0.55;

                            str = "";
                            // With a non-NULL price, the rounded reduced price times the quantity
                            // gives the line's net value: 3 × 8.50 = 25.50.
                            if (dr2.IsDBNull(7) == false)
                            {
                                try
                                {
                                    upust = dr2.GetDouble(9);
                                }
                                catch
                                {
                                    upust = 0;
                                }
                                cena_nwu = round(dr2.GetDouble(7) * (1 - upust / 100));
                                kwota = round(kwota * cena_nwu);
                                str = cena_nwu.ToString("0.00");
                                nw = nw + kwota;
                            }
                            prn.DrawText(str, (x1 + 0.45) - prn.GetStringWidth(str), y);
                            x1 = x1 + 0.65;

                            str = "";
                            try
                            {
                                try
                                {
                                    upust = dr2.GetDouble(9);
                                }
                                catch
                                {
                                    upust = 0;
                                }
                                cena_bru = round(dr2.GetDouble(7) * (1 - upust / 100));
                                vats = dr2.GetDouble(8);
                                if (vats != -1)
                                {
                                    cena_bru = round(cena_bru * (1 + vats / 100));
                                }
                                str = cena_bru.ToString("0.00");
                            }
                            catch
                            {

                            }
                            str = "";
                            // The net line value is right-aligned at x1 + 0.55.
                            prn.DrawText(kwota.ToString("0.00"), (x1 + 0.55) - prn.GetStringWidth(kwota.ToString("0.00")), y);
                            x1 = x1 + 0.40;
                            str = "";
                            // A NULL vat leaves the rate cell empty, adds nothing to the summary
                            // and keeps the previous line's vats for the gross and VAT cells.
                            if (dr2.IsDBNull(8) == false)
                            {
                                vats = dr2.GetDouble(8);
                                if (vats != -1)
                                    str = dr2.GetDouble(8).ToString("0");
                                else
                                    str = "zw.";
                                for (j = 0; j < 6; j++)
                                {
                                    if (vat[j, 0] == vats)
                                    {
                                        vat[j, 1] += kwota;
                                        break;
                                    }
                                }
                            }
                            // cena is the rounded gross line value; for -1 it equals the net
                            // value.
                            if (vats >= 0)
                            {
                                nb += round(kwota * ((100 + vats) / 100));
                                cena = round(kwota * ((100 + vats) / 100));
                            }
                            else
                            {
                                nb = nb + kwota;
                                cena = kwota;
                            }
                            prn.DrawText(str, (x1 + 0.40) - prn.GetStringWidth(str), y);
                            x1 = x1 + 0.45;
                            if (frmMain.dok_vat == 1)
                            {
                                if (vats >= 0)
                                {
                                    // The VAT cell is kwota × rate / 100, rounded only by the
                                    // "0.00" format, so 25.50 at 22 shows 5.61.
                                    kwo = kwota * (vats / 100);
                                }
                                else
                                    kwo = 0;
                                str = kwo.ToString("0.00");
                                prn.DrawText(str, (x1 + 0.65) - prn.GetStringWidth(str), y);
                                x1 = x1 + 0.55;
                            }
                            if (frmMain.dok_brutto == 1)
                            {
                                str = cena.ToString("0.00");
                                prn.DrawText(str, (x1 + 0.9) - prn.GetStringWidth(str), y);
                            }
                            k++;
                            i++;

                            // After 71 rows on a page, a new page starts with the rule and
                            // headings redrawn at the same offsets as the first page.
                            if (i > 70)
                            {
                                prn.NewPage();
                                i = 0;
                                prn.DrawLine(0, prn.TextY, prn.PrPgWidth, prn.TextY);
                                y = prn.TextY;
                                prn.DrawText("Lp.", 0, y);
                                x1 = 0.15;
                                prn.DrawText("Nazwa towaru", x1, y);
                                x1 = x1 + 3.1;
                                prn.DrawText("PKWiU", x1, y);
                                x1 = x1 + 1;
                                prn.DrawText("Jm.", x1, y);
                                x1 = x1 + 0.4;
                                prn.DrawText("Ilość", x1, y);
                                x1 = x1 + 0.45;
                                prn.DrawText("Cena netto", x1, y);
                                x1 = x1 + 0.65;
                                prn.DrawText("Wart. netto", x1, y);
                                x1 = x1 + 0.65;
                                prn.DrawText("Vat%", x1, y);
                                x1 = x1 + 0.45;
                                if (frmMain.dok_vat == 1)
                                {
                                    prn.DrawText("Wart.VAT", x1, y);
                                    x1 = x1 + 0.55;
                                }
                                if (frmMain.dok_brutto == 1)
                                {
                                    prn.DrawText("Wartość brutto", x1, y);
                                }
                                prn.DrawLine(0, prn.TextY, prn.PrPgWidth, prn.TextY);
                            }
                        }
                        dr2.Close();
                    }
                    dr.Close();
                    prn.DrawLine(0, prn.TextY, prn.PrPgWidth, prn.TextY);
                    //podsumowanie vat
                    for (j = 0; j < 6; j++)
                    {
                        if (vat[j, 0] >= 0)
                        {
                            vat[j, 2] = round(vat[j, 1] * vat[j, 0] / 100);

                        }
                        else
                        {
                            vat[j, 2] = 0;
                        }
                        vat[j, 3] = vat[j, 1] + vat[j, 2];

                    }
                    prn.DrawText(" ", 0, prn.TextY);
                    double netto = 0;
                    double wart_vat = 0;
                    double brutto = 0;
                    // Summary headings sit at 0.2, 0.7, 1.4 and 1.9 inches, and values are
                    // right-aligned at 0.7, 1.0, 1.6 and 2.3.
                    y = prn.TextY;
                    prn.DrawText("netto", 0.2, y);
                    prn.DrawText("VAT%", 0.7, y);
                    prn.DrawText("w.VAT", 1.4, y);
                    prn.DrawText("brutto", 1.9, y);
                    for (j = 0; j < 6; j++)
                    {
                        // Only rates with a non-zero net sum get a summary line.
                        if (vat[j, 1] != 0)
                        {
                            y = prn.TextY;
                            prn.DrawText(vat[j, 1].ToString("0.00"), 0.7 - (prn.GetStringWidth(vat[j, 1].ToString("0.00"))), y);
                            netto = netto + vat[j, 1];
                            if (vat[j, 0] >= 0)
                            {
                                prn.DrawText(vat[j, 0].ToString("0"), 1 - (prn.GetStringWidth(vat[j, 0].ToString("0"))), y);
                            }
                            else
                            {
                                prn.DrawText("zw.", 1 - (prn.GetStringWidth("zw.")), y);
                            }
                            prn.DrawText(vat[j, 2].ToString("0.00"), 1.6 - (prn.GetStringWidth(vat[j, 2].ToString("0.00"))), y);
                            wart_vat = wart_vat + vat[j, 2];
                            prn.DrawText(vat[j, 3].ToString("0.00"), 2.3 - (prn.GetStringWidth(vat[j, 3].ToString("0.00"))), y);
                            brutto = brutto + vat[j, 3];
                        }
                    }
                    prn.DrawLine(0, prn.TextY, 2.3, prn.TextY);
                    y = prn.TextY;
                    prn.DrawText(netto.ToString("0.00"), 0.7 - (prn.GetStringWidth(netto.ToString("0.00"))), y);
                    prn.DrawText(wart_vat.ToString("0.00"), 1.6 - (prn.GetStringWidth(wart_vat.ToString("0.00"))), y);
                    prn.DrawText(brutto.ToString("0.00"), 2.3 - (prn.GetStringWidth(brutto.ToString("0.00"))), y);

                    prn.FontBold = true;
                    prn.DrawText(" ", 0, prn.TextY);
                    // The amount due is brutto, the sum of the per-rate gross values.
                    prn.DrawText("Do zapłaty " + brutto.ToString("0.00"), 0, prn.TextY);
                    prn.FontBold = false;
                    try
                    {
                        // An amount slownie_ cannot spell leaves out only this words line.
                        prn.DrawText("Słownie " + slownie_(round(brutto)));
                    }
                    catch
                    {
                    }
                    prn.DrawText(" ", 0, prn.TextY);
                    prn.DrawText(" ", 0, prn.TextY);
                    if (opis != "")
                    {
                        prn.DrawText(opis, 0, prn.TextY);
                        prn.DrawText(" ", 0, prn.TextY);
                    }
                    y = prn.TextY;
                    // The dotted lines and the names below are centred one eighth of the page
                    // width in from each side.
                    prn.DrawText("...........................", prn.PrPgWidth / 8 - prn.GetStringWidth("...........................") / 2, y);
                    prn.DrawText("...........................", prn.PrPgWidth - prn.PrPgWidth / 8 - prn.GetStringWidth("...........................") / 2, y);

                    // The issuer name is the first tblHandlowcy row, or "osoba wystawiająca" when
                    // there is none.
                    str = "Select nazwisko From tblHandlowcy";
                    cmd.CommandText = str;
                    dr = cmd.ExecuteReader();
                    str = "";
                    if (dr.Read())
                    {
                        if (dr.IsDBNull(0) == false) str = dr.GetString(0);
                    }
                    dr.Close();
                    dr.Dispose();
                    if (str == "") str = "osoba wystawiająca";
                    y = prn.TextY;
                    prn.DrawText(str, prn.PrPgWidth / 8 - (prn.GetStringWidth(str)) / 2, y);
                    str = textBox1.Text;
                    // For an invoice the empty-box placeholder is "osoba odbierająca".
                    if (str == "") str = "osoba odbierająca";
                    prn.DrawText(str, prn.PrPgWidth - prn.PrPgWidth / 8 - (prn.GetStringWidth(str)) / 2, y);
                    prn.EndDoc();
                }
            }
            catch (Exception a)
            {
                MessageBox.Show(a.Message);
            }
            finally
            {
                // ShutDown runs after success, after an exception, or when no printer was
                // selected.
                if (prn != null) prn.ShutDown();
            }
            prn.Dispose();
            prn = null;
            cmd.Dispose();
        }
        /// <summary>
        /// Sends the invoice as fixed-width text through frmMain.DrukujTekst. It follows
        /// DrukujZamowienie_com with "Data sprzedaży", "FAKTURA VAT NR", "Odbiorca" and "osoba
        /// odbierająca" in place of the order texts. It ejects and repeats the headings after every
        /// 41 item rows, and shows exceptions in a MessageBox.
        /// </summary>
        private void DrukujFakture_com(string org)//Drukowanie faktury na drukarkę termiczną com
         {
             int i;
             i=0;
			System.Data.SqlServerCe.SqlCeCommand cmd = frmMain.con.CreateCommand();
			try
			{
                int j=0;
                double s = 0;
                double si = 0;
                string str2;
                // Per-rate table: rate, summed net, tax and gross per row for the six rates.
                double[,] vat = new double[6, 4];
                string data="";
                for (j = 0; j < 3; j++)
                {
                    vat[0, j] = 0;
                    vat[1, j] = 0;
                    vat[2, j] = 0;
                    vat[3, j] = 0;
                    vat[4, j] = 0;
                    vat[5, j] = 0;
                }
                vat[0, 0] = 22;
                vat[1, 0] = 7;
                vat[2, 0] = 5;
                vat[3, 0] = 3;
                vat[4, 0] = 0;
                vat[5, 0] = -1;
                    double nw = 0;
                    double nb = 0;
                    double vats = 0;
                    double kwota = 0;
                    double upust = 0;
                    double cena_nwu = 0;
                    s = 0;
                    si = 0;
                    string str = "";
                    string nazwa1="";
                    string nazwa2="";
                    string miasto="";
                    string ulica="";
                    string nip = "";
                    string opis = "";
                    // Joins on symbol columns with the usual positions: 4 date, 6 term, 7 number,
                    // 12 to 17 buyer, 18 payment name, 19 opis.
                    str = "Select A.id,A.id_inst,A.symbol_ktr,A.flaga,A.data_zamowienia,";
                    str = str + " A.termin_real,A.termin_pl,A.numer_zam,A.forma_dok,A.wartosc,A.symbol_fpl,";
                    str = str + " A.symbol_fpl,B.nazwa1,B.nazwa2,B.kod,B.miasto,B.ulica,B.nip,C.nazwa,A.opis From zamowienia A";
                    str = str + " left Join kontrah B On (B.symbol=A.symbol_ktr) ";
                    str = str + " left Join kat_platnosci C On (C.symbol=A.symbol_fpl)";
                    str = str + " Where A.id=" + id.ToString() + " and A.id_inst=" +id_inst.ToString();
                    cmd.CommandText = str;
                    System.Data.SqlServerCe.SqlCeDataReader dr = cmd.ExecuteReader();
                    str = "";
                    if (dr.Read())
                    {
                        // RESET precedes all text of this invoice copy.
                        frmMain.DrukujTekst(frmMain.RESET);
                        if (dr.IsDBNull(4) == false) data = dr.GetDateTime(4).ToShortDateString();
                        str = "Data sprzedaży " + data;
                        string data_zam = nag1 + " " + str;
                        // Spaces are put in front of "Data sprzedaży" and the date until the line
                        // with nag1 reaches 79 characters, right-aligning the date.
                        while (data_zam.Length < 79)
                        {
                            str = " " + str;
                            data_zam = nag1 + " " + str;
                        }
                        frmMain.DrukujTekst(data_zam + "\r\n");
                        str = " ";
                        str = "Data wystawienia " + data;
                        data_zam = nag2 + " " + str;
                        // The "Data wystawienia" line is padded to 79 characters in the same way,
                        // beside nag2.
                        while (data_zam.Length < 79)
                        {
                            str = " " + str;
                            data_zam = nag2 + " " + str;
                        }
                        frmMain.DrukujTekst(data_zam + "\r\n");
                        str = " ";
                        frmMain.DrukujTekst(nag3 + "\r\n");
                        if (nag4 != "") frmMain.DrukujTekst(nag4 + "\r\n");
                        if (nag5 != "") frmMain.DrukujTekst(nag5 + "\r\n");
                        if (nag6 != "") frmMain.DrukujTekst(nag6 + "\r\n");
                        // The title is sent between frmMain.INS_B and frmMain.DEL_B. INS_CE then
                        // goes out before the opis.txt lines.
                        frmMain.DrukujTekst("\r\n" + frmMain.INS_B);
                        frmMain.DrukujTekst("    FAKTURA VAT NR " + dr.GetString(7) + "\r\n" + frmMain.DEL_B);
                        frmMain.DrukujTekst("\r\n" + frmMain.INS_CE);

                        if (File.Exists(frmMain.sciezka + "\\opis.txt"))
                        {
                            System.Text.Encoding d = System.Text.Encoding.Default;
                            StreamReader sr2 = new StreamReader(frmMain.sciezka + "\\opis.txt", d);
                            while (sr2.Peek() >= 0)
                            {
                                str = sr2.ReadLine();
                                try
                                {
                                    frmMain.DrukujTekst(str + "\r\n");
                                }
                                catch
                                {
                                }
                            }
                            sr2.Close();
                            sr2 = null;
                        }
                        str = "";
                        // str takes B.nazwa1, nazwa1 takes B.nazwa2 and nazwa2 takes B.kod.
                        if (dr.IsDBNull(12) == false) str = dr.GetString(12).Trim();

                        nazwa1 = "";
                        if (dr.IsDBNull(13) == false) nazwa1 = dr.GetString(13).Trim();

                        nazwa2 = "";
                        if (dr.IsDBNull(14) == false) nazwa2 = dr.GetString(14).Trim();

                        miasto = "";
                        if (dr.IsDBNull(15) == false) miasto = dr.GetString(15).Trim();

                        ulica = "";
                        if (dr.IsDBNull(16) == false) ulica = dr.GetString(16).Trim();

                        nip = "";
                        if (dr.IsDBNull(17) == false) nip = dr.GetString(17).Trim();

                        frmMain.DrukujTekst("Odbiorca : " + str + "\r\n");
                        frmMain.DrukujTekst("           " + nazwa1 + "\r\n");
                        frmMain.DrukujTekst(nazwa2 + " " + miasto + " " + ulica + "\r\n");
                        frmMain.DrukujTekst(frmMain.INS_B + "NIP : " + nip + frmMain.DEL_B + "\r\n");
                        str = "";
                        if (dr.IsDBNull(18) == false) str = dr.GetString(18);
                        opis = "";
                        if (dr.IsDBNull(19) == false) opis = dr.GetString(19);
                        string forma_pl = "", termin_pl;
                        forma_pl = "";
                        if (dr.IsDBNull(18) == false) forma_pl = dr.GetString(18);
                        opis = "";
                        if (dr.IsDBNull(19) == false) opis = dr.GetString(19);
                        termin_pl = "";
                        if (dr.IsDBNull(6) == false) termin_pl = dr.GetDateTime(6).ToShortDateString();
                        frmMain.DrukujTekst("\r\n");
                        // miejsce is added to the payment line only when it is not empty.
                        if (miejsce == "")
                        {
                            frmMain.DrukujTekst(" Forma płatności : " + forma_pl + " Termin płatności : " + termin_pl + "\r\n");
                        }
                        else
                        {
                            frmMain.DrukujTekst(" Forma płatności : " + forma_pl + " Termin płatności : " + termin_pl + " Miejsce wystawienia : " + miejsce + "\r\n");
                        }
                        // The rule is 11 and 15 characters longer when the VAT and gross value
                        // columns are enabled, matching those columns' widths.
                        frmMain.DrukujTekst("------------------------------------------------------------------------------------------------------------------------------");
                        if (frmMain.dok_vat == 1) { frmMain.DrukujTekst("-----------"); };
                        if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst("---------------"); };
                        frmMain.DrukujTekst("\r\n");
                        frmMain.DrukujTekst(" Lp. | Nazwa towaru                           |    PKWiU     |  Jm. |   Ilość   | Cena netto| Cena brutto| Wart.netto | Vat% |");
                        if (frmMain.dok_vat == 1) { frmMain.DrukujTekst(" Wart.VAT |"); };
                        if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst(" Wart. brutto |"); };
                        frmMain.DrukujTekst("\r\n");
                        frmMain.DrukujTekst("------------------------------------------------------------------------------------------------------------------------------");
                        if (frmMain.dok_vat == 1) { frmMain.DrukujTekst("-----------"); };
                        if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst("---------------"); };
                        frmMain.DrukujTekst("\r\n");
                        dr.Close();

                        // The item query includes pkwiu at position 13 for the 14-character PKWiU
                        // field.
                        str = "Select A.id,A.id_inst,A.id_zamowienia,A.id_zamowienia_inst,A.id,A.id_inst,A.ilosc,A.cena,A.vat,A.upust,B.nazwa1,B.nazwa2,B.jm,B.pkwiu from zamowienia_skl A";
                        str = str + " inner join towary B On (B.symbol=A.symbol_art)";
                        str = str + " Where A.id_zamowienia=" + id.ToString() + " and A.id_zamowienia_inst=" + id_inst.ToString() + "";
                        cmd.CommandText = str;
                        System.Data.SqlServerCe.SqlCeDataReader dr2 = cmd.ExecuteReader();
                        str = "";
                        int k = 1;
                        while (dr2.Read())
                        {
                            // Row number right-aligned in 5 characters.
                            data_zam = string.Format("{0,5}", k.ToString("0")) + "|";
                            str = "";
                            try
                            {
                                str = dr2.GetString(10);
                            }
                            catch
                            {
                                str = "";
                            }
                            // The name is cut to 40 characters so it fits its field. Longer PKWiU
                            // or jm values are not cut and shift the later fields.
                            if (str.Length > 40) str = str.Substring(0, 40);
                            data_zam = data_zam + string.Format("{0,-40}", str) + "|";
                            str = "";
                            try
                            {
                                str = dr2.GetString(13);
                            }
                            catch
                            {
                                str = "";
                            }
                            data_zam = data_zam + string.Format("{0,-14}", str) + "|";
                            try//'jm'
                            {
                                str = dr2.GetString(12);
                            }
                            catch
                            {
                                str = "";
                            }
                            data_zam = data_zam + string.Format("{0,-6}", str) + "|";
                            str = "";
                            try
                            {
                                // The quantity is kept in kwota until the price step replaces it
                                // with the net line value.
                                kwota = dr2.GetDouble(6);
                                str = dr2.GetDouble(6).ToString("0.00");
                            }
                            catch
                            {
                                str = "0.00";
                            }
                            data_zam = data_zam + string.Format("{0,10}", str) + "|";
                            str = "";
                            try
                            {
                                try
                                {
                                    upust = dr2.GetDouble(9);
                                }
                                catch
                                {
                                    upust = 0;
                                }
                                // Net line value = round(quantity × round(price × (1 - upust /
                                // 100))); for 3 at 10.00 with upust 15 it is 25.50.
                                cena_nwu = round(dr2.GetDouble(7) * (1 - upust / 100));
                                kwota = round(kwota * cena_nwu);
                                str = cena_nwu.ToString("0.00");
                                nw = nw + kwota;
                            }
                            catch
                            {
                                str = "0.00";
                            }
                            data_zam = data_zam + string.Format("{0,12}", str) + "|";

                            str = "";
                            try
                            {
                                try
                                {
                                    upust = dr2.GetDouble(9);
                                }
                                catch
                                {
                                    upust = 0;
                                }
                                // Gross unit price, computed in cena_nwu: 8.50 at 22 gives
                                // round(10.37) = 10.37; a rate of -1 leaves the net price.
                                cena_nwu = round(dr2.GetDouble(7) * (1 - upust / 100));
                                vats = dr2.GetDouble(8);
                                if (vats != -1)
                                {
                                    cena_nwu = round(cena_nwu * (1 + vats / 100));
                                }
                                str = cena_nwu.ToString("0.00");
                            }
                            catch
                            {
                                str = "0.00";
                            }
                            data_zam = data_zam + string.Format("{0,12}", str) + "|";
                            str = kwota.ToString("0.00");
                            data_zam = data_zam + string.Format("{0,12}", str) + "|";
                            str = "";
                            try
                            {
                                // The rate shows two decimals, or "zw." for -1. On a read failure
                                // the cell is "0.00" and vats keeps its previous value.
                                vats = dr2.GetDouble(8);
                                if (vats != -1)
                                    str = dr2.GetDouble(8).ToString("0.00");
                                else
                                    str = "zw.";
                                // Only an exact match with one of the six rates adds this line to
                                // the summary.
                                for (j = 0; j < 6; j++)
                                {
                                    if (vat[j, 0] == vats)
                                    {
                                        vat[j, 1] += kwota;
                                        break;
                                    }
                                }
                            }
                            catch
                            {
                                str = "0.00";
                            }
                            // s and si are each rounded separately, so the tax per rate in the
                            // summary can differ from the sum of the si values by a cent.
                            if (vats >= 0)
                            {
                                nb = nb + round(kwota * ((100 + vats) / 100));
                                s = round(kwota * ((100 + vats) / 100));
                                si = round(kwota * (vats / 100));
                            }
                            else
                            {
                                nb = nb + kwota;
                                s = kwota;
                                si = 0;
                            }
                            data_zam = data_zam + string.Format("{0,6}", str) + "|";
                            if (frmMain.dok_vat == 1)
                            {
                                str = si.ToString("0.00");
                                data_zam = data_zam + string.Format("{0,10}", str) + "|";
                            }
                            if (frmMain.dok_brutto == 1)
                            {
                                str = s.ToString("0.00");
                                data_zam = data_zam + string.Format("{0,14}", str) + "|";
                            }
                            frmMain.DrukujTekst(data_zam + "\r\n");
                            data_zam = "";
                            k++;
                            i++;
                            // After 41 rows, EJECT is sent, the row counter resets and the
                            // headings are sent again.
                            if (i > 40)
                            {
                                frmMain.DrukujTekst(frmMain.EJECT);
                                i = 0;
                                frmMain.DrukujTekst("------------------------------------------------------------------------------------------------------------------------------");
                                if (frmMain.dok_vat == 1) { frmMain.DrukujTekst("-----------"); };
                                if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst("---------------"); };
                                frmMain.DrukujTekst("\r\n");
                                frmMain.DrukujTekst(" Lp. | Nazwa towaru                           |    PKWiU      |  Jm. |   Ilość   | Cena netto| Cena brutto| Wart.netto | Vat% |");
                                if (frmMain.dok_vat == 1) { frmMain.DrukujTekst(" Wart.VAT |"); };
                                if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst(" Wart. brutto |"); };
                                frmMain.DrukujTekst("\r\n");
                                frmMain.DrukujTekst("--------------------------------------------------------------------------------------------------------------------------");
                                if (frmMain.dok_vat == 1) { frmMain.DrukujTekst("-----------"); };
                                if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst("---------------"); };
                                frmMain.DrukujTekst("\r\n");
                            }
                        }
                        dr2.Close();
                        dr2.Dispose();
                    }
                    dr.Close();
                    frmMain.DrukujTekst("------------------------------------------------------------------------------------------------------------------------------");
                    if (frmMain.dok_vat == 1) { frmMain.DrukujTekst("-----------"); };
                    if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst("---------------"); };
                    frmMain.DrukujTekst("\r\n");
                    //podsumowanie vat
                    for (j = 0; j < 6; j++)
                    {
                        // Tax per rate is round(net sum × rate / 100), and the -1 row carries no
                        // tax.
                        if (vat[j, 0] >= 0)
                        {
                            vat[j, 2] = round(vat[j, 1] * vat[j, 0] / 100);

                        }
                        else
                        {
                            vat[j, 2] = 0;
                        }
                        vat[j, 3] = vat[j, 1] + vat[j, 2];

                    }
                    frmMain.DrukujTekst("\r\n");
                    double netto = 0;
                    double wart_vat = 0;
                    double brutto = 0;
                    str = "";
                    // Summary fields are 11, 6, 10 and 13 characters wide, separated by "|".
                    frmMain.DrukujTekst("   Netto   | Vat% | Wart.VAT |   Brutto    |\r\n");
                    frmMain.DrukujTekst("--------------------------------------------\r\n");
                    for (j = 0; j < 6; j++)
                    {
                        if (vat[j, 1] != 0)
                        {
                            str = string.Format("{0,11}", vat[j, 1].ToString("0.00")) + "|";
                            netto = netto + vat[j, 1];
                            if (vat[j, 0] >= 0)
                            {
                                str = str + string.Format("{0,6}", vat[j, 0].ToString("0.00")) + "|";
                            }
                            else
                            {
                                str = str + string.Format("{0,6}", "zw.") + "|";
                            }
                            str = str + string.Format("{0,10}", vat[j, 2].ToString("0.00")) + "|";
                            wart_vat = wart_vat + vat[j, 2];
                            str = str + string.Format("{0,13}", vat[j, 3].ToString("0.00")) + "|\r\n";
                            brutto = brutto + vat[j, 3];
                            frmMain.DrukujTekst(str);
                        }
                    }
                    frmMain.DrukujTekst("--------------------------------------------\r\n");
                    str = string.Format("{0,11}", netto.ToString("0.00"));
                    // "|------|" stands in the rate column of the totals line.
                    str = str + "|------|";
                    str = str + string.Format("{0,10}", wart_vat.ToString("0.00"));
                    str = str + "|";
                    str = str + string.Format("{0,13}", brutto.ToString("0.00")) + "|";
                    frmMain.DrukujTekst(str + "\r\n");

                    frmMain.DrukujTekst(frmMain.INS_B + "\r\n");
                    // The amount due, from the per-rate gross sums, is sent between INS_B and
                    // DEL_B.
                    frmMain.DrukujTekst("Do zapłaty " + brutto.ToString("0.00") + "\r\n" + frmMain.DEL_B);
                    try
                    {
                        // If slownie_ throws, only the words line is lost.
                        frmMain.DrukujTekst("Słownie " + slownie_(round(brutto)) + "\r\n");
                    }
                    catch
                    {
                    }
                    frmMain.DrukujTekst("\r\n");
                    if (opis != "")
                    {
                        frmMain.DrukujTekst(opis + "\r\n");
                        frmMain.DrukujTekst("\r\n");
                    }
                    frmMain.DrukujTekst("          ...........................                              ...........................\r\n");

                    str = "Select nazwisko From tblHandlowcy";
                    cmd.CommandText = str;
                    dr = cmd.ExecuteReader();
                    str = "";
                    if (dr.Read())
                    {
                        if (dr.IsDBNull(0) == false) str = dr.GetString(0);
                    }
                    dr.Close();
                    if (str=="") str = "osoba wystawiająca";
                    // i holds ten plus the issuer name's length, and the recipient's name then
                    // starts at character 69 unless the issuer part is already wider.
                    i = str.Length + 10;
                    frmMain.DrukujTekst("          " +str);
                    str = textBox1.Text;
                    if (str == "") str = "osoba odbierająca";
                    str2 = " ";
                    while (str2.Length < 69- i)
                    {
                        str2 = str2 + " ";
                    }
                    frmMain.DrukujTekst(str2 + str);
                    // EJECT finishes this copy.
                    frmMain.DrukujTekst(frmMain.EJECT);
            }
			catch (Exception a)
			{
				MessageBox.Show(a.Message);
			}
			finally
			{
				// The command is released in finally even after an exception.
				cmd.Dispose();
			}
		}
        /// <summary>
        /// Prints a WZ document on PrinterCE from the zamowienia tables. The layout is the order's
        /// 3.5-inch name column with no PKWiU column. It differs from the order in "Data dokumentu"
        /// on the first date line, the "WZ NR" title, and "Odbiorca" and "osoba odbierająca" as
        /// labels. It pages every 71 item rows and shows errors in a MessageBox.
        /// </summary>
        private void DrukujWZ(string org)//Drukowanie WZ na drukarkę
        {
            int i;
            i = 0;
            PrinterCE prn = null;
            System.Data.SqlServerCe.SqlCeCommand cmd = frmMain.con.CreateCommand();
            try
            {
                double y = 0;
                int j = 0;
                // Per-rate table: rate, summed net, tax and gross in columns 0 to 3.
                double[,] vat = new double[6, 4];
                string data = "";
                for (j = 0; j < 3; j++)
                {
                    vat[0, j] = 0;
                    vat[1, j] = 0;
                    vat[2, j] = 0;
                    vat[3, j] = 0;
                    vat[4, j] = 0;
                    vat[5, j] = 0;
                }
                // The -1 row collects lines shown as "zw.". Other rate values outside these six
                // are not summed.
                vat[0, 0] = 22;
                vat[1, 0] = 7;
                vat[2, 0] = 5;
                vat[3, 0] = 3;
                vat[4, 0] = 0;
                vat[5, 0] = -1;
                prn = new PrinterCE("925R5P114W");
                // Inches are the unit for every position below.
                prn.ScaleMode = PrinterCE.MEASUREMENT_UNITS.INCHES;
                // When no printer is selected, drawing and EndDoc are skipped, but ShutDown still
                // runs in finally.
                if (prn.SelectPrinter(true))
                {
                    double x1;
                    double nw = 0;
                    double nb = 0;
                    double vats = 0;
                    double kwota = 0;
                    double upust = 0;
                    double cena_nwu = 0;
                    double cena_bru = 0;
                    double cena = 0;
                    double kwo;
                    string str = "";
                    string nazwa1 = "";
                    string nazwa2 = "";
                    string miasto = "";
                    string ulica = "";
                    string nip = "";
                    string opis = "";
                    // Same header query and column positions as the order and invoice printers.
                    str = "Select A.id,A.id_inst,A.symbol_ktr,A.flaga,A.data_zamowienia,";
                    str = str + " A.termin_real,A.termin_pl,A.numer_zam,A.forma_dok,A.wartosc,A.symbol_fpl,";
                    str = str + " A.symbol_fpl,B.nazwa1,B.nazwa2,B.kod,B.miasto,B.ulica,B.nip,C.nazwa,A.opis From zamowienia A";
                    str = str + " left Join kontrah B On (B.symbol=A.symbol_ktr) ";
                    str = str + " left Join kat_platnosci C On (C.symbol=A.symbol_fpl)";
                    str = str + " Where A.id=" + id.ToString() + " and A.id_inst=" + id_inst.ToString();
                    cmd.CommandText = str;
                    System.Data.SqlServerCe.SqlCeDataReader dr = cmd.ExecuteReader();
                    str = "";
                    if (dr.Read())
                    {
                        prn.FontBold = false;
                        prn.FontSize = 12;
                        prn.ForeColor = Color.Black;
                        // The saved y keeps "Data dokumentu" on the nag1 line, right-aligned at
                        // PrPgWidth + 0.5.
                        y = prn.TextY;
                        prn.DrawText(nag1);
                        if (dr.IsDBNull(4) == false) data = dr.GetDateTime(4).ToShortDateString();
                        str = "Data dokumentu " + data;
                        prn.DrawText(str, prn.PrPgWidth + 0.5 - prn.GetStringWidth(str), y);
                        y = prn.TextY;
                        prn.DrawText(nag2, 0, prn.TextY);
                        str = "Data wystawienia " + data;
                        prn.DrawText(str, prn.PrPgWidth + 0.5 - prn.GetStringWidth(str), y);
                        y = prn.TextY;
                        prn.DrawText(nag3, 0, prn.TextY);
                        prn.FontBold = true;
                        // org in bold at the right of the nag3 line marks the original and the
                        // copies.
                        prn.DrawText(org, prn.PrPgWidth + 0.5 - prn.GetStringWidth(org), y);
                        prn.FontBold = false;
                        if (nag4 != "") prn.DrawText(nag4, 0, prn.TextY);
                        if (nag5 != "") prn.DrawText(nag5, 0, prn.TextY);
                        if (nag6 != "") prn.DrawText(nag6, 0, prn.TextY);
                        prn.DrawText(" ", 0, prn.TextY);
                        prn.FontSize = 14;
                        prn.FontBold = true;
                        // A NULL numer_zam throws here, and the catch shows the message.
                        prn.DrawText("                              WZ NR " + dr.GetString(7));
                        prn.FontBold = false;
                        prn.FontSize = 10;
                        prn.DrawText(" ", 0, prn.TextY);

                        // The optional opis.txt lines are drawn in 8 point before the buyer block.
                        if (File.Exists(frmMain.sciezka + "\\opis.txt"))
                        {
                            prn.FontBold = false;
                            prn.FontSize = 8;
                            System.Text.Encoding d = System.Text.Encoding.Default;
                            StreamReader sr2 = new StreamReader(frmMain.sciezka + "\\opis.txt", d);
                            while (sr2.Peek() >= 0)
                            {
                                str = sr2.ReadLine();
                                try
                                {
                                    prn.DrawText(str, 0, prn.TextY);
                                }
                                catch
                                {
                                }
                            }
                            sr2.Close();
                            sr2 = null;
                        }
                        prn.FontSize = 10;
                        prn.DrawText(" ", 0, prn.TextY);

                        str = "";
                        // str takes B.nazwa1, nazwa1 takes B.nazwa2 and nazwa2 takes B.kod.
                        if (dr.IsDBNull(12) == false) str = dr.GetString(12).Trim();

                        nazwa1 = "";
                        if (dr.IsDBNull(13) == false) nazwa1 = dr.GetString(13).Trim();

                        nazwa2 = "";
                        if (dr.IsDBNull(14) == false) nazwa2 = dr.GetString(14).Trim();

                        miasto = "";
                        if (dr.IsDBNull(15) == false) miasto = dr.GetString(15).Trim();

                        ulica = "";
                        if (dr.IsDBNull(16) == false) ulica = dr.GetString(16).Trim();

                        nip = "";
                        if (dr.IsDBNull(17) == false) nip = dr.GetString(17).Trim();

                        prn.DrawText("Odbiorca : " + str, 0, prn.TextY);
                        prn.DrawText("           " + nazwa1, 0, prn.TextY);
                        prn.DrawText(nazwa2 + " " + miasto + " " + ulica, 0, prn.TextY);
                        prn.FontBold = true;
                        prn.DrawText("NIP : " + nip, 0, prn.TextY);
                        prn.FontBold = false;
                        prn.FontSize = 10;
                        string forma_pl = "", termin_pl;
                        forma_pl = "";
                        if (dr.IsDBNull(18) == false) forma_pl = dr.GetString(18);
                        opis = "";
                        if (dr.IsDBNull(19) == false) opis = dr.GetString(19);
                        termin_pl = "";
                        if (dr.IsDBNull(6) == false) termin_pl = dr.GetDateTime(6).ToShortDateString();
                        prn.DrawText(" ", 0, prn.TextY);
                        // miejsce is printed only when set in tblSettings.
                        if (miejsce == "")
                        {
                            prn.DrawText(" Forma płatności : " + forma_pl + " Termin płatności : " + termin_pl);
                        }
                        else
                        {
                            prn.DrawText(" Forma płatności : " + forma_pl + " Termin płatności : " + termin_pl + " Miejsce wystawienia : " + miejsce);
                        }
                        prn.DrawLine(0, prn.TextY, prn.PrPgWidth, prn.TextY);
                        // Same heading offsets as DrukujZamowienie: name at 0.15 and jm at 3.65,
                        // with later headings placed by adding widths to x1.
                        y = prn.TextY;
                        prn.DrawText("Lp.", 0, y);
                        x1 = 0.15;
                        prn.DrawText("Nazwa towaru", x1, y);
                        x1 = x1 + 3.5;
                        prn.DrawText("Jm.", x1, y);
                        x1 = x1 + 0.4;
                        prn.DrawText("Ilość", x1, y);
                        x1 = x1 + 0.45;
                        prn.DrawText("Cena netto", x1, y);
                        x1 = x1 + 0.65;
                        prn.DrawText("Wart. netto", x1, y);
                        x1 = x1 + 0.65;
                        prn.DrawText("Vat%", x1, y);
                        x1 = x1 + 0.45;
                        if (frmMain.dok_vat == 1)
                        {
                            prn.DrawText("Wart.VAT", x1, y);
                            x1 = x1 + 0.55;
                        }
                        if (frmMain.dok_brutto == 1)
                        {
                            prn.DrawText("Wartość brutto", x1, y);
                        }
                        prn.DrawLine(0, prn.TextY, prn.PrPgWidth, prn.TextY);
                        dr.Close();

                        // The item query also returns pkwiu at position 13, which this layout does
                        // not read.
                        str = "Select A.id,A.id_inst,A.id_zamowienia,A.id_zamowienia_inst,A.id,A.id_inst,A.ilosc,A.cena,A.vat,A.upust,B.nazwa1,B.nazwa2,B.jm,B.pkwiu from zamowienia_skl A";
                        str = str + " inner join towary B On (B.symbol=A.symbol_art)";
                        str = str + " Where A.id_zamowienia=" + id.ToString() + " and A.id_zamowienia_inst=" + id_inst.ToString() + "";
                        cmd.CommandText = str;
                        System.Data.SqlServerCe.SqlCeDataReader dr2 = cmd.ExecuteReader();
                        str = "";
                        int k = 1;
                        prn.FontSize = 9;
                        while (dr2.Read())
                        {
                            // One y per row keeps the cells aligned. The right edges are the same
                            // as in the order layout: 4.35, 4.9, 5.65, 5.9, 6.6 and 7.4 inches.
                            y = prn.TextY;
                            prn.DrawText(k.ToString(), 0, y);
                            x1 = 0.15;
                            str = "";
                            if (dr2.IsDBNull(10) == false) str = dr2.GetString(10);
                            prn.DrawText(str, x1, y);
                            x1 = x1 + 3.5;
                            str = "";
                            if (dr2.IsDBNull(12) == false) str = dr2.GetString(12);
                            prn.DrawText(str, x1, y);
                            x1 = x1 + 0.25;
                            str = "";
                            if (dr2.IsDBNull(6) == false)
                            {
                                // kwota holds the quantity until the price step converts it into
                                // the net line value.
                                kwota = dr2.GetDouble(6);
                                str = dr2.GetDouble(6).ToString("0.00");
                            }
                            prn.DrawText(str, (x1 + 0.45) - prn.GetStringWidth(str), y);
                            x1 = x1 + 0.55;

                            str = "";
                            // With a price present, the net value is the rounded reduced price
                            // times the quantity, rounded again.
                            if (dr2.IsDBNull(7) == false)
                            {
                                try
                                {
                                    upust = dr2.GetDouble(9);
                                }
                                catch
                                {
                                    upust = 0;
                                }
                                cena_nwu = round(dr2.GetDouble(7) * (1 - upust / 100));
                                kwota = round(kwota * cena_nwu);
                                str = cena_nwu.ToString("0.00");
                                nw = nw + kwota;
                            }
                            prn.DrawText(str, (x1 + 0.45) - prn.GetStringWidth(str), y);
                            x1 = x1 + 0.65;

                            str = "";
                            try
                            {
                                try
                                {
                                    upust = dr2.GetDouble(9);
                                }
                                catch
                                {
                                    upust = 0;
                                }
                                cena_bru = round(dr2.GetDouble(7) * (1 - upust / 100));
                                vats = dr2.GetDouble(8);
                                if (vats != -1)
                                {
                                    cena_bru = round(cena_bru * (1 + vats / 100));
                                }
                                str = cena_bru.ToString("0.00");
                            }
                            catch
                            {

                            }
                            str = "";
                            // The net line value is right-aligned at x1 + 0.55.
                            prn.DrawText(kwota.ToString("0.00"), (x1 + 0.55) - prn.GetStringWidth(kwota.ToString("0.00")), y);
                            x1 = x1 + 0.40;
                            str = "";
                            // A NULL vat leaves the rate cell empty and adds the line to no
                            // summary row.
                            if (dr2.IsDBNull(8) == false)
                            {
                                vats = dr2.GetDouble(8);
                                if (vats != -1)
                                    str = dr2.GetDouble(8).ToString("0");
                                else
                                    str = "zw.";
                                for (j = 0; j < 6; j++)
                                {
                                    if (vat[j, 0] == vats)
                                    {
                                        vat[j, 1] += kwota;
                                        break;
                                    }
                                }
                            }
                            // cena is the line's rounded gross value; for -1 it equals the net.
                            if (vats >= 0)
                            {
                                nb += round(kwota * ((100 + vats) / 100));
                                cena = round(kwota * ((100 + vats) / 100));
                            }
                            else
                            {
                                nb = nb + kwota;
                                cena = kwota;
                            }
                            prn.DrawText(str, (x1 + 0.40) - prn.GetStringWidth(str), y);
                            x1 = x1 + 0.45;
                            if (frmMain.dok_vat == 1)
                            {
                                if (vats >= 0)
                                {
                                    // The VAT cell is rounded only by its "0.00" display format.
                                    kwo = kwota * (vats / 100);
                                }
                                else
                                    kwo = 0;
                                str = kwo.ToString("0.00");
                                prn.DrawText(str, (x1 + 0.65) - prn.GetStringWidth(str), y);
                                x1 = x1 + 0.55;
                            }
                            if (frmMain.dok_brutto == 1)
                            {
                                str = cena.ToString("0.00");
                                prn.DrawText(str, (x1 + 0.9) - prn.GetStringWidth(str), y);
                            }
                            k++;
                            i++;

                            // After 71 rows on a page, a new page gets the rule and headings
                            // again.
                            if (i > 70)
                            {
                                prn.NewPage();
                                i = 0;
                                prn.DrawLine(0, prn.TextY, prn.PrPgWidth, prn.TextY);
                                y = prn.TextY;
                                prn.DrawText("Lp.", 0, y);
                                x1 = 0.15;
                                prn.DrawText("Nazwa towaru", x1, y);
                                x1 = x1 + 3.5;
                                prn.DrawText("Jm.", x1, y);
                                x1 = x1 + 0.4;
                                prn.DrawText("Ilość", x1, y);
                                x1 = x1 + 0.45;
                                prn.DrawText("Cena netto", x1, y);
                                x1 = x1 + 0.65;
                                prn.DrawText("Wart. netto", x1, y);
                                x1 = x1 + 0.65;
                                prn.DrawText("Vat%", x1, y);
                                x1 = x1 + 0.45;
                                if (frmMain.dok_vat == 1)
                                {
                                    prn.DrawText("Wart.VAT", x1, y);
                                    x1 = x1 + 0.55;
                                }
                                if (frmMain.dok_brutto == 1)
                                {
                                    prn.DrawText("Wartość brutto", x1, y);
                                }
                                prn.DrawLine(0, prn.TextY, prn.PrPgWidth, prn.TextY);
                            }
                        }
                        dr2.Close();
                    }
                    dr.Close();
                    prn.DrawLine(0, prn.TextY, prn.PrPgWidth, prn.TextY);
                    //podsumowanie vat
                    for (j = 0; j < 6; j++)
                    {
                        if (vat[j, 0] >= 0)
                        {
                            vat[j, 2] = round(vat[j, 1] * vat[j, 0] / 100);

                        }
                        else
                        {
                            vat[j, 2] = 0;
                        }
                        vat[j, 3] = vat[j, 1] + vat[j, 2];

                    }
                    prn.DrawText(" ", 0, prn.TextY);
                    double netto = 0;
                    double wart_vat = 0;
                    double brutto = 0;
                    // Summary values are right-aligned at 0.7, 1.0, 1.6 and 2.3 inches.
                    y = prn.TextY;
                    prn.DrawText("netto", 0.2, y);
                    prn.DrawText("VAT%", 0.7, y);
                    prn.DrawText("w.VAT", 1.4, y);
                    prn.DrawText("brutto", 1.9, y);
                    for (j = 0; j < 6; j++)
                    {
                        if (vat[j, 1] != 0)
                        {
                            y = prn.TextY;
                            prn.DrawText(vat[j, 1].ToString("0.00"), 0.7 - (prn.GetStringWidth(vat[j, 1].ToString("0.00"))), y);
                            netto = netto + vat[j, 1];
                            if (vat[j, 0] >= 0)
                            {
                                prn.DrawText(vat[j, 0].ToString("0"), 1 - (prn.GetStringWidth(vat[j, 0].ToString("0"))), y);
                            }
                            else
                            {
                                prn.DrawText("zw.", 1 - (prn.GetStringWidth("zw.")), y);
                            }
                            prn.DrawText(vat[j, 2].ToString("0.00"), 1.6 - (prn.GetStringWidth(vat[j, 2].ToString("0.00"))), y);
                            wart_vat = wart_vat + vat[j, 2];
                            prn.DrawText(vat[j, 3].ToString("0.00"), 2.3 - (prn.GetStringWidth(vat[j, 3].ToString("0.00"))), y);
                            brutto = brutto + vat[j, 3];
                        }
                    }
                    prn.DrawLine(0, prn.TextY, 2.3, prn.TextY);
                    y = prn.TextY;
                    prn.DrawText(netto.ToString("0.00"), 0.7 - (prn.GetStringWidth(netto.ToString("0.00"))), y);
                    prn.DrawText(wart_vat.ToString("0.00"), 1.6 - (prn.GetStringWidth(wart_vat.ToString("0.00"))), y);
                    prn.DrawText(brutto.ToString("0.00"), 2.3 - (prn.GetStringWidth(brutto.ToString("0.00"))), y);

                    prn.FontBold = true;
                    prn.DrawText(" ", 0, prn.TextY);
                    // The amount due sums the per-rate gross values.
                    prn.DrawText("Do zapłaty " + brutto.ToString("0.00"), 0, prn.TextY);
                    prn.FontBold = false;
                    try
                    {
                        // The words line is left out if slownie_ throws.
                        prn.DrawText("Słownie " + slownie_(round(brutto)));
                    }
                    catch
                    {
                    }
                    prn.DrawText(" ", 0, prn.TextY);
                    prn.DrawText(" ", 0, prn.TextY);
                    if (opis != "")
                    {
                        prn.DrawText(opis, 0, prn.TextY);
                        prn.DrawText(" ", 0, prn.TextY);
                    }
                    y = prn.TextY;
                    // The dotted lines are centred one eighth of the page width in from each side,
                    // as are the names beneath them.
                    prn.DrawText("...........................", prn.PrPgWidth / 8 - prn.GetStringWidth("...........................") / 2, y);
                    prn.DrawText("...........................", prn.PrPgWidth - prn.PrPgWidth / 8 - prn.GetStringWidth("...........................") / 2, y);

                    str = "Select nazwisko From tblHandlowcy";
                    cmd.CommandText = str;
                    dr = cmd.ExecuteReader();
                    str = "";
                    if (dr.Read())
                    {
                        if (dr.IsDBNull(0) == false) str = dr.GetString(0);
                    }
                    dr.Close();
                    dr.Dispose();
                    if (str == "") str = "osoba wystawiająca";
                    y = prn.TextY;
                    prn.DrawText(str, prn.PrPgWidth / 8 - (prn.GetStringWidth(str)) / 2, y);
                    str = textBox1.Text;
                    // The WZ placeholder for the second name is "osoba odbierająca".
                    if (str == "") str = "osoba odbierająca";
                    prn.DrawText(str, prn.PrPgWidth - prn.PrPgWidth / 8 - (prn.GetStringWidth(str)) / 2, y);
                    prn.EndDoc();
                }
            }
            catch (Exception a)
            {
                MessageBox.Show(a.Message);
            }
            finally
            {
                // ShutDown runs in every outcome of the try.
                if (prn != null) prn.ShutDown();
            }
            prn.Dispose();
            prn = null;
            cmd.Dispose();
        }
        /// <summary>
        /// Sends the WZ document as fixed-width text through frmMain.DrukujTekst, following
        /// DrukujZamowienie_com with "Data dokumentu", "WZ NR" and "Odbiorca". Like the other text
        /// layouts, it shows a PKWiU field. It ejects and repeats the headings every 41 item rows
        /// and shows exceptions in a MessageBox.
        /// </summary>
        private void DrukujWZ_com(string org)//Drukowanie WZ na drukarkę termiczną com
        {
            int i;
            i = 0;
            System.Data.SqlServerCe.SqlCeCommand cmd = frmMain.con.CreateCommand();
            try
            {
                int j = 0;
                double s = 0;
                double si = 0;
                string str2;
                // Per-rate table of rate, summed net, tax and gross for six rates.
                double[,] vat = new double[6, 4];
                string data = "";
                for (j = 0; j < 3; j++)
                {
                    vat[0, j] = 0;
                    vat[1, j] = 0;
                    vat[2, j] = 0;
                    vat[3, j] = 0;
                    vat[4, j] = 0;
                    vat[5, j] = 0;
                }
                vat[0, 0] = 22;
                vat[1, 0] = 7;
                vat[2, 0] = 5;
                vat[3, 0] = 3;
                vat[4, 0] = 0;
                vat[5, 0] = -1;
                double nw = 0;
                double nb = 0;
                double vats = 0;
                double kwota = 0;
                double upust = 0;
                double cena_nwu = 0;
                s = 0;
                si = 0;
                string str = "";
                string nazwa1 = "";
                string nazwa2 = "";
                string miasto = "";
                string ulica = "";
                string nip = "";
                string opis = "";
                // Joins on symbol columns with the same positions as the other order-based
                // queries.
                str = "Select A.id,A.id_inst,A.symbol_ktr,A.flaga,A.data_zamowienia,";
                str = str + " A.termin_real,A.termin_pl,A.numer_zam,A.forma_dok,A.wartosc,A.symbol_fpl,";
                str = str + " A.symbol_fpl,B.nazwa1,B.nazwa2,B.kod,B.miasto,B.ulica,B.nip,C.nazwa,A.opis From zamowienia A";
                str = str + " left Join kontrah B On (B.symbol=A.symbol_ktr) ";
                str = str + " left Join kat_platnosci C On (C.symbol=A.symbol_fpl)";
                str = str + " Where A.id=" + id.ToString() + " and A.id_inst=" + id_inst.ToString();
                cmd.CommandText = str;
                System.Data.SqlServerCe.SqlCeDataReader dr = cmd.ExecuteReader();
                str = "";
                if (dr.Read())
                {
                    // RESET goes first for each WZ copy.
                    frmMain.DrukujTekst(frmMain.RESET);
                    if (dr.IsDBNull(4) == false) data = dr.GetDateTime(4).ToShortDateString();
                    str = "Data dokumentu " + data;
                    string data_zam = nag1 + " " + str;
                    // The "Data dokumentu" line is padded in front of the date to 79 characters,
                    // so the date ends at the right edge.
                    while (data_zam.Length < 79)
                    {
                        str = " " + str;
                        data_zam = nag1 + " " + str;
                    }
                    frmMain.DrukujTekst(data_zam + "\r\n");
                    str = " ";
                    str = "Data wystawienia " + data;
                    data_zam = nag2 + " " + str;
                    // The "Data wystawienia" line beside nag2 is padded the same way.
                    while (data_zam.Length < 79)
                    {
                        str = " " + str;
                        data_zam = nag2 + " " + str;
                    }
                    frmMain.DrukujTekst(data_zam + "\r\n");
                    str = " ";
                    frmMain.DrukujTekst(nag3 + "\r\n");
                    if (nag4 != "") frmMain.DrukujTekst(nag4 + "\r\n");
                    if (nag5 != "") frmMain.DrukujTekst(nag5 + "\r\n");
                    if (nag6 != "") frmMain.DrukujTekst(nag6 + "\r\n");
                    // The "WZ NR" title is sent between INS_B and DEL_B, and INS_CE is sent after
                    // it.
                    frmMain.DrukujTekst("\r\n" + frmMain.INS_B);
                    frmMain.DrukujTekst("        WZ NR " + dr.GetString(7) + "\r\n" + frmMain.DEL_B);
                    frmMain.DrukujTekst("\r\n" + frmMain.INS_CE);

                    if (File.Exists(frmMain.sciezka + "\\opis.txt"))
                    {
                        System.Text.Encoding d = System.Text.Encoding.Default;
                        StreamReader sr2 = new StreamReader(frmMain.sciezka + "\\opis.txt", d);
                        while (sr2.Peek() >= 0)
                        {
                            str = sr2.ReadLine();
                            try
                            {
                                frmMain.DrukujTekst(str + "\r\n");
                            }
                            catch
                            {
                            }
                        }
                        sr2.Close();
                        sr2 = null;
                    }
                    str = "";
                    // str takes B.nazwa1, nazwa1 takes B.nazwa2 and nazwa2 takes B.kod.
                    if (dr.IsDBNull(12) == false) str = dr.GetString(12).Trim();

                    nazwa1 = "";
                    if (dr.IsDBNull(13) == false) nazwa1 = dr.GetString(13).Trim();

                    nazwa2 = "";
                    if (dr.IsDBNull(14) == false) nazwa2 = dr.GetString(14).Trim();

                    miasto = "";
                    if (dr.IsDBNull(15) == false) miasto = dr.GetString(15).Trim();

                    ulica = "";
                    if (dr.IsDBNull(16) == false) ulica = dr.GetString(16).Trim();

                    nip = "";
                    if (dr.IsDBNull(17) == false) nip = dr.GetString(17).Trim();

                    frmMain.DrukujTekst("Odbiorca : " + str + "\r\n");
                    frmMain.DrukujTekst("           " + nazwa1 + "\r\n");
                    frmMain.DrukujTekst(nazwa2 + " " + miasto + " " + ulica + "\r\n");
                    frmMain.DrukujTekst(frmMain.INS_B + "NIP : " + nip + frmMain.DEL_B + "\r\n");
                    str = "";
                    if (dr.IsDBNull(18) == false) str = dr.GetString(18);
                    opis = "";
                    if (dr.IsDBNull(19) == false) opis = dr.GetString(19);
                    string forma_pl = "", termin_pl;
                    forma_pl = "";
                    if (dr.IsDBNull(18) == false) forma_pl = dr.GetString(18);
                    opis = "";
                    if (dr.IsDBNull(19) == false) opis = dr.GetString(19);
                    termin_pl = "";
                    if (dr.IsDBNull(6) == false) termin_pl = dr.GetDateTime(6).ToShortDateString();
                    frmMain.DrukujTekst("\r\n");
                    // miejsce joins the payment line only when it has text.
                    if (miejsce == "")
                    {
                        frmMain.DrukujTekst(" Forma płatności : " + forma_pl + " Termin płatności : " + termin_pl + "\r\n");
                    }
                    else
                    {
                        frmMain.DrukujTekst(" Forma płatności : " + forma_pl + " Termin płatności : " + termin_pl + " Miejsce wystawienia : " + miejsce + "\r\n");
                    }
                    // Each dash rule is extended by 11 and 15 characters for the optional VAT and
                    // gross value columns.
                    frmMain.DrukujTekst("------------------------------------------------------------------------------------------------------------------------------");
                    if (frmMain.dok_vat == 1) { frmMain.DrukujTekst("-----------"); };
                    if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst("---------------"); };
                    frmMain.DrukujTekst("\r\n");
                    frmMain.DrukujTekst(" Lp. | Nazwa towaru                           |    PKWiU     |  Jm. |   Ilość   | Cena netto| Cena brutto| Wart.netto | Vat% |");
                    if (frmMain.dok_vat == 1) { frmMain.DrukujTekst(" Wart.VAT |"); };
                    if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst(" Wart. brutto |"); };
                    frmMain.DrukujTekst("\r\n");
                    frmMain.DrukujTekst("------------------------------------------------------------------------------------------------------------------------------");
                    if (frmMain.dok_vat == 1) { frmMain.DrukujTekst("-----------"); };
                    if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst("---------------"); };
                    frmMain.DrukujTekst("\r\n");
                    dr.Close();

                    // The item query includes pkwiu at position 13 for the PKWiU field.
                    str = "Select A.id,A.id_inst,A.id_zamowienia,A.id_zamowienia_inst,A.id,A.id_inst,A.ilosc,A.cena,A.vat,A.upust,B.nazwa1,B.nazwa2,B.jm,B.pkwiu from zamowienia_skl A";
                    str = str + " inner join towary B On (B.symbol=A.symbol_art)";
                    str = str + " Where A.id_zamowienia=" + id.ToString() + " and A.id_zamowienia_inst=" + id_inst.ToString() + "";
                    cmd.CommandText = str;
                    System.Data.SqlServerCe.SqlCeDataReader dr2 = cmd.ExecuteReader();
                    str = "";
                    int k = 1;
                    while (dr2.Read())
                    {
                        data_zam = string.Format("{0,5}", k.ToString("0")) + "|";
                        str = "";
                        try
                        {
                            str = dr2.GetString(10);
                        }
                        catch
                        {
                            str = "";
                        }
                        // Names are cut to 40 characters so the row keeps the width of its
                        // headings.
                        if (str.Length > 40) str = str.Substring(0, 40);
                        data_zam = data_zam + string.Format("{0,-40}", str) + "|";
                        str = "";
                        try
                        {
                            str = dr2.GetString(13);
                        }
                        catch
                        {
                            str = "";
                        }
                        data_zam = data_zam + string.Format("{0,-14}", str) + "|";
                        try//'jm'
                        {
                            str = dr2.GetString(12);
                        }
                        catch
                        {
                            str = "";
                        }
                        data_zam = data_zam + string.Format("{0,-6}", str) + "|";
                        str = "";
                        try
                        {
                            // The quantity sits in kwota until the net line value replaces it.
                            kwota = dr2.GetDouble(6);
                            str = dr2.GetDouble(6).ToString("0.00");
                        }
                        catch
                        {
                            str = "0.00";
                        }
                        data_zam = data_zam + string.Format("{0,10}", str) + "|";
                        str = "";
                        try
                        {
                            try
                            {
                                upust = dr2.GetDouble(9);
                            }
                            catch
                            {
                                upust = 0;
                            }
                            // Net line value: round(quantity × round(price × (1 - upust / 100))).
                            // A missing upust counts as 0.
                            cena_nwu = round(dr2.GetDouble(7) * (1 - upust / 100));
                            kwota = round(kwota * cena_nwu);
                            str = cena_nwu.ToString("0.00");
                            nw = nw + kwota;
                        }
                        catch
                        {
                            str = "0.00";
                        }
                        data_zam = data_zam + string.Format("{0,12}", str) + "|";

                        str = "";
                        try
                        {
                            try
                            {
                                upust = dr2.GetDouble(9);
                            }
                            catch
                            {
                                upust = 0;
                            }
                            // Gross unit price, rounded: the reduced price raised by vats percent
                            // unless vats is -1.
                            cena_nwu = round(dr2.GetDouble(7) * (1 - upust / 100));
                            vats = dr2.GetDouble(8);
                            if (vats != -1)
                            {
                                cena_nwu = round(cena_nwu * (1 + vats / 100));
                            }
                            str = cena_nwu.ToString("0.00");
                        }
                        catch
                        {
                            str = "0.00";
                        }
                        data_zam = data_zam + string.Format("{0,12}", str) + "|";
                        str = kwota.ToString("0.00");
                        data_zam = data_zam + string.Format("{0,12}", str) + "|";
                        str = "";
                        try
                        {
                            // The rate is printed with two decimals or as "zw."; a failed read
                            // prints "0.00" and keeps the previous vats.
                            vats = dr2.GetDouble(8);
                            if (vats != -1)
                                str = dr2.GetDouble(8).ToString("0.00");
                            else
                                str = "zw.";
                            for (j = 0; j < 6; j++)
                            {
                                if (vat[j, 0] == vats)
                                {
                                    vat[j, 1] += kwota;
                                    break;
                                }
                            }
                        }
                        catch
                        {
                            str = "0.00";
                        }
                        // s and si are the line's rounded gross value and tax, used only by the
                        // optional cells.
                        if (vats >= 0)
                        {
                            nb = nb + round(kwota * ((100 + vats) / 100));
                            s = round(kwota * ((100 + vats) / 100));
                            si = round(kwota * (vats / 100));
                        }
                        else
                        {
                            nb = nb + kwota;
                            s = kwota;
                            si = 0;
                        }
                        data_zam = data_zam + string.Format("{0,6}", str) + "|";
                        if (frmMain.dok_vat == 1)
                        {
                            str = si.ToString("0.00");
                            data_zam = data_zam + string.Format("{0,10}", str) + "|";
                        }
                        if (frmMain.dok_brutto == 1)
                        {
                            str = s.ToString("0.00");
                            data_zam = data_zam + string.Format("{0,14}", str) + "|";
                        }
                        frmMain.DrukujTekst(data_zam + "\r\n");
                        data_zam = "";
                        k++;
                        i++;
                        // After 41 rows, EJECT and a fresh heading block are sent before the next
                        // row.
                        if (i > 40)
                        {
                            frmMain.DrukujTekst(frmMain.EJECT);
                            i = 0;
                            frmMain.DrukujTekst("------------------------------------------------------------------------------------------------------------------------------");
                            if (frmMain.dok_vat == 1) { frmMain.DrukujTekst("-----------"); };
                            if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst("---------------"); };
                            frmMain.DrukujTekst("\r\n");
                            frmMain.DrukujTekst(" Lp. | Nazwa towaru                           |    PKWiU      |  Jm. |   Ilość   | Cena netto| Cena brutto| Wart.netto | Vat% |");
                            if (frmMain.dok_vat == 1) { frmMain.DrukujTekst(" Wart.VAT |"); };
                            if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst(" Wart. brutto |"); };
                            frmMain.DrukujTekst("\r\n");
                            frmMain.DrukujTekst("--------------------------------------------------------------------------------------------------------------------------");
                            if (frmMain.dok_vat == 1) { frmMain.DrukujTekst("-----------"); };
                            if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst("---------------"); };
                            frmMain.DrukujTekst("\r\n");
                        }
                    }
                    dr2.Close();
                    dr2.Dispose();
                }
                dr.Close();
                frmMain.DrukujTekst("------------------------------------------------------------------------------------------------------------------------------");
                if (frmMain.dok_vat == 1) { frmMain.DrukujTekst("-----------"); };
                if (frmMain.dok_brutto == 1) { frmMain.DrukujTekst("---------------"); };
                frmMain.DrukujTekst("\r\n");
                //podsumowanie vat
                for (j = 0; j < 6; j++)
                {
                    // Each rate's tax is round(net sum × rate / 100), and the -1 row gets none.
                    if (vat[j, 0] >= 0)
                    {
                        vat[j, 2] = round(vat[j, 1] * vat[j, 0] / 100);

                    }
                    else
                    {
                        vat[j, 2] = 0;
                    }
                    vat[j, 3] = vat[j, 1] + vat[j, 2];

                }
                frmMain.DrukujTekst("\r\n");
                double netto = 0;
                double wart_vat = 0;
                double brutto = 0;
                str = "";
                // Summary fields are 11, 6, 10 and 13 characters wide.
                frmMain.DrukujTekst("   Netto   | Vat% | Wart.VAT |   Brutto    |\r\n");
                frmMain.DrukujTekst("--------------------------------------------\r\n");
                for (j = 0; j < 6; j++)
                {
                    if (vat[j, 1] != 0)
                    {
                        str = string.Format("{0,11}", vat[j, 1].ToString("0.00")) + "|";
                        netto = netto + vat[j, 1];
                        if (vat[j, 0] >= 0)
                        {
                            str = str + string.Format("{0,6}", vat[j, 0].ToString("0.00")) + "|";
                        }
                        else
                        {
                            str = str + string.Format("{0,6}", "zw.") + "|";
                        }
                        str = str + string.Format("{0,10}", vat[j, 2].ToString("0.00")) + "|";
                        wart_vat = wart_vat + vat[j, 2];
                        str = str + string.Format("{0,13}", vat[j, 3].ToString("0.00")) + "|\r\n";
                        brutto = brutto + vat[j, 3];
                        frmMain.DrukujTekst(str);
                    }
                }
                frmMain.DrukujTekst("--------------------------------------------\r\n");
                str = string.Format("{0,11}", netto.ToString("0.00"));
                str = str + "|------|";
                str = str + string.Format("{0,10}", wart_vat.ToString("0.00"));
                str = str + "|";
                str = str + string.Format("{0,13}", brutto.ToString("0.00")) + "|";
                frmMain.DrukujTekst(str + "\r\n");

                frmMain.DrukujTekst(frmMain.INS_B + "\r\n");
                // The amount due is the sum of the per-rate gross values, sent between INS_B and
                // DEL_B.
                frmMain.DrukujTekst("Do zapłaty " + brutto.ToString("0.00") + "\r\n" + frmMain.DEL_B);
                try
                {
                    // A failure in slownie_ drops only the words line.
                    frmMain.DrukujTekst("Słownie " + slownie_(round(brutto)) + "\r\n");
                }
                catch
                {
                }
                frmMain.DrukujTekst("\r\n");
                if (opis != "")
                {
                    frmMain.DrukujTekst(opis + "\r\n");
                    frmMain.DrukujTekst("\r\n");
                }
                frmMain.DrukujTekst("          ...........................                              ...........................\r\n");

                str = "Select nazwisko From tblHandlowcy";
                cmd.CommandText = str;
                dr = cmd.ExecuteReader();
                str = "";
                if (dr.Read())
                {
                    if (dr.IsDBNull(0) == false) str = dr.GetString(0);
                }
                dr.Close();
                if (str == "") str = "osoba wystawiająca";
                // Ten spaces plus the issuer name set i. The recipient name is then padded to
                // start at character 69, or one space later when the issuer part is wider.
                i = str.Length + 10;
                frmMain.DrukujTekst("          " + str);
                str = textBox1.Text;
                if (str == "") str = "osoba odbierająca";
                str2 = " ";
                while (str2.Length < 69 - i)
                {
                    str2 = str2 + " ";
                }
                frmMain.DrukujTekst(str2 + str);
                // EJECT finishes this WZ copy before button1_Click starts the next one.
                frmMain.DrukujTekst(frmMain.EJECT);
            }
            catch (Exception a)
            {
                MessageBox.Show(a.Message);
            }
            finally
            {
                // The command is disposed in finally on every exit from the try.
                cmd.Dispose();
            }
        }
	}

}
