/*
 * Checks the TPakowanie zip helper and the TWAN connection wrapper directly, without a database.
 * Packing and unpacking must round-trip file contents, unpacking must recreate entry subfolders
 * and refuse names that lead outside the target folder, and both operations report failures
 * through their error events and a false result.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using PalmTransmition;
using Xunit;

namespace Tests
{
    public class PalmTransmitionTests
    {
        /// <summary>
        /// Each call returns a new empty folder under the temp path, so tests never see each
        /// other's files.
        /// </summary>
        private static string NowyFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pt_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void SpakujIRozpakujOddajaPlikiBajtWBajt()
        {
            string src = NowyFolder(), dst = NowyFolder();
            byte[] a = new byte[5000];
            // A fixed seed produces the same 5000 bytes on every run, so a failure can be
            // reproduced.
            new Random(1).NextBytes(a);
            File.WriteAllBytes(Path.Combine(src, "a.bin"), a);
            File.WriteAllText(Path.Combine(src, "kontrah.out"), "Insert into kontrah(symbol) Values('K1')");
            MyStringCollection pliki = new MyStringCollection();
            pliki.Add(Path.Combine(src, "a.bin"));
            pliki.Add(Path.Combine(src, "kontrah.out"));
            TPakowanie pak = new TPakowanie();
            Assert.True(pak.Spakuj(pliki, Path.Combine(src, "x.zip")));
            Assert.True(pak.Rozpakuj(Path.Combine(src, "x.zip"), dst));
            Assert.Equal(a, File.ReadAllBytes(Path.Combine(dst, "a.bin")));
            Assert.Equal("Insert into kontrah(symbol) Values('K1')", File.ReadAllText(Path.Combine(dst, "kontrah.out")));
        }

        [Fact]
        public void RozpakujTworzyPodfolderyIPomijaWpisyFolderow()
        {
            string src = NowyFolder(), dst = NowyFolder();
            string zip = Path.Combine(src, "podfoldery.zip");
            using (ZipOutputStream zs = new ZipOutputStream(File.Create(zip)))
            {
                // A folder entry with no data comes first; unpacking must skip it and still create
                // dane for the file entry.
                zs.PutNextEntry(new ZipEntry("dane/"));
                zs.PutNextEntry(new ZipEntry("dane/kontrah.out"));
                zs.Write(new byte[] { 1, 2, 3 }, 0, 3);
            }
            TPakowanie pak = new TPakowanie();
            Assert.True(pak.Rozpakuj(zip, dst));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(dst, "dane", "kontrah.out")));
        }

        [Fact]
        public void RozpakujOdrzucaNazweWychodzacaZFolderu()
        {
            // The target is a not-yet-created subfolder "in", so an entry named ..\x would land in
            // its parent, which is where the last assert looks.
            string src = NowyFolder(), dst = Path.Combine(NowyFolder(), "in");
            string zip = Path.Combine(src, "zly.zip");
            using (ZipOutputStream zs = new ZipOutputStream(File.Create(zip)))
            {
                zs.PutNextEntry(new ZipEntry("..\\x"));
                zs.Write(new byte[] { 1, 2, 3 }, 0, 3);
            }
            TPakowanie pak = new TPakowanie();
            string blad = null;
            pak.OnUnzipError += (s, m) => blad = m;
            // Rozpakuj must return false and raise OnUnzipError with a message rather than throw.
            Assert.False(pak.Rozpakuj(zip, dst));
            Assert.NotNull(blad);
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(dst), "x")));
        }

        [Fact]
        public void SpakujBrakujacegoPlikuZglaszaBlad()
        {
            string src = NowyFolder();
            MyStringCollection pliki = new MyStringCollection();
            pliki.Add(Path.Combine(src, "nie_ma.txt"));
            TPakowanie pak = new TPakowanie();
            string blad = null;
            pak.OnZipError += (s, m) => blad = m;
            // A missing input file makes Spakuj return false and report through OnZipError.
            Assert.False(pak.Spakuj(pliki, Path.Combine(src, "x.zip")));
            Assert.NotNull(blad);
        }

        [Fact]
        public void TwanListujeLaczyIRozlacza()
        {
            TWAN wan = new TWAN();
            // Needs at least one configured connection; the first name is used, and each event
            // must fire exactly once.
            MyStringCollection nazwy = wan.GetConnectionsNames();
            Assert.True(nazwy.Count > 0);
            int polaczono = 0, rozlaczono = 0;
            wan.OnConnected += s => polaczono++;
            wan.OnDisconnected += s => rozlaczono++;
            wan.Connect(nazwy.Item(0));
            Assert.Equal(1, polaczono);
            Assert.Equal("Connected", wan.GetConnectionState());
            wan.Disconnect();
            Assert.Equal(1, rozlaczono);
        }
    }
}
