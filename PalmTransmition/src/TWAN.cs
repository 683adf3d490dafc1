#region USING
using System;
using OpenNETCF.Net;
#endregion

namespace PalmTransmition
{
	/// <summary>
	/// Klasa obsługująca połączenia sieciowe
	/// </summary>
	public class TWAN
	{
		private ConnectionManager Connection;

		/// <summary>
		/// Wywoływane w przypadku nawiązania połączenia(PODŁĄCZZONO)
		/// </summary>
		public event DConnectionEvent OnConnected;
		/// <summary>
		/// Wywoływane w przypadku odłączenia(ROZŁĄCZONO)
		/// </summary>
		public event DConnectionEvent OnDisconnected;
		/// <summary>
		/// Wywoływane w przypadku niepowodzenia podczas nawiązywania połącznia(PRÓBA POŁĄCZENIA NIEUDANA)
		/// </summary>
		public event DConnectionEvent OnConnectionFailed;
		/// <summary>
		/// Wywoływane w przypadku zmiany aktualnego stanu połączenia
		/// </summary>
		public event DConnectionEvent OnConnectionStateChanged;

		#region constructor TWAN()
		/// <summary>
		/// Konstruktor domyślny. Tworzy instancje klasy zarządzającej połączeniamii
		/// </summary>
		public TWAN()
		{
			// The four manager events are wired once, here. Each handler forwards with this as the
			// sender, and only when someone has subscribed.
			Connection=new ConnectionManager();
			Connection.Connected+=new EventHandler(Connection_Connected);
			Connection.ConnectionFailed+=new EventHandler(Connection_ConnectionFailed);
			Connection.Disconnected+=new EventHandler(Connection_Disconnected);
			Connection.ConnectionStateChanged+=new EventHandler(Connection_ConnectionStateChanged);
		}
		#endregion

		#region Public functions GetConnectionsNames(), Connect(string Name), GetConnectionState(), Disconnect()
		/// <summary>
		/// Zwraca wszystkie dostępne połączenia
		/// </summary>
		public MyStringCollection GetConnectionsNames()
		{
			MyStringCollection lista=new MyStringCollection();
			foreach(DestinationInfo DI in Connection.EnumDestinations())
				lista.Add(DI.description);
			return lista;
		}
		/// <summary>
		/// Nawiązuje połączenie o otrzymanej nazwie
		/// </summary>
		/// <param name="Name">Nazwa połączenia</param>
		public void Connect(string Name)
		{ 
			try
			{
				// Destinations are matched by description using string.CompareTo, which is
				// culture-sensitive. Only the first match is connected. If no description matches,
				// nothing happens and no event is raised.
				foreach(DestinationInfo DI in Connection.EnumDestinations())
					if(DI.description.CompareTo(Name)==0)
					{ 				
						Connection.Connect(DI.guid);
						break;
					}
			}
			catch(Exception)
			{
				// Errors from enumerating or connecting are not rethrown. They surface only
				// through OnConnectionFailed, the same event the manager raises when a connection
				// attempt fails on its own.
				if(OnConnectionFailed!=null)
					OnConnectionFailed(this);
			}
		}
		/// <summary>
		/// Zwraca aktualny stan połączenia
		/// </summary>
		public string GetConnectionState()
		{
			// Returns the state as its ToString text, so callers compare names, not enum values.
			return Connection.State.ToString();
		}
		/// <summary>
		/// Rozłącza połączenie
		/// </summary>
		public void Disconnect()
		{
			// Connection is assigned only in the constructor.
			if(Connection!=null)
				Connection.Disconnect();
	   
		}
		#endregion

		#region SourceCode events
		private void Connection_Connected(object sender, EventArgs e)
		{
			if(OnConnected!=null)
				OnConnected(this);
		}

		private void Connection_ConnectionFailed(object sender, EventArgs e)
		{
			if(OnConnectionFailed!=null)
				OnConnectionFailed(this);
		}

		private void Connection_Disconnected(object sender, EventArgs e)
		{
			if(OnDisconnected!=null)
				OnDisconnected(this);
		}

		private void Connection_ConnectionStateChanged(object sender, EventArgs e)
		{
			if(OnConnectionStateChanged!=null)
				OnConnectionStateChanged(this);
		}

		#endregion
	}
}
