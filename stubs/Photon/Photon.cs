// Stand-in for Photon networking, PUN classic (not Photon's code): one offline client that is the
// master and owns what it makes. Nothing is sent; a stream only keeps its values in order.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Photon
{
    public class PunBehaviour : MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}

public class PhotonView : Component
{
    public bool isMine = true;
}

public static class PhotonNetwork
{
    public static bool isMasterClient = true;
    public static double time => Time.time;

    /// <summary>Clones the scene's inactive root object of that name, the prefab Unity loads from Resources.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        var prefab = Player.Objects.First(o => o.name == prefabName && !o.activeSelf && o.transform.parent == null);
        return Object.Instantiate(prefab, position, rotation);
    }

    public static void Destroy(GameObject targetGo) => Object.Destroy(targetGo);
}

public struct PhotonMessageInfo
{
    public readonly double timestamp;
    public PhotonMessageInfo(double timestamp) { this.timestamp = timestamp; }
}

public class PhotonStream
{
    readonly List<object> values;
    int read;
    public readonly bool isWriting;

    public PhotonStream(bool isWriting, object[] incoming)
    {
        this.isWriting = isWriting;
        values = new List<object>(incoming ?? new object[0]);
    }

    public void SendNext(object obj) => values.Add(obj);
    public object ReceiveNext() => values[read++];
    public object[] ToArray() => values.ToArray();
}

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
