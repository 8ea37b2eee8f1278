// Stand-in for the Mirror networking library, which cannot be had here: host mode, commands run at once.
using System.Linq;
using UnityEngine;

namespace Mirror;

public class NetworkBehaviour : MonoBehaviour
{
    public bool isLocalPlayer;                  // set by the host for the player this client owns

    public virtual void OnStartServer() { }
}

public static class NetworkServer
{
    public static void Spawn(GameObject obj)
    {
        foreach (var behaviour in obj.components.OfType<NetworkBehaviour>()) behaviour.OnStartServer();
    }

    public static void Destroy(GameObject obj) => UnityEngine.Object.Destroy(obj);
}

public class CommandAttribute : System.Attribute { }
public class ServerAttribute : System.Attribute { }
public class ServerCallbackAttribute : System.Attribute { }
