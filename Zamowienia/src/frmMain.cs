/*
 * Starts the application, opens or creates the local SQL Server CE database, and provides static
 * helpers that every form shares through the static connection con. The constructor must run
 * first: it sets con, builds tables from an embedded script when the file is new, and loads
 * settings into static fields that later calls read, such as id_inst in NastepneId and com in
 * OpenCom. The helpers load records, keep column layouts per list name, sort lists, print a list
 * as text to a port or through PrinterCE, and update stock. Menu handlers open modal forms and
 * dispose them when they close.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using FieldSoftware.PrinterCE_NetCF;
using RES;

namespace Zamowienia
{
	public class frmMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Shared by all forms; it is opened in the constructor and closed in frmMain_Closed, so it
		/// stays open for the whole session.
		/// </summary>
		public static SqlCeConnection con = null;
		/// <summary>
		/// Folder of the running assembly; the database file is placed here.
		/// </summary>
		public static string sciezka = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
		public static string handlowiec = "";
		public static string com = "";
		public static int id_inst = 0;
		public static int rodzaj_drukarki = 0;
		public static int do_com = 0;
		public static int dok_vat = 0;
		public static int dok_brutto = 0;
		public static int trasowka = 0;
		/// <summary>
		/// Printer control sequences; they stay empty until KodyDrukarki assigns them, and
		/// DrukujlistViewT writes them as they stand.
		/// </summary>
		public static string RESET = "";
		public static string EJECT = "";
		public static string INS_B = "";
		public static string DEL_B = "";
		public static string INS_CE = "";
		/// <summary>
		/// Read by NowyDokument after the frmKontrah dialog closes; a null value stops the new
		/// document.
		/// </summary>
		public static TKontrahent kontrah = null;
		/// <summary>
		/// WczytajKontrahenta appends to this list on request, storing the caller's own object
		/// rather than a copy.
		/// </summary>
		public static ArrayList ListaKontrahentow = new ArrayList();
		public static System.Windows.Forms.ImageList imageList1;
		/// <summary>
		/// Set by OpenCom and cleared by CloseCom; while it is null, DrukujTekst writes nothing.
		/// </summary>
		private static FileStream port = null;

		public frmMain()
		{
			InitializeComponent();
			string baza = sciezka + "\\Zamowienia.sdf";
			// Checked before the file is touched, because table creation further down depends on
			// whether the database was new.
			bool nowa = !File.Exists(baza);
			if (nowa)
			{
				SqlCeEngine engine = new SqlCeEngine("Data Source=" + baza);
				engine.CreateDatabase();
				engine.Dispose();
			}
			con = new SqlCeConnection("Data Source=" + baza);
			con.Open();
			// Tables are created only for a new file; an existing database is used as is, so later
			// changes to the script don't reach it.
			if (nowa) UtworzTabele();
			// Must follow table creation, since it reads tblSettings and tblHandlowcy.
			OdczytajParametry();
			label1.Text = "Handlowiec : " + handlowiec;
		}

		[STAThread]
		static void Main()
		{
			Application.Run(new frmMain());
		}

		private void UtworzTabele()
		{
			// Runs the embedded script Zamowienia.sql one statement at a time by splitting on
			// every ';'. A semicolon inside a literal would therefore cut a statement in two.
			// Blank pieces, such as the text after the last ';', are skipped.
			StreamReader sr = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Zamowienia.sql"), Encoding.UTF8);
			SqlCeCommand cmd = con.CreateCommand();
			foreach (string polecenie in sr.ReadToEnd().Split(';'))
			{
				if (polecenie.Trim() == "") continue;
				cmd.CommandText = polecenie;
				cmd.ExecuteNonQuery();
			}
			cmd.Dispose();
			sr.Close();
		}

		/// <summary>
		/// Loads the first row of tblSettings and the first salesperson name into the static
		/// fields. Each column falls back to 0 or an empty string when it can't be read, for
		/// example when it is NULL. When a table has no rows, the fields keep their current values.
		/// </summary>
		public static void OdczytajParametry()
		{
			SqlCeCommand cmd = con.CreateCommand();
			cmd.CommandText = "select id_inst,com,rodzaj_drukarki,do_com,dok_vat,dok_brutto,trasowka from tblSettings";
			SqlCeDataReader dr = cmd.ExecuteReader();
			if (dr.Read())
			{
				try { id_inst = dr.GetInt32(0); }
				catch { id_inst = 0; }
				try { com = dr.GetString(1); }
				catch { com = ""; }
				try { rodzaj_drukarki = dr.GetInt32(2); }
				catch { rodzaj_drukarki = 0; }
				try { do_com = dr.GetInt32(3); }
				catch { do_com = 0; }
				try { dok_vat = dr.GetInt32(4); }
				catch { dok_vat = 0; }
				try { dok_brutto = dr.GetInt32(5); }
				catch { dok_brutto = 0; }
				try { trasowka = dr.GetInt32(6); }
				catch { trasowka = 0; }
			}
			dr.Close();
			cmd.CommandText = "select nazwisko from tblHandlowcy";
			dr = cmd.ExecuteReader();
			if (dr.Read())
			{
				try { handlowiec = dr.GetString(0); }
				catch { handlowiec = ""; }
			}
			dr.Close();
			dr.Dispose();
			cmd.Dispose();
		}

		// Kody sterujące drukarki termicznej (ESC/P)
		public static void KodyDrukarki()
		{
			// Refreshes rodzaj_drukarki from tblSettings, then assigns the control sequences that
			// DrukujlistViewT sends.
			SqlCeCommand cmd = con.CreateCommand();
			cmd.CommandText = "select rodzaj_drukarki from tblSettings";
			SqlCeDataReader dr = cmd.ExecuteReader();
			if (dr.Read())
			{
				try { rodzaj_drukarki = dr.GetInt32(0); }
				catch { rodzaj_drukarki = 0; }
			}
			dr.Close();
			dr.Dispose();
			cmd.Dispose();
			RESET = "\x1B@";
			EJECT = "\x0C";
			INS_B = "\x1B" + "E";
			DEL_B = "\x1B" + "F";
			INS_CE = "\x0F";
		}

		public static void OpenCom()
		{
			try
			{
				// The port name is opened as a file in append, write-only mode. On failure, port
				// stays null, the user sees the error, and later DrukujTekst calls do nothing.
				port = new FileStream(com, FileMode.Append, FileAccess.Write);
			}
			catch (Exception ex)
			{
				port = null;
				MessageBox.Show("Błąd otwarcia portu " + com + " : " + ex.Message);
			}
		}

		public static void DrukujTekst(string tekst)
		{
			if (port == null) return;
			// Text is converted to windows-1250 bytes before it is written to the port.
			byte[] dane = Encoding.GetEncoding("windows-1250").GetBytes(tekst);
			port.Write(dane, 0, dane.Length);
		}

		public static void CloseCom()
		{
			if (port == null) return;
			port.Close();
			port = null;
		}

		// Ustawienia kolumn list (nagłówek, kolejność, szerokość) zapisane w tabeli kolumny
		public static void OdczytajUstawienia(ListView lista)
		{
			// Collects the columns named in stored rows, in stored order and with stored widths. A
			// header already taken is skipped, so two rows with the same text match two different
			// columns; a row that fails to read is ignored. Example: stored rows Kwota then Numer
			// over columns Numer, Data, Termin, Kwota give the order Kwota, Numer, Data, Termin.
			ArrayList kolumny = new ArrayList();
			SqlCeCommand cmd = con.CreateCommand();
			cmd.CommandText = "select tekst,szerokosc from kolumny where lista=@lista order by kolejnosc";
			cmd.Parameters.AddWithValue("@lista", lista.Name);
			SqlCeDataReader dr = cmd.ExecuteReader();
			while (dr.Read())
			{
				try
				{
					foreach (ColumnHeader ch in lista.Columns)
						if (ch.Text == dr.GetString(0) && !kolumny.Contains(ch))
						{
							ch.Width = dr.GetInt32(1);
							kolumny.Add(ch);
							break;
						}
				}
				catch { }
			}
			dr.Close();
			dr.Dispose();
			cmd.Dispose();
			// When no stored row matches any header, the list keeps its columns exactly as they
			// are.
			if (kolumny.Count == 0) return;
			// Columns without a stored row follow the stored ones, in their current order.
			foreach (ColumnHeader ch in lista.Columns)
				if (!kolumny.Contains(ch)) kolumny.Add(ch);
			lista.Columns.Clear();
			foreach (ColumnHeader ch in kolumny) lista.Columns.Add(ch);
		}

		public static void ZapiszUstawieniaNew(ListView lista)
		{
			// Replaces the stored layout: it deletes every row for this list name, then writes one
			// row per current column with its position, header text and width.
			SqlCeCommand cmd = con.CreateCommand();
			cmd.CommandText = "delete from kolumny where lista=@lista";
			cmd.Parameters.AddWithValue("@lista", lista.Name);
			cmd.ExecuteNonQuery();
			cmd.CommandText = "insert into kolumny (lista,kolejnosc,tekst,szerokosc) values (@lista,@kolejnosc,@tekst,@szerokosc)";
			for (int i = 0; i < lista.Columns.Count; i++)
			{
				// Parameters are rebuilt on each pass because the same command is reused for every
				// insert.
				cmd.Parameters.Clear();
				cmd.Parameters.AddWithValue("@lista", lista.Name);
				cmd.Parameters.AddWithValue("@kolejnosc", i);
				cmd.Parameters.AddWithValue("@tekst", lista.Columns[i].Text);
				cmd.Parameters.AddWithValue("@szerokosc", lista.Columns[i].Width);
				cmd.ExecuteNonQuery();
			}
			cmd.Dispose();
		}

		public static void ZapiszUstawienia(ListView lista)
		{
			// Writes the layout only when none is stored for this list, so closing a form never
			// overwrites a layout saved with ZapiszUstawieniaNew.
			SqlCeCommand cmd = con.CreateCommand();
			cmd.CommandText = "select count(*) from kolumny where lista=@lista";
			cmd.Parameters.AddWithValue("@lista", lista.Name);
			int ile = Convert.ToInt32(cmd.ExecuteScalar());
			cmd.Dispose();
			if (ile == 0) ZapiszUstawieniaNew(lista);
		}

		/// <summary>
		/// Compares rows by the text in one column. Both values are compared as numbers when Liczba
		/// parses both, else as dd-MM-yyyy dates when both parse, else as plain strings. For
		/// example, 9 and 10 sort numerically with 9 first, where text order would put 10 first.
		/// </summary>
		private class TPorownanie : IComparer
		{
			private int kolumna;
			private bool rosnaco;
			public TPorownanie(int _kolumna, bool _rosnaco)
			{
				kolumna = _kolumna;
				rosnaco = _rosnaco;
			}
			public int Compare(object x, object y)
			{
				string a = ((ListViewItem)x).SubItems[kolumna].Text;
				string b = ((ListViewItem)y).SubItems[kolumna].Text;
				double da, db;
				DateTime ta, tb;
				int wynik;
				if (Liczba(a, out da) && Liczba(b, out db))
					wynik = da.CompareTo(db);
				else if (DateTime.TryParseExact(a, "dd-MM-yyyy", null, System.Globalization.DateTimeStyles.None, out ta)
					&& DateTime.TryParseExact(b, "dd-MM-yyyy", null, System.Globalization.DateTimeStyles.None, out tb))
					wynik = ta.CompareTo(tb);
				else
					wynik = String.Compare(a, b);
				// Descending order negates the result.
				return rosnaco ? wynik : -wynik;
			}
		}

		public static void SortListView(ListView lista, bool rosnaco, int kolumna)
		{
			// The comparer is attached only for this sort and detached afterwards, so later
			// additions aren't resorted by it.
			lista.ListViewItemSorter = new TPorownanie(kolumna, rosnaco);
			lista.Sort();
			lista.ListViewItemSorter = null;
		}

		/// <summary>
		/// Prints the list as fixed-width text: title and salesperson, a header row, then one row
		/// per item. Each cell is padded to the column width divided by 6, plus a space; a 65-pixel
		/// column gives 65/6 = 10 characters, 11 with the gap. Longer text isn't cut. The port is
		/// closed in finally even when a write fails.
		/// </summary>
		public static void DrukujlistViewT(ListView lista, string tytul, string _handlowiec)
		{
			OpenCom();
			try
			{
				DrukujTekst(RESET + INS_B + tytul + "\r\n" + DEL_B);
				DrukujTekst("Handlowiec : " + _handlowiec + "\r\n" + INS_CE);
				string linia = "";
				foreach (ColumnHeader ch in lista.Columns)
					linia += ch.Text.PadRight(ch.Width / 6) + " ";
				DrukujTekst(linia + "\r\n");
				foreach (ListViewItem lv in lista.Items)
				{
					linia = "";
					for (int i = 0; i < lista.Columns.Count; i++)
						linia += lv.SubItems[i].Text.PadRight(lista.Columns[i].Width / 6) + " ";
					DrukujTekst(linia + "\r\n");
				}
				DrukujTekst(EJECT);
			}
			finally
			{
				CloseCom();
			}
		}

		/// <summary>
		/// Prints the same layout through PrinterCE, measured in inches. Each column starts at the
		/// sum of the earlier widths divided by 60, so a 60-pixel column is one inch wide. A new
		/// page starts when the text position passes half an inch above the page bottom. Nothing
		/// prints if SelectPrinter returns false. Errors are shown in a message box, and the
		/// printer object is shut down and disposed either way.
		/// </summary>
		public static void DrukujlistViewG(ListView lista, string tytul, string _handlowiec)
		{
			PrinterCE prn = null;
			try
			{
				prn = new PrinterCE("925R5P114W");
				prn.ScaleMode = PrinterCE.MEASUREMENT_UNITS.INCHES;
				if (prn.SelectPrinter(true))
				{
					double y, x;
					prn.FontSize = 12;
					prn.FontBold = true;
					prn.DrawText(tytul);
					prn.FontBold = false;
					prn.FontSize = 10;
					prn.DrawText("Handlowiec : " + _handlowiec);
					y = prn.TextY;
					x = 0;
					foreach (ColumnHeader ch in lista.Columns)
					{
						prn.DrawText(ch.Text, x, y);
						x += ch.Width / 60.0;
					}
					prn.DrawLine(0, prn.TextY, prn.PrPgWidth, prn.TextY);
					foreach (ListViewItem lv in lista.Items)
					{
						if (prn.TextY > prn.PrPgHeight - 0.5) prn.NewPage();
						y = prn.TextY;
						x = 0;
						for (int i = 0; i < lista.Columns.Count; i++)
						{
							prn.DrawText(lv.SubItems[i].Text, x, y);
							x += lista.Columns[i].Width / 60.0;
						}
					}
					prn.EndDoc();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			if (prn != null)
			{
				prn.ShutDown();
				prn.Dispose();
			}
		}

		/// <summary>
		/// Fills the existing object k from the kontrah row with this symbol and returns whether a
		/// row was found. k must not be null, since its fields are assigned rather than the object
		/// replaced. Unreadable columns become empty or zero. With do_listy set, the same object is
		/// appended to ListaKontrahentow, so later edits to k show in the list too.
		/// </summary>
		public static bool WczytajKontrahenta(string symbol, ref TKontrahent k, bool do_listy)
		{
			bool jest = false;
			SqlCeCommand cmd = con.CreateCommand();
			cmd.CommandText = "Select symbol,skrot,nazwa1,nazwa2,kod,miasto,ulica,tel1,tel2,nip,flaga,symbol_fpl,poziom,symbol_trb From kontrah Where symbol=@symbol";
			cmd.Parameters.AddWithValue("@symbol", symbol);
			SqlCeDataReader dr = cmd.ExecuteReader();
			if (dr.Read())
			{
				jest = true;
				try { k.symbol = dr.GetString(0); }
				catch { k.symbol = ""; }
				try { k.skrot = dr.GetString(1); }
				catch { k.skrot = ""; }
				try { k.nazwa1 = dr.GetString(2); }
				catch { k.nazwa1 = ""; }
				try { k.nazwa2 = dr.GetString(3); }
				catch { k.nazwa2 = ""; }
				try { k.kod = dr.GetString(4); }
				catch { k.kod = ""; }
				try { k.miasto = dr.GetString(5); }
				catch { k.miasto = ""; }
				try { k.ulica = dr.GetString(6); }
				catch { k.ulica = ""; }
				try { k.tel1 = dr.GetString(7); }
				catch { k.tel1 = ""; }
				try { k.tel2 = dr.GetString(8); }
				catch { k.tel2 = ""; }
				try { k.nip = dr.GetString(9); }
				catch { k.nip = ""; }
				try { k.flaga = dr.GetInt32(10); }
				catch { k.flaga = 0; }
				try { k.forma_pl = dr.GetString(11); }
				catch { k.forma_pl = ""; }
				try { k.poziom = dr.GetInt32(12); }
				catch { k.poziom = 0; }
				try { k.symbol_trb = dr.GetString(13); }
				catch { k.symbol_trb = ""; }
				if (do_listy) ListaKontrahentow.Add(k);
			}
			dr.Close();
			dr.Dispose();
			cmd.Dispose();
			return jest;
		}

		/// <summary>
		/// Loads the header identified by the pair id and id_inst, taking skrot and nazwa1 from
		/// kontrah through a left join. A header whose contractor row is missing still loads, with
		/// those two fields empty. When no row matches, it returns false and leaves zam untouched;
		/// an unreadable date leaves data_zamowienia as it was.
		/// </summary>
		public static bool WczytajZamowienie(int id, int _id_inst, ref TZamowienie zam)
		{
			bool jest = false;
			SqlCeCommand cmd = con.CreateCommand();
			cmd.CommandText = "Select A.id,A.id_inst,A.numer_zam,A.data_zamowienia,A.wartosc,A.flaga,A.symbol_ktr,B.skrot,B.nazwa1,A.forma_dok,A.symbol_fpl,A.opis From zamowienia A"
				+ " left outer join kontrah B On (A.symbol_ktr=B.symbol) Where A.id=" + id.ToString("0") + " and A.id_inst=" + _id_inst.ToString("0");
			SqlCeDataReader dr = cmd.ExecuteReader();
			if (dr.Read())
			{
				jest = true;
				try { zam.id = dr.GetInt32(0); }
				catch { zam.id = 0; }
				try { zam.id_inst = dr.GetInt32(1); }
				catch { zam.id_inst = 0; }
				try { zam.numer_zam = dr.GetString(2); }
				catch { zam.numer_zam = ""; }
				try { zam.data_zamowienia = dr.GetDateTime(3); }
				catch { }
				try { zam.wartosc = dr.GetDouble(4); }
				catch { zam.wartosc = 0; }
				try { zam.flaga = dr.GetInt32(5); }
				catch { zam.flaga = 0; }
				try { zam.symbol_ktr = dr.GetString(6); }
				catch { zam.symbol_ktr = ""; }
				try { zam._skrot = dr.GetString(7); }
				catch { zam._skrot = ""; }
				try { zam.nazwak = dr.GetString(8); }
				catch { zam.nazwak = ""; }
				try { zam.forma_dok = dr.GetInt32(9); }
				catch { zam.forma_dok = 0; }
				try { zam.symbol_fpl = dr.GetString(10); }
				catch { zam.symbol_fpl = ""; }
				try { zam.opis = dr.GetString(11); }
				catch { zam.opis = ""; }
			}
			dr.Close();
			dr.Dispose();
			cmd.Dispose();
			return jest;
		}

		// Następny numer id w tabeli dla tego urządzenia (id_inst)
		public static int NastepneId(string tabela)
		{
			// Numbering is per installation: the result is this device's highest id plus one, or 1
			// when it has no rows, because max over no rows gives NULL. For example, ids 1, 2 and
			// 41 give 42, whatever ids other installations used.
			SqlCeCommand cmd = con.CreateCommand();
			cmd.CommandText = "Select max(id) From " + tabela + " Where id_inst=@id_inst";
			cmd.Parameters.AddWithValue("@id_inst", id_inst);
			object o = cmd.ExecuteScalar();
			cmd.Dispose();
			if (o == null || o == DBNull.Value) return 1;
			return Convert.ToInt32(o) + 1;
		}

		// Liczba wpisana z przecinkiem albo kropką
		public static bool Liczba(string tekst, out double wynik)
		{
			// Commas become dots and parsing uses the invariant culture, so 12,50 and 12.50 both
			// give 12.5. Text with both separators, such as 1.234,5, becomes 1.234.5 and fails, so
			// the method returns false.
			return double.TryParse(tekst.Replace(",", "."), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out wynik);
		}

		public static void DodajStanMagazynowy(string symbol_art, double ilosc)
		{
			SqlCeCommand cmd = con.CreateCommand();
			// A NULL stock counts as 0 before adding, and a negative quantity lowers it. An
			// unknown symbol matches no row, so nothing changes and no error is raised.
			cmd.CommandText = "Update towary set stan=COALESCE(stan,0)+@ilosc Where symbol=@symbol";
			cmd.Parameters.AddWithValue("@ilosc", ilosc);
			cmd.Parameters.AddWithValue("@symbol", symbol_art);
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

		public static void WyswietlZadanie(int status)
		{
			// Builds one symbol : description line for every task with the given status, skipping
			// any part that can't be read. The message box appears only when at least one row was
			// found.
			string tekst = "";
			SqlCeCommand cmd = con.CreateCommand();
			cmd.CommandText = "select symbol_akw,opis_z from zadania where status=@status";
			cmd.Parameters.AddWithValue("@status", status);
			SqlCeDataReader dr = cmd.ExecuteReader();
			while (dr.Read())
			{
				try { tekst += dr.GetString(0) + " : "; }
				catch { }
				try { tekst += dr.GetString(1); }
				catch { }
				tekst += "\r\n";
			}
			dr.Close();
			dr.Dispose();
			cmd.Dispose();
			if (tekst != "") MessageBox.Show(tekst, "Zadania");
		}

		// Nowy dokument: wybór kontrahenta, potem edytor
		private void NowyDokument(int forma_dok)
		{
			// The contractor comes from the static kontrah once the frmKontrah dialog closes; if
			// it is null, no document is started.
			frmKontrah fk = new frmKontrah(0);
			fk.ShowDialog();
			fk.Dispose();
			if (kontrah == null) return;
			// The new header takes the contractor's symbol, nazwa1 and forma_pl.
			TZamowienie zam = new TZamowienie();
			zam.forma_dok = forma_dok;
			zam.symbol_ktr = kontrah.symbol;
			zam.nazwak = kontrah.nazwa1;
			zam.symbol_fpl = kontrah.forma_pl;
			Form edytor;
			// forma_dok 9 opens frmFaktury, 8 opens frmWZ, and any other value opens
			// frmZamowienie; each gets 1 as its second argument.
			if (forma_dok == 9) edytor = new frmFaktury(zam, 1, forma_dok);
			else if (forma_dok == 8) edytor = new frmWZ(zam, 1, forma_dok);
			else edytor = new frmZamowienie(zam, 1, forma_dok);
			edytor.ShowDialog();
			edytor.Dispose();
		}

		/// <summary>
		/// Shows a form modally and disposes it once it closes, so each menu click gets a fresh
		/// instance.
		/// </summary>
		private void PokazForme(Form f)
		{
			f.ShowDialog();
			f.Dispose();
		}

		/// <summary>
		/// Opens the contractor form with 1, whereas NowyDokument passes 0 when it needs a
		/// contractor chosen.
		/// </summary>
		private void menuItem2_Click(object sender, EventArgs e)
		{ PokazForme(new frmKontrah(1)); }

		/// <summary>
		/// Document menu items pass 0, 9 and 8 both for new documents and for the matching lists.
		/// </summary>
		private void menuItem4_Click(object sender, EventArgs e)
		{ NowyDokument(0); }

		private void menuItem5_Click(object sender, EventArgs e)
		{ NowyDokument(9); }

		private void menuItem6_Click(object sender, EventArgs e)
		{ NowyDokument(8); }

		private void menuItem7_Click(object sender, EventArgs e)
		{ PokazForme(new frmListaZamowien(0)); }

		private void menuItem8_Click(object sender, EventArgs e)
		{ PokazForme(new frmListaZamowien(9)); }

		private void menuItem9_Click(object sender, EventArgs e)
		{ PokazForme(new frmListaZamowien(8)); }

		/// <summary>
		/// The four transfer items pass 0 to 3 to frmTransmisja, in menu order.
		/// </summary>
		private void menuItem11_Click(object sender, EventArgs e)
		{ PokazForme(new frmTransmisja(0)); }

		private void menuItem12_Click(object sender, EventArgs e)
		{ PokazForme(new frmTransmisja(1)); }

		private void menuItem13_Click(object sender, EventArgs e)
		{ PokazForme(new frmTransmisja(2)); }

		private void menuItem14_Click(object sender, EventArgs e)
		{ PokazForme(new frmTransmisja(3)); }

		/// <summary>
		/// Closes the shared connection when the main window closes, which ends database access for
		/// every form.
		/// </summary>
		private void frmMain_Closed(object sender, EventArgs e)
		{
			if (con != null) con.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds the two top menus, documents and transfer, wires each item to its handler, and
		/// creates the static imageList1 anew each time frmMain is constructed.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			imageList1 = new System.Windows.Forms.ImageList();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem10);
			// 
			// menuItem1
			// 
			this.menuItem1.MenuItems.Add(this.menuItem2);
			this.menuItem1.MenuItems.Add(this.menuItem3);
			this.menuItem1.MenuItems.Add(this.menuItem4);
			this.menuItem1.MenuItems.Add(this.menuItem5);
			this.menuItem1.MenuItems.Add(this.menuItem6);
			this.menuItem1.MenuItems.Add(this.menuItem7);
			this.menuItem1.MenuItems.Add(this.menuItem8);
			this.menuItem1.MenuItems.Add(this.menuItem9);
			this.menuItem1.Text = "Dokumenty";
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Kontrahenci";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "-";
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "Nowe zamówienie";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Text = "Nowa faktura";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "Nowe WZ";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Text = "Zamówienia";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Text = "Faktury";
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Text = "WZ";
			this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.MenuItems.Add(this.menuItem11);
			this.menuItem10.MenuItems.Add(this.menuItem12);
			this.menuItem10.MenuItems.Add(this.menuItem13);
			this.menuItem10.MenuItems.Add(this.menuItem14);
			this.menuItem10.Text = "Transmisja";
			// 
			// menuItem11
			// 
			this.menuItem11.Text = "Pobieranie danych";
			this.menuItem11.Click += new System.EventHandler(this.menuItem11_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Text = "Wysyłanie danych";
			this.menuItem12.Click += new System.EventHandler(this.menuItem12_Click);
			// 
			// menuItem13
			// 
			this.menuItem13.Text = "Pobieranie z plików";
			this.menuItem13.Click += new System.EventHandler(this.menuItem13_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Text = "Wysyłanie do plików";
			this.menuItem14.Click += new System.EventHandler(this.menuItem14_Click);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(3, 100);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(234, 20);
			this.label1.Text = "Handlowiec :";
			// 
			// imageList1 (brak grafik: puste obrazki, indeks 2 = dokument wysłany)
			// 
			imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
			imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
			imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Khaki;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "frmMain";
			this.Text = "Zamówienia";
			this.Closed += new System.EventHandler(this.frmMain_Closed);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
