// Stand-in for OpenNETCF.Net.ConnectionManager, the handheld's dial-up/GPRS connection manager (a device).
// Its destinations are this machine's network interfaces; the network here is already up,
// so connecting succeeds at once and raises the events. Only the members that the project calls.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace OpenNETCF.Net
{
    public enum ConnectionState { Disconnected, Connected }

    public class DestinationInfo
    {
        public string description;
        public Guid guid;

        public DestinationInfo(string _description)
        {
            description = _description;
            // MD5 gives 16 bytes, which is the size of a Guid, so each interface name always maps
            // to the same GUID. On a device, destination GUIDs come from the connection manager's
            // own destination list, not from a hash.
            guid = new Guid(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(_description)));
        }

        public string Description { get { return description; } }
        public Guid Guid { get { return guid; } }
    }

    public class DestinationInfoCollection : List<DestinationInfo>
    {
    }

    public class ConnectionManager
    {
        public event EventHandler Connected;
        public event EventHandler ConnectionFailed;
        public event EventHandler Disconnected;
        public event EventHandler ConnectionStateChanged;

        private ConnectionState state = ConnectionState.Disconnected;
        public ConnectionState State { get { return state; } }

        public DestinationInfoCollection EnumDestinations()
        {
            DestinationInfoCollection lista = new DestinationInfoCollection();
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                lista.Add(new DestinationInfo(ni.Name));
            return lista;
        }

        public void Connect()
        {
            UstawStan(ConnectionState.Connected);
        }

        public void Connect(Guid destination)
        {
            foreach (DestinationInfo di in EnumDestinations())
                if (di.guid == destination)
                {
                    Connect();
                    return;
                }
            if (ConnectionFailed != null) ConnectionFailed(this, EventArgs.Empty);
        }

        public void Disconnect()
        {
            UstawStan(ConnectionState.Disconnected);
        }

        private void UstawStan(ConnectionState nowy)
        {
            state = nowy;
            if (ConnectionStateChanged != null) ConnectionStateChanged(this, EventArgs.Empty);
            EventHandler h = nowy == ConnectionState.Connected ? Connected : Disconnected;
            if (h != null) h(this, EventArgs.Empty);
        }
    }
}
