// Stand-in for Photon.Pun.MonoBehaviourPunCallbacks (PUN 2): a behaviour that receives PhotonNetwork's
// callbacks while it is enabled (it registers in OnEnable and unregisters in OnDisable).
using System.Collections.Generic;
using UnityEngine;

namespace Photon.Pun
{
    public class MonoBehaviourPunCallbacks : MonoBehaviour
    {
        internal static readonly List<MonoBehaviourPunCallbacks> targets = new List<MonoBehaviourPunCallbacks>();

        public virtual void OnEnable()
        {
            if (!targets.Contains(this))
                targets.Add(this);
        }

        public virtual void OnDisable()
        {
            targets.Remove(this);
        }

        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnCreateRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnPlayerEnteredRoom(Realtime.Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Realtime.Player otherPlayer) { }
    }
}
