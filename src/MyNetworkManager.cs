/*
 * Starts a networked game as host or client with Unity's legacy networking, records the chosen
 * role under the PlayerPrefs key ClientType, then loads the Play scene. It also stores a host
 * Player for other code to query and offers ExitGame to stop whichever of server and client is
 * running.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class MyNetworkManager : NetworkBehaviour
{
    NetworkClient myClient;
    public Player _host;
    bool syncReq;

    /// <summary>
    /// Checks the server and the client separately, so a host, which runs both, has both stopped.
    /// </summary>
    public static void ExitGame()
    {
        if (NetworkServer.active)
        {
            NetworkManager.singleton.StopServer();
        }
        if (NetworkClient.active)
        {
            NetworkManager.singleton.StopClient();
        }
    }

    public void Start_AsHost()
    {    
        LaunchServer();

        NetworkClient myClient = NetworkManager.singleton.StartHost();
        SetupClient(myClient);
        PlayerPrefs.SetString("ClientType", "Host");
        PlayerPrefs.Save();
        SceneManager.LoadScene("Play");
    }

    // This is when game is set by a client
    public void Start_AsClient()
    {
        NetworkClient myClient = NetworkManager.singleton.StartClient();
        SetupClient(myClient);
        PlayerPrefs.SetString("ClientType", "Client");
        PlayerPrefs.Save();
        SceneManager.LoadScene("Play");
    }

    void LaunchServer()
    {
        Network.incomingPassword = "password";
        // NAT punch-through is requested only when the machine has no public address; the server
        // accepts 32 connections on port 25000.
        bool useNat = !Network.HavePublicAddress();
        Network.InitializeServer(32, 25000, useNat);
    }

    public bool onSyncRequest()
    {
        // Flips the flag and returns its new value, so starting from false the calls return true,
        // false, true in turn.
        if (syncReq)
            syncReq = false;
        else
            syncReq = true;

        return syncReq;
    }

    public void setHost(Player host) {
        _host = host;
    }

    public Player getHost() {
        return _host;
    }

    public bool isHostExists() {
        // Returns true when a host has been set.
        return (_host != null);
    }

    void SetupClient(NetworkClient client)
    {
        // StartHost and StartClient hand back a client that is already connecting.
        if (!NetworkClient.active)
            client.Connect(client.serverIp, client.serverPort);
    }
}
