/*
 * Shows a contractor's payments from platnosci and records a cash receipt against one of them. The
 * constructor applies the stored column layout before Wyswietl fills the list. Cells are placed by
 * header text, so reordered columns still show the right values. Choosing a row copies its amount
 * into the amount box. KP then checks the chosen row and the amount, inserts a kasa row numbered
 * through frmMain.NastepneId, and opens frmDrukowanie for it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace Zamowienia
{
	/// <summary>
	/// Płatności kontrahenta, przyjęcie wpłaty gotówkowej (KP)
	/// </summary>
	public class frmPlatnosci : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ListView listView1_platnosci;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.TextBox textBox1_kwota;
		private System.Windows.Forms.TextBox textBox2_uwagi;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Must not be null, as the constructor reads nazwa1 at once and Wyswietl filters by its
		/// symbol.
		/// </summary>
		private TKontrahent kontrah;

		// Wiersz tabeli platnosci
		private class TPlatnosc
		{
			/// <summary>
			/// Dates are kept as dd-MM-yyyy text, or empty when unreadable; each list item's Tag
			/// holds one instance.
			/// </summary>
			public string numer = "";
			public string data = "";
			public string termin = "";
			public double kwota = 0;
		}

		public frmPlatnosci(TKontrahent _kontrah)
		{
			InitializeComponent();
			kontrah = _kontrah;
			label1.Text = kontrah.nazwa1;
			// The layout must be applied before Wyswietl, which maps values onto the current
			// column order.
			frmMain.OdczytajUstawienia(listView1_platnosci);
			Wyswietl();
		}

		private void Wyswietl()
		{
			bool kolor = false;
			listView1_platnosci.BeginUpdate();
			listView1_platnosci.Items.Clear();
			try
			{
				SqlCeCommand cmd = frmMain.con.CreateCommand();
				cmd.CommandText = "Select numer,data,termin,kwota From platnosci Where symbol_ktr=@symbol_ktr Order by termin,numer";
				cmd.Parameters.AddWithValue("@symbol_ktr", kontrah.symbol);
				SqlCeDataReader dr = cmd.ExecuteReader();
				while (dr.Read())
				{
					TPlatnosc p = new TPlatnosc();
					try { p.numer = dr.GetString(0); }
					catch { p.numer = ""; }
					try { p.data = dr.GetDateTime(1).ToString("dd-MM-yyyy"); }
					catch { p.data = ""; }
					try { p.termin = dr.GetDateTime(2).ToString("dd-MM-yyyy"); }
					catch { p.termin = ""; }
					try { p.kwota = dr.GetDouble(3); }
					catch { p.kwota = 0; }
					ListViewItem lv = new ListViewItem();
					// Creating one empty subitem per extra column lets cells be set by index in
					// any order; a column with an unrecognised header stays empty.
					for (int i = 1; i < listView1_platnosci.Columns.Count; i++) lv.SubItems.Add("");
					for (int i = 0; i < listView1_platnosci.Columns.Count; i++)
					{
						string tekst = null;
						switch (listView1_platnosci.Columns[i].Text)
						{
							case "Numer": tekst = p.numer; break;
							case "Data": tekst = p.data; break;
							case "Termin": tekst = p.termin; break;
							case "Kwota": tekst = p.kwota.ToString("0.00"); break;
						}
						if (tekst == null) continue;
						if (i == 0) lv.Text = tekst;
						else lv.SubItems[i].Text = tekst;
					}
					lv.Tag = p;
					// Rows alternate, starting with the tinted colour, then white.
					lv.BackColor = kolor ? Color.White : Color.FromArgb(193, 236, 231);
					kolor = !kolor;
					listView1_platnosci.Items.Add(lv);
				}
				dr.Close();
				dr.Dispose();
				cmd.Dispose();
			}
			catch (Exception ex)
			{ MessageBox.Show(ex.Message); }
			listView1_platnosci.EndUpdate();
		}

		private ListViewItem WybranyDokument()
		{
			// Prefers the focused item over the first selected one, and returns null when there is
			// neither.
			if (listView1_platnosci.FocusedItem != null) return listView1_platnosci.FocusedItem;
			if (listView1_platnosci.SelectedItems.Count > 0) return listView1_platnosci.SelectedItems[0];
			return null;
		}

		private void listView1_platnosci_SelectedIndexChanged(object sender, EventArgs e)
		{
			ListViewItem lv = null;
			if (listView1_platnosci.SelectedItems.Count > 0) lv = listView1_platnosci.SelectedItems[0];
			else lv = listView1_platnosci.FocusedItem;
			if (lv != null) textBox1_kwota.Text = ((TPlatnosc)lv.Tag).kwota.ToString("0.00");
		}

		// KP
		private void menuItem1_Click(object sender, EventArgs e)
		{
			ListViewItem lv = WybranyDokument();
			if (lv == null)
			{
				MessageBox.Show("Wybierz dokument.");
				return;
			}
			double kwota;
			// The amount must parse through frmMain.Liczba and be above zero; the user may edit
			// the value copied from the row.
			if (!frmMain.Liczba(textBox1_kwota.Text, out kwota) || kwota <= 0)
			{
				MessageBox.Show("Podaj poprawną kwotę.");
				return;
			}
			int id = 1;
			try
			{
				id = frmMain.NastepneId("kasa");
				using (SqlCeCommand cmd = frmMain.con.CreateCommand())
				{
					cmd.CommandText = "Insert into kasa (id,id_inst,numer,data_wystawienia,symbol_ktr,numerdok,wartosc,uwagi,flaga)"
						+ " values (@id,@id_inst,@numer,@data_wystawienia,@symbol_ktr,@numerdok,@wartosc,@uwagi,1)";
					cmd.Parameters.AddWithValue("@id", id);
					cmd.Parameters.AddWithValue("@id_inst", frmMain.id_inst);
					// The receipt number is built from the new id and the installation; for
					// example, id 7 on installation 3 gives KP/7/3.
					cmd.Parameters.AddWithValue("@numer", "KP/" + id.ToString("0") + "/" + frmMain.id_inst.ToString("0"));
					cmd.Parameters.AddWithValue("@data_wystawienia", DateTime.Now);
					cmd.Parameters.AddWithValue("@symbol_ktr", kontrah.symbol);
					cmd.Parameters.AddWithValue("@numerdok", ((TPlatnosc)lv.Tag).numer);
					cmd.Parameters.AddWithValue("@wartosc", kwota);
					cmd.Parameters.AddWithValue("@uwagi", textBox2_uwagi.Text);
					cmd.ExecuteNonQuery();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}
			// Runs only after a successful insert, passing 2, the new id and the installation
			// number.
			frmDrukowanie frm_drukuj = new frmDrukowanie(2, id, frmMain.id_inst);
			frm_drukuj.ShowDialog();
			frm_drukuj.Dispose();
			frm_drukuj = null;
		}

		// Zamknij
		private void menuItem2_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void menuItem3_Click(object sender, EventArgs e)
		{
			// Overwrites any stored layout with the current one.
			frmMain.ZapiszUstawieniaNew(listView1_platnosci);
		}

		private void frmPlatnosci_Closed(object sender, EventArgs e)
		{
			// On close, the layout is saved only if none is stored yet.
			frmMain.ZapiszUstawienia(listView1_platnosci);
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
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.listView1_platnosci = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.textBox1_kwota = new System.Windows.Forms.TextBox();
			this.textBox2_uwagi = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "KP";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Zamknij";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label1.ForeColor = System.Drawing.Color.Navy;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(240, 18);
			this.label1.Text = "";
			// 
			// listView1_platnosci
			// 
			this.listView1_platnosci.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.listView1_platnosci.BackColor = System.Drawing.Color.White;
			this.listView1_platnosci.Columns.Add(this.columnHeader1);
			this.listView1_platnosci.Columns.Add(this.columnHeader2);
			this.listView1_platnosci.Columns.Add(this.columnHeader3);
			this.listView1_platnosci.Columns.Add(this.columnHeader4);
			this.listView1_platnosci.ContextMenu = this.contextMenu1;
			this.listView1_platnosci.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.listView1_platnosci.FullRowSelect = true;
			this.listView1_platnosci.MultiSelect = false;
			this.listView1_platnosci.Location = new System.Drawing.Point(0, 19);
			this.listView1_platnosci.Name = "listView1_platnosci";
			this.listView1_platnosci.Size = new System.Drawing.Size(240, 195);
			this.listView1_platnosci.TabIndex = 0;
			this.listView1_platnosci.View = System.Windows.Forms.View.Details;
			this.listView1_platnosci.SelectedIndexChanged += new System.EventHandler(this.listView1_platnosci_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Numer";
			this.columnHeader1.Width = 70;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Data";
			this.columnHeader2.Width = 60;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Termin";
			this.columnHeader3.Width = 60;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Kwota";
			this.columnHeader4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnHeader4.Width = 55;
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
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label2.Location = new System.Drawing.Point(0, 220);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(45, 18);
			this.label2.Text = "Kwota";
			// 
			// textBox1_kwota
			// 
			this.textBox1_kwota.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.textBox1_kwota.BackColor = System.Drawing.Color.Moccasin;
			this.textBox1_kwota.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.textBox1_kwota.Location = new System.Drawing.Point(46, 218);
			this.textBox1_kwota.Name = "textBox1_kwota";
			this.textBox1_kwota.Size = new System.Drawing.Size(80, 21);
			this.textBox1_kwota.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label3.Location = new System.Drawing.Point(0, 245);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(45, 18);
			this.label3.Text = "Uwagi";
			// 
			// textBox2_uwagi
			// 
			this.textBox2_uwagi.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox2_uwagi.BackColor = System.Drawing.Color.Moccasin;
			this.textBox2_uwagi.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.textBox2_uwagi.Location = new System.Drawing.Point(46, 243);
			this.textBox2_uwagi.Name = "textBox2_uwagi";
			this.textBox2_uwagi.Size = new System.Drawing.Size(194, 21);
			this.textBox2_uwagi.TabIndex = 2;
			// 
			// frmPlatnosci
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Khaki;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.textBox2_uwagi);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBox1_kwota);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.listView1_platnosci);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "frmPlatnosci";
			this.Text = "Płatności";
			this.Closed += new System.EventHandler(this.frmPlatnosci_Closed);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
