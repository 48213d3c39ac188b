// Stand-in for the Photon Unity Networking plug-in's networked objects (PhotonView, [PunRPC], PhotonTargets,
// Photon.MonoBehaviour, PhotonTransformView, PhotonStream, PhotonMessageInfo). A view's id tells its owner:
// ids from n*1000 up belong to the player with ID n, ids under 1000 to the room (its master client). An RPC
// goes through the room service to the views with the same id on the clients that the target names, and calls
// there the methods of that name marked [PunRPC] on the view's object.
using System;
using System.Linq;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public enum PhotonTargets
{
    /// <summary>Runs here at once, and on the others through the service.</summary>
    All,
    MasterClient,
    /// <summary>As All; players who join later get it too.</summary>
    AllBuffered,
    OthersBuffered,
    /// <summary>Runs everywhere, here too, in the order the service hands it on.</summary>
    AllViaServer,
    AllBufferedViaServer,
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;

    public PhotonPlayer owner
    {
        get
        {
            Room room = PhotonNetwork.room;
            return room == null ? null : room.Players.FirstOrDefault(p => p.ID == viewID / PhotonNetwork.MAX_VIEW_IDS);
        }
    }

    public bool isMine
    {
        get
        {
            int ownerId = viewID / PhotonNetwork.MAX_VIEW_IDS;
            return ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID;
        }
    }

    public static PhotonView Find(int viewID)
    {
        return PhotonNetwork.Client.Views().FirstOrDefault(v => v.viewID == viewID);
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.Client.SendRpc(this, methodName, target, parameters ?? new object[0]);
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}

/// <summary>Smooths a networked object's movement; the game removes it where it moves objects itself.</summary>
public class PhotonTransformView : UnityEngine.MonoBehaviour
{
}

/// <summary>What IPunObservable writes to or reads from; nothing in the game observes a view.</summary>
public class PhotonStream
{
}

public class PhotonMessageInfo
{
}
