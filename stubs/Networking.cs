// Stand-in for Unity's networking here, not the engine: it keeps the flags and the address and port
// a client connects to; nothing leaves the machine. A server's port is listened on once, and a client
// connects once.
using System;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>The legacy server: the stand-in opens nothing, so starting it does nothing.</summary>
    public static class Network
    {
        public static string incomingPassword;

        /// <summary>The stand-in opens nothing to the outside, so it never has a public address.</summary>
        public static bool HavePublicAddress()
        {
            return false;
        }

        public static void InitializeServer(int connections, int listenPort, bool useNat)
        {
        }
    }
}

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
    }

    public static class NetworkServer
    {
        public static bool active;
    }

    public class NetworkClient
    {
        public static bool active;
        public string serverIp;
        public int serverPort;

        public void Connect(string serverIp, int serverPort)
        {
            if (this.serverIp != null)
            {
                throw new InvalidOperationException("The client is already connecting.");
            }
            this.serverIp = serverIp;
            this.serverPort = serverPort;
            active = true;
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public NetworkClient client;

        void Awake()
        {
            singleton = this;
        }

        /// <summary>False when a server is listening on the port already.</summary>
        public bool StartServer()
        {
            if (NetworkServer.active)
            {
                return false;
            }
            NetworkServer.active = true;
            return true;
        }

        /// <summary>A server with a local client, or null when the server can't start.</summary>
        public NetworkClient StartHost()
        {
            return StartServer() ? StartClient() : null;
        }

        public NetworkClient StartClient()
        {
            client = new NetworkClient();
            client.Connect(networkAddress, networkPort);
            return client;
        }

        public void StopServer()
        {
            NetworkServer.active = false;
        }

        public void StopClient()
        {
            NetworkClient.active = false;
        }
    }
}
