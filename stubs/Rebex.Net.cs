// Stand-in for Rebex.Net.Ftp, a paid FTP client library. It hands on to FluentFTP.
// Connect(host) reads the server's greeting on port 21; Login opens the FluentFTP session
// (FluentFTP connects and logs in in one step) and throws on a refused login.
// Only the members that the project calls.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using FluentFTP;

namespace Rebex.Net
{
    public enum FtpState { Disconnected, Connected }

    public enum FtpTransferType { Binary, Ascii }

    public class FtpTransferProgressEventArgs : EventArgs
    {
        private long bajty;
        public FtpTransferProgressEventArgs(long bytesTransfered) { bajty = bytesTransfered; }
        public long BytesTransfered { get { return bajty; } }
    }

    public delegate void FtpTransferProgressEventHandler(object sender, FtpTransferProgressEventArgs e);

    public class Ftp : IDisposable
    {
        private const int Port = 21;
        private string host;
        private FtpClient klient;
        private FtpDataType typ = FtpDataType.Binary;

        public int Timeout { get; set; } = 60000;
        public int AbortTimeout { get; set; } = 60000;
        public bool Passive { get; set; } = true;
        public event FtpTransferProgressEventHandler TransferProgress;

        public FtpState State
        {
            get { return klient != null && klient.IsConnected && klient.IsAuthenticated ? FtpState.Connected : FtpState.Disconnected; }
        }

        // the server's greeting ("220 ..."); throws if nothing answers
        public string Connect(string serverName)
        {
            host = serverName;
            using (TcpClient tcp = new TcpClient())
            {
                IAsyncResult ar = tcp.BeginConnect(host, Port, null, null);
                if (!ar.AsyncWaitHandle.WaitOne(Timeout)) throw new TimeoutException("No answer from " + host + ":" + Port);
                tcp.EndConnect(ar);
                tcp.ReceiveTimeout = Timeout;
                NetworkStream ns = tcp.GetStream();
                StreamReader sr = new StreamReader(ns, Encoding.UTF8);
                StringBuilder powitanie = new StringBuilder();
                string linia;
                do
                {
                    linia = sr.ReadLine();
                    if (linia == null) throw new IOException("The server closed the connection.");
                    powitanie.Append(linia).Append("\r\n");
                } while (linia.Length < 4 || linia[3] != ' ');
                // Unlike Rebex, whose Connect keeps the control connection open for Login to use,
                // this one sends QUIT and closes the socket once it has the greeting. Login then
                // opens a second, separate session through FluentFTP to the stored host.
                byte[] quit = Encoding.ASCII.GetBytes("QUIT\r\n");
                ns.Write(quit, 0, quit.Length);
                return powitanie.ToString();
            }
        }

        public string Login(string userName, string password)
        {
            Zamknij();
            FtpConfig cfg = new FtpConfig();
            cfg.ConnectTimeout = cfg.ReadTimeout = cfg.DataConnectionConnectTimeout = cfg.DataConnectionReadTimeout = Timeout;
            cfg.DataConnectionType = Passive ? FtpDataConnectionType.AutoPassive : FtpDataConnectionType.AutoActive;
            cfg.UploadDataType = cfg.DownloadDataType = typ;
            klient = new FtpClient(host, userName, password, Port, cfg, null);
            try
            {
                klient.Connect();
            }
            catch
            {
                Zamknij();
                throw;
            }
            foreach (FtpReply odp in klient.LastReplies)
                if (odp.Code == "230") return odp.Code + " " + odp.Message;
            return Odpowiedz();
        }

        private string Odpowiedz()
        {
            return klient.LastReply.Code + " " + klient.LastReply.Message;
        }

        public void SetTransferType(FtpTransferType type)
        {
            typ = type == FtpTransferType.Binary ? FtpDataType.Binary : FtpDataType.ASCII;
            if (klient != null) klient.Config.UploadDataType = klient.Config.DownloadDataType = typ;
        }

        public long GetFileLength(string remotePath)
        {
            long dl = klient.GetFileSize(remotePath, -1);
            if (dl < 0) throw new IOException("No such file on the server: " + remotePath);
            return dl;
        }

        public void Flush(int timeout) { }

        public void KeepAlive()
        {
            if (State == FtpState.Connected) klient.Noop(true);
        }

        private void Postep(FtpProgress p)
        {
            if (TransferProgress != null) TransferProgress(this, new FtpTransferProgressEventArgs(p.TransferredBytes));
        }

        // local paths go through FileStream, so MONO_IOMAP maps "folder\name"
        public long GetFile(string remotePath, string localPath)
        {
            FileStream fs = new FileStream(localPath, FileMode.Create, FileAccess.Write);
            try
            {
                if (!klient.DownloadStream(fs, remotePath, 0, Postep, 0)) throw new IOException("Download failed: " + remotePath);
                long dl = fs.Length;
                fs.Close();
                return dl;
            }
            catch
            {
                fs.Close();
                File.Delete(localPath);
                throw;
            }
        }

        public long PutFile(string localPath, string remotePath)
        {
            using (FileStream fs = new FileStream(localPath, FileMode.Open, FileAccess.Read))
            {
                if (klient.UploadStream(fs, remotePath, FtpRemoteExists.Overwrite, false, Postep) != FtpStatus.Success)
                    throw new IOException("Upload failed: " + remotePath);
                return fs.Length;
            }
        }

        public void Rename(string fromPath, string toPath) { klient.Rename(fromPath, toPath); }

        public string Disconnect()
        {
            if (klient == null || !klient.IsConnected) return "";
            klient.Disconnect();
            string odp = Odpowiedz();
            Zamknij();
            return odp;
        }

        private void Zamknij()
        {
            if (klient != null) klient.Dispose();
            klient = null;
        }

        public void Dispose() { Zamknij(); }
    }
}
