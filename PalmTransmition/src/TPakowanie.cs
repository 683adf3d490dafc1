#region USING
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
#endregion

namespace PalmTransmition
{
	/// <summary>
	/// Klasa obsługująca pakowanie i rozpakowwywanie plików
	/// </summary>
	public class TPakowanie
	{
		/// <summary>
		/// Definiuje metode do obsługi zdarzenia sygnalizującego wystąpienia błędu zipowania.
		/// </summary>
		public delegate void DZipError(object Sender,string Message);

		/// <summary>
		/// Wywoływane w przypadku wystąpienia błędu podczas pakowania danych
		/// </summary>
		public event DZipError OnZipError;
		/// <summary>
		/// Wywoływane w przypadku wystąpienia błędu podczas rozpakowywania
		/// </summary>
		public event DZipError OnUnzipError;
		/// <summary>
		/// Stopień kompresji plików od 0(brak) do 9(max). Wartość domyślna: 9
		/// </summary>
		public int Compression;

        public TPakowanie()
		{
            this.Compression = 9;
		}

		#region Public functions: Spakuj(), Rozpakuj()
		/// <summary>
		/// Pakowanie plików.
		/// </summary>
		/// <param name="srcFilesNames">Lista nazw plików do spakowania</param>
		/// <param name="dstFileName">Nazwa spakowanego pliku</param>
		public bool Spakuj(MyStringCollection srcFilesNames, string dstFileName)
		{
			try
			{
				Crc32 objCrc32=new Crc32();
				using(ZipOutputStream strmZipOutputStream=new ZipOutputStream(File.Create(dstFileName)))
				{
					#region Uporządkowanie stopnia kompersji
					// The clamped value is written back into Compression, so an out-of-range
					// setting stays corrected for later calls.
					if(Compression>9) Compression=9;
					else if(Compression<0) Compression=0;
					strmZipOutputStream.SetLevel(Compression);
					#endregion
					foreach(string str in srcFilesNames)
					{
						FileStream file=File.OpenRead(str);		//Odczyt
						byte[] Dane=new byte[file.Length];		//Bufor
						file.Read(Dane,0,Dane.Length);			//Przeniesienie danych do bufora
						// Only the file name is kept. Two sources with the same name in different
						// folders become two entries with one name.
						ZipEntry entry=new ZipEntry(Path.GetFileName(str));
						entry.DateTime=DateTime.Now;
						entry.Size=file.Length;
						file.Close();							
						// Size and Crc are set before PutNextEntry, so the entry is written with
						// both already known.
						objCrc32.Reset();						
						objCrc32.Update(Dane);
						entry.Crc=objCrc32.Value;
						strmZipOutputStream.PutNextEntry(entry);
						strmZipOutputStream.Write(Dane,0,Dane.Length);
					}
					strmZipOutputStream.Finish();
					strmZipOutputStream.Close();
				}
				return true;
			}
			catch(Exception ex)
			{
				if(OnZipError!=null)
					OnZipError(this,ex.Message);
			}
			return false;
		}

		/// <summary>
		/// Rozpakowywanie plików.
		/// </summary>
		/// <param name="srcFileName">Nazwa spakowanego pliku</param>
		/// <param name="dstFolderName">Nazwa docelowego folderu</param>
		public bool Rozpakuj(string srcFileName,string dstFolderName)
		{
			try
			{
				using(ZipInputStream strmZipInputStream=new ZipInputStream(File.OpenRead(srcFileName)))
				{
					if(!Directory.Exists(dstFolderName))
						Directory.CreateDirectory(dstFolderName);
					ZipEntry entry;
					// Entries with an empty name and directory entries are skipped. Their folders
					// are created from each file's parent path below.
					while((entry=strmZipInputStream.GetNextEntry())!=null)
						if (entry.Name!=String.Empty && !entry.IsDirectory)
						{
							// A bad name throws instead of being skipped, so one such entry ends
							// the whole extraction through OnUnzipError. Files written before it
							// stay on disk.
							if(!NazwaWewnatrzFolderu(entry.Name))
								throw new IOException("Nieprawidłowa nazwa pliku w archiwum: "+entry.Name);
							Directory.CreateDirectory(Path.GetDirectoryName(dstFolderName+@"\"+entry.Name));
							using(FileStream streamWriter=File.Create(dstFolderName+@"\"+entry.Name))
							{
								int size=2048;
								byte[] data=new byte[2048];
								while(true)
								{
									// Read returns 0 at the end of the current entry, which ends
									// the copy for this file.
									size=strmZipInputStream.Read(data,0,data.Length);
									if(size>0)
										streamWriter.Write(data,0,size);
									else
										break;
								}
								streamWriter.Close();
							}
						}
					strmZipInputStream.Close();
				}
				return true;
			}
			catch(Exception ex)
			{
				if(OnUnzipError!=null)
					OnUnzipError(this,ex.Message);
			}
			return false;
		}
		#endregion

		/// <summary>
		/// Rejects entry names that could land outside dstFolderName: rooted paths, any name with a
		/// colon, and any segment that trims to two or more dots. "dane/../x.txt" and "a/ ... /b"
		/// fail; "dane/./x.txt" passes, because a single dot is allowed.
		/// </summary>
		private static bool NazwaWewnatrzFolderu(string name)
		{
			if(Path.IsPathRooted(name) || name.IndexOf(':')>=0)
				return false;
			foreach(string part in name.Split('/', '\\'))
			{
				string p=part.Trim();
				if(p.Length>=2 && p.TrimEnd('.').Length==0)
					return false;
			}
			return true;
		}
	}
}
