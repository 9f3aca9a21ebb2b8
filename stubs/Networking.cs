// Stand-in for Unity's networking here, not the engine: it keeps the flags and the address and port
// a client connects to; nothing leaves the machine.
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

        public bool StartServer()
        {
            return NetworkServer.active = true;
        }

        /// <summary>A server with a local client.</summary>
        public NetworkClient StartHost()
        {
            StartServer();
            return StartClient();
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
