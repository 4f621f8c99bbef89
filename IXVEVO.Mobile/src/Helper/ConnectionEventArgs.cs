/*
 * Carries one connection notification: a device name and a connected, disconnected or unknown
 * state. The parameterless form reports "None" as disconnected, and only derived classes can
 * change either value afterwards.
 */
using System;

namespace IXVEVO.Mobile.Helper
{
    public class ConnectionEventArgs : EventArgs
    {
        /* Enum of various connection State */
        public enum ConnectionState
        {
            Connected,
            Disconnected,
            Unknown
        }

        public ConnectionEventArgs()
        {
            DeviceName = "None";
            State = ConnectionState.Disconnected;
        }

        public ConnectionEventArgs(string deviceName, ConnectionState connectionState)
        {
            DeviceName = deviceName;
            State = connectionState;
        }

        public string DeviceName { get; protected set;}

        public ConnectionState State { get; protected set;}    
    }
}
