// Stand-in for FieldSoftware.PrinterCE_NetCF.PrinterCE, the handheld's printer driver (a device).
// Each printed page is appended as text (UTF-8) to the file named by the environment variable
// PRINTERCE_FILE, else to PrinterCE.txt in the program's folder: the texts of a page from top to bottom,
// those on one line joined by a space from left to right, horizontal lines as dashes,
// each page followed by the line "----- strona -----". Only the members that the project calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;

namespace FieldSoftware.PrinterCE_NetCF
{
    public class PrinterCE : IDisposable
    {
        public enum MEASUREMENT_UNITS { INCHES, MILLIMETERS }

        private class Napis
        {
            public double x, y;
            public string tekst;
            public bool kreska;
        }

        private List<Napis> strona = new List<Napis>();
        private string klucz;

        public PrinterCE(string key) { klucz = key; }

        public MEASUREMENT_UNITS ScaleMode { get; set; } = MEASUREMENT_UNITS.INCHES;
        public bool FontBold { get; set; }
        public int FontSize { get; set; } = 10;
        public Color ForeColor { get; set; } = Color.Black;
        public double TextY { get; private set; }

        private double Cal { get { return ScaleMode == MEASUREMENT_UNITS.MILLIMETERS ? 25.4 : 1; } }
        private double Wiersz { get { return FontSize / 72.0 * 1.2 * Cal; } }
        private double Znak { get { return FontSize / 72.0 * 0.5 * Cal; } }

        public double PrPgWidth { get { return 8.0 * Cal; } }
        public double PrPgHeight { get { return 10.5 * Cal; } }

        public bool SelectPrinter(bool showDialog) { return true; }

        public double GetStringWidth(string text) { return text.Length * Znak; }

        public void DrawText(string text) { DrawText(text, 0, TextY); }

        public void DrawText(string text, double x, double y)
        {
            strona.Add(new Napis { x = x, y = y, tekst = text });
            TextY = y + Wiersz;
        }

        // horizontal lines become dashes on a line of their own; other lines are not kept
        public void DrawLine(double x1, double y1, double x2, double y2)
        {
            if (Math.Abs(y2 - y1) > 0.01 * Cal) return;
            int n = (int)Math.Round(Math.Abs(x2 - x1) / Znak);
            strona.Add(new Napis { x = Math.Min(x1, x2), y = y1, tekst = new string('-', Math.Max(n, 1)), kreska = true });
        }

        public void NewPage() { Wydrukuj(); }
        public void EndDoc() { Wydrukuj(); }
        public void ShutDown() { strona.Clear(); }
        public void Dispose() { }

        private void Wydrukuj()
        {
            TextY = 0;
            if (strona.Count == 0) return;
            StringBuilder sb = new StringBuilder();
            Napis wiersz = null; // the first text of the current line
            foreach (Napis n in strona.OrderBy(n => n.y).ThenBy(n => n.kreska ? 0 : 1).ThenBy(n => n.x))
            {
                if (wiersz != null && Math.Abs(n.y - wiersz.y) <= 0.01 * Cal && n.kreska == wiersz.kreska) sb.Append(' ');
                else
                {
                    if (wiersz != null) sb.Append('\n');
                    wiersz = n;
                }
                sb.Append(n.tekst);
            }
            sb.Append("\n----- strona -----\n");
            strona.Clear();
            string plik = Environment.GetEnvironmentVariable("PRINTERCE_FILE");
            if (string.IsNullOrEmpty(plik)) plik = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrinterCE.txt");
            File.AppendAllText(plik, sb.ToString(), new UTF8Encoding(false));
        }
    }
}
