/*
 * Runs the transmission form in four modes, against a real FTP server or the database folder. Mode
 * 0 downloads zipped SQL from the server, mode 1 uploads orders as a zam*.zam file, mode 2 reads
 * zips left in the folder, and mode 3 writes zamowienia.zip there. Test data is packed with the
 * same TPakowanie the program uses, and results are checked in the database, in the uploaded file
 * or in the form's text box. After a successful send the sent rows carry flaga 2; with a wrong
 * password they keep flaga 1.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using PalmTransmition;
using Xunit;
using Zamowienia;
using static Tests.Pomoc;

namespace Tests
{
    // Serwer FTP biura (pyftpdlib) na 127.0.0.1:21 z własnym folderem, zatrzymywany po teście
    public class SerwerFtp : IDisposable
    {
        /// <summary>
        /// Each server instance gets a fresh root folder; tests drop zips into it and read uploads
        /// from it.
        /// </summary>
        public string Folder = Path.Combine(Path.GetTempPath(), "ftp_" + Guid.NewGuid().ToString("N"));
        private Process p;

        public SerwerFtp()
        {
            Directory.CreateDirectory(Folder);
            // The -w switch lets clients upload, and the account's password is the one Ustawienia
            // uses by default.
            p = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "-m pyftpdlib -i 127.0.0.1 -p 21 -u jannowak -P haslo -d " + Folder + " -w") { UseShellExecute = false });
            // Polls the port up to 100 times, 100 ms apart (about 10 s). On success the
            // constructor returns; otherwise the process is killed and a TimeoutException is
            // thrown.
            for (int i = 0; i < 100; i++)
            {
                try { new TcpClient("127.0.0.1", 21).Close(); return; }
                catch (SocketException) { System.Threading.Thread.Sleep(100); }
            }
            Dispose();
            throw new TimeoutException("Serwer FTP nie wystartował");
        }

        public void Dispose()
        {
            // Kills the server if it is still running and waits for it to exit, so the next test
            // can bind port 21 again.
            if (!p.HasExited) p.Kill();
            p.WaitForExit();
        }
    }

    public class TransmisjaTests
    {
        /// <summary>
        /// Points the program at the local server. The default password matches the server's, and
        /// any other value makes the login fail.
        /// </summary>
        private static string Ustawienia(string haslo = "haslo")
        {
            string dir = NowaBaza();
            Sql("Update tblSettings set ip='127.0.0.1', handlo='Jan Nowak', haslo='" + haslo + "'");
            return dir;
        }

        // zip biura: plik <tabela>.out z poleceniami Insert, spakowany jako <nazwa>.zip do folderu
        private static void Zip(string folder, string nazwa, string tabela, params string[] linie)
        {
            string tmp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tmp);
            // The .out file is written with Encoding.Default, and the Polish names must come back
            // unchanged after loading.
            File.WriteAllLines(Path.Combine(tmp, tabela + ".out"), linie, Encoding.Default);
            MyStringCollection pliki = new MyStringCollection();
            pliki.Add(Path.Combine(tmp, tabela + ".out"));
            Assert.True(new TPakowanie().Spakuj(pliki, Path.Combine(folder, nazwa + ".zip")));
        }

        private static void Zamowienie()
        {
            // Order 5 has flaga 1 and one position, 2 × 6.25 = 12.5; flaga 2 after a run shows
            // that the order was sent.
            Sql("Insert into zamowienia(id,id_inst,numer_zam,data_zamowienia,symbol_ktr,wartosc,flaga,forma_dok) Values(5,1,'ZAM/5','2024-03-01 10:00:00','K1',12.5,1,0)");
            Sql("Insert into zamowienia_skl(id,id_inst,id_zamowienia,id_zamowienia_inst,symbol_art,ilosc,cena,vat,upust,flaga) Values(1,1,5,1,'T1',2,6.25,23,0,1)");
        }

        // tryby 2 i 3 ruszają same na timerze, jak po wyborze z menu frmMain
        private static void Pokaz(Form f)
        {
            // Modes 2 and 3 finish and close the form on their own. The 30 s timer closes it only
            // if they never do, so ShowDialog cannot hang the test.
            Timer awaryjny = new Timer();
            awaryjny.Interval = 30000;
            awaryjny.Tick += (s, e) => { awaryjny.Stop(); f.Close(); };
            awaryjny.Start();
            f.ShowDialog();
            awaryjny.Stop();
            f.Dispose();
        }

        [Fact]
        public void PobieranieZastepujeKontrahentowITowaryIPomijaOdznaczone()
        {
            Ustawienia();
            Sql("Insert into kontrah(symbol,skrot) Values('STARY','Stary')");
            Sql("Insert into towary(symbol,nazwa1) Values('T0','Stary towar')");
            using (SerwerFtp ftp = new SerwerFtp())
            {
                Zip(ftp.Folder, "kontrah", "kontrah", "Insert into kontrah(symbol,skrot,nazwa1) Values('K1','Łąka','Łąka sp.')",
                    "Insert into kontrah(symbol,skrot,nazwa1) Values('K2','Beta','Beta')");
                Zip(ftp.Folder, "towary", "towary", "Insert into towary(symbol,nazwa1,cena) Values('T1','Mąka',3.5)");
                Zip(ftp.Folder, "platnosci", "platnosci", "Insert into platnosci(symbol_ktr,numer,kwota) Values('K1','F/1',10)");
                frmTransmisja f = new frmTransmisja(0);
                // Unchecking checkBox5 skips payments: platnosci stays empty even though a zip for
                // it is on the server.
                Pole<CheckBox>(f, "checkBox5").Checked = false;
                Klik(f, "menuItem1_Click");
                Assert.Contains("Wczytywanie kontrahentów", Pole<TextBox>(f, "textBox1").Text);
            }
            // The STARY and T0 rows are gone, which shows that downloading replaces these tables
            // rather than adding to them.
            Assert.Equal("K1,K2", Skalar("select group_concat(symbol) from (select symbol from kontrah order by symbol)"));
            Assert.Equal("Łąka sp.", Skalar("select nazwa1 from kontrah where symbol='K1'"));
            Assert.Equal("Mąka", Skalar("select group_concat(nazwa1) from towary"));
            Assert.Equal(0, Liczba("select count(*) from platnosci"));
        }

        [Fact]
        public void WysylanieKladzieZamNaSerwerIZaznaczaZamowienie()
        {
            Ustawienia();
            Zamowienie();
            using (SerwerFtp ftp = new SerwerFtp())
            {
                Klik(new frmTransmisja(1), "menuItem1_Click");
                // Exactly one zam*.zam file must arrive; it is a zip holding zamowienia.in and
                // zamowienia_skl.in in windows-1250.
                string[] zam = Directory.GetFiles(ftp.Folder, "zam*.zam");
                Assert.Single(zam);
                string dst = Path.Combine(ftp.Folder, "rozpakowane");
                Directory.CreateDirectory(dst);
                Assert.True(new TPakowanie().Rozpakuj(zam[0], dst));
                Assert.Contains("Insert into zamowienia(", File.ReadAllText(Path.Combine(dst, "zamowienia.in"), Encoding.GetEncoding("windows-1250")));
                Assert.Contains("'T1'", File.ReadAllText(Path.Combine(dst, "zamowienia_skl.in"), Encoding.GetEncoding("windows-1250")));
            }
            Assert.Equal(2, Liczba("select flaga from zamowienia where id=5"));
        }

        [Fact]
        public void PobieranieZPlikowWczytujeZipZFolderu()
        {
            string dir = Ustawienia();
            Zip(dir, "kontrah", "kontrah", "Insert into kontrah(symbol,skrot) Values('K7','Siódmy')");
            Pokaz(new frmTransmisja(2));
            Assert.Equal("Siódmy", Skalar("select skrot from kontrah where symbol='K7'"));
        }

        [Fact]
        public void WysylanieDoPlikowZostawiaZipIZaznaczaZamowienie()
        {
            string dir = Ustawienia();
            Zamowienie();
            // A task row and a cash-signature row with flaga 1 are added so the test can check
            // that mode 3 also sets them to 2.
            Sql("Insert into zadania(id,id_inst,symbol_akw,status,opis_z,flaga) Values(1,1,'A1',1,'Telefon',1)");
            Sql("Insert into kasa_podpis(id,id_inst,flaga) Values(1,1,1)");
            Pokaz(new frmTransmisja(3));
            Assert.True(File.Exists(Path.Combine(dir, "zamowienia.zip")));
            Assert.Equal(2, Liczba("select flaga from zamowienia where id=5"));
            Assert.Equal(2, Liczba("select flaga from zadania"));
            Assert.Equal(2, Liczba("select flaga from kasa_podpis"));
        }

        [Fact]
        public void WysylanieZBlednymHaslemNieZaznaczaZamowienia()
        {
            Ustawienia("zle");
            Zamowienie();
            using (SerwerFtp ftp = new SerwerFtp())
            {
                frmTransmisja f = new frmTransmisja(1);
                Klik(f, "menuItem1_Click");
                // The form reports the failed login in textBox1, and the order keeps flaga 1, so
                // it is still queued to be sent.
                Assert.Contains("Błąd połączenia z serwerm", Pole<TextBox>(f, "textBox1").Text);
            }
            Assert.Equal(1, Liczba("select flaga from zamowienia where id=5"));
        }
    }
}
