/*
 * Shared helpers for the program's tests. Each test first calls NowaBaza, which points frmMain at
 * a new folder and lets it create the database; every later helper goes through the static
 * frmMain.con or reaches private fields and handlers by reflection. Gdy and Odpowiedz react to
 * modal windows from a WinForms timer, so they must be armed before the click that opens the
 * window, and Klik rethrows any failure a Gdy action stored. All of this is static state, which is
 * why parallel test runs are switched off.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using Xunit;
using Zamowienia;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Wspólne kroki testów programu: nowa baza w pustym folderze, SQL, prywatne kontrolki i handlery formularzy
    public static class Pomoc
    {
        public static string NowaBaza()
        {
            string dir = Path.Combine(Path.GetTempPath(), "zam_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The path and the PRINTERCE_FILE variable are set before frmMain is created, so both
            // the new database and the graphic printer output go into this folder.
            frmMain.sciezka = dir;
            Environment.SetEnvironmentVariable("PRINTERCE_FILE", Path.Combine(dir, "PrinterCE.txt"));
            // Creating and disposing frmMain runs its startup, which creates Zamowienia.sdf with
            // one tblSettings row and opens frmMain.con, the connection Sql below depends on.
            new frmMain().Dispose();
            // id_inst 1 matches the rows the tests insert, and com sends thermal printer output to
            // com.txt; OdczytajParametry then reloads these settings.
            Sql("Update tblSettings set id_inst=1,com='" + Path.Combine(dir, "com.txt") + "'");
            frmMain.OdczytajParametry();
            return dir;
        }

        public static void Sql(string polecenie)
        {
            SqlCeCommand cmd = frmMain.con.CreateCommand();
            cmd.CommandText = polecenie;
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        public static object Skalar(string polecenie)
        {
            SqlCeCommand cmd = frmMain.con.CreateCommand();
            cmd.CommandText = polecenie;
            object wynik = cmd.ExecuteScalar();
            cmd.Dispose();
            return wynik;
        }

        public static double Liczba(string polecenie)
        {
            return Convert.ToDouble(Skalar(polecenie));
        }

        public static T Pole<T>(object obiekt, string nazwa)
        {
            // Walks up the base types because GetField with NonPublic does not return private
            // fields declared in a base class; a wrong T throws InvalidCastException.
            for (Type t = obiekt.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(nazwa, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(obiekt);
            }
            throw new MissingFieldException(nazwa);
        }

        private static Exception bladAkcji;

        /// <summary>
        /// Calls the handler with the object itself as sender. After it returns, any failure stored
        /// by a Gdy action is cleared and rethrown, so an assert that fails inside a modal form
        /// fails the test instead of being lost.
        /// </summary>
        public static void Klik(object obiekt, string metoda, EventArgs e = null)
        {
            Wywolaj(obiekt, metoda, e);
            Exception blad = bladAkcji;
            bladAkcji = null;
            if (blad != null) throw blad;
        }

        private static void Wywolaj(object obiekt, string metoda, EventArgs e)
        {
            for (Type t = obiekt.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(metoda, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                // Handlers are expected to take (sender, EventArgs); exceptions thrown by the
                // handler itself come out wrapped in TargetInvocationException.
                if (m != null) { m.Invoke(obiekt, new object[] { obiekt, e ?? EventArgs.Empty }); return; }
            }
            throw new MissingMethodException(metoda);
        }

        // Gdy otworzy się (modalny) formularz typu T, wykonuje na nim akcję użytkownika
        public static void Gdy<T>(Action<T> akcja) where T : Form
        {
            // A WinForms timer ticks inside the nested message loop of ShowDialog, so the action
            // runs while the modal form is open. The timer stops at the first match, so one call
            // handles exactly one form.
            Timer t = new Timer();
            t.Interval = 100;
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f is T && f.Visible)
                    {
                        t.Stop();
                        try { akcja((T)f); }
                        catch (Exception ex) { bladAkcji = ex; f.Close(); }
                        return;
                    }
            };
            t.Start();
        }

        // Odpowiada na okno pytania (MessageBox) przyciskiem o danym wyniku, gdy się pojawi
        public static Timer Odpowiedz(DialogResult odpowiedz)
        {
            // The box is found by its runtime type name, and setting DialogResult closes it with
            // that answer. The caller should stop the returned timer in case no box ever appeared.
            Timer t = new Timer();
            t.Interval = 100;
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f.GetType().Name == "MessageBoxForm") { f.DialogResult = odpowiedz; t.Stop(); return; }
            };
            t.Start();
            return t;
        }

        // Co otrzymała drukarka termiczna (plik portu COM) i co wydrukowała graficzna (plik PrinterCE)
        public static string Com(string dir)
        {
            string plik = Path.Combine(dir, "com.txt");
            // Both methods return an empty string when nothing was printed; the COM file is read
            // as windows-1250 and the PrinterCE file with the default encoding.
            return File.Exists(plik) ? File.ReadAllText(plik, Encoding.GetEncoding("windows-1250")) : "";
        }

        public static string Drukarka(string dir)
        {
            string plik = Path.Combine(dir, "PrinterCE.txt");
            return File.Exists(plik) ? File.ReadAllText(plik) : "";
        }

        public static ListViewItem Wiersz(ListView lista, string tekst)
        {
            // SubItems includes the item's own text, so a match in the first column counts;
            // returns null when no cell equals tekst exactly.
            foreach (ListViewItem lv in lista.Items)
                foreach (ListViewItem.ListViewSubItem si in lv.SubItems)
                    if (si.Text == tekst) return lv;
            return null;
        }
    }
}
