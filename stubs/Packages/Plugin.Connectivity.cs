// Stand-in for the Xam.Plugin.Connectivity package (CrossConnectivity: is the phone online, and
// an event when that changes). Connected unless told otherwise: a host sets IsConnected, which
// raises ConnectivityChanged when the value changes, and ConnectionTypes.
using System;
using System.Collections.Generic;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public enum ConnectionType { Cellular, WiFi }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }

    public class ConnectivityImplementation
    {
        bool isConnected = true;

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>The kinds of the connection: ALDEFEN_CONNECTION (Cellular or WiFi), else WiFi.</summary>
        public IEnumerable<ConnectionType> ConnectionTypes { get; set; } =
            new[] { (ConnectionType)Enum.Parse(typeof(ConnectionType), Environment.GetEnvironmentVariable("ALDEFEN_CONNECTION") ?? "WiFi", true) };

        public bool IsConnected
        {
            get { return isConnected; }
            set
            {
                if (value == isConnected)
                    return;
                isConnected = value;
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = value });
            }
        }
    }
}
