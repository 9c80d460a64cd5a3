// Stand-in for Photon.Pun.PhotonView (PUN 2): the network identity of an object. RPC runs the named
// [PunRPC] method on this client for the targets that include it; nothing reaches other clients,
// since there are none in one process.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Photon.Pun
{
    public class PhotonView : MonoBehaviour
    {
        int viewID;
        Realtime.Player owner;

        public int ViewID
        {
            get { return viewID; }
        }

        /// <summary>Owned by the player who instantiated it; a scene object (no owner) by the master client.</summary>
        public bool IsMine
        {
            get { return owner != null ? owner.isLocal : PhotonNetwork.IsMasterClient; }
        }

        internal void Assign(int id, Realtime.Player player)
        {
            viewID = id;
            owner = player;
        }

        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            if (parameters == null)
                parameters = new object[0];
            // AllBufferedViaServer runs here at once and is not buffered; PUN routes it through
            // the server and keeps it for players who join later.
            bool local = target != RpcTarget.Others;
            Console.WriteLine("[photon] RPC " + methodName + " view " + viewID + " to " + target
                + (local ? "" : " (no other client: not run)"));
            if (!local)
                return;

            int found = 0;
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                if (behaviour == null)
                    continue;
                MethodInfo method = FindRpc(behaviour.GetType(), methodName, parameters.Length);
                if (method == null)
                    continue;
                found++;
                try
                {
                    method.Invoke(behaviour, parameters);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            if (found == 0)
                Debug.LogError("PhotonView " + viewID + ": no [PunRPC] method " + methodName + " with "
                    + parameters.Length + " arguments on " + gameObject.name);
        }

        static MethodInfo FindRpc(Type type, string name, int argumentCount)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A trailing PhotonMessageInfo parameter, which PUN fills in, is not matched
                    // here.
                    if (m.Name == name && m.GetParameters().Length == argumentCount
                        && m.IsDefined(typeof(PunRPC), true))
                        return m;
                }
            }
            return null;
        }
    }
}
