// Stand-in for Photon.Pun.PhotonNetwork (PUN 2). There is no Photon server here: this one client
// connects at once, finds no room to join, and can create a room that no other player can enter.
// Callbacks go, synchronously, to every enabled MonoBehaviourPunCallbacks. Each network action
// prints a "[photon] ..." line.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public static class PhotonNetwork
    {
        const short GameDoesNotExist = 32758;
        const short NoRandomMatchFound = 32760;

        static bool connected;
        static Room room;
        static int lastViewNumber;
        static int roomCount;
        static readonly Realtime.Player localPlayer = new Realtime.Player { actorNumber = 1, isLocal = true };

        public static bool AutomaticallySyncScene { get; set; }
        public static string GameVersion { get; set; }

        public static bool IsConnected { get { return connected; } }
        public static bool IsMasterClient { get { return room != null && localPlayer.IsMasterClient; } }
        public static Room CurrentRoom { get { return room; } }

        /// <summary>Players online: this client only, once connected.</summary>
        public static int CountOfPlayers { get { return connected ? 1 : 0; } }
        public static int CountOfRooms { get { return room != null ? 1 : 0; } }

        public static Realtime.Player[] PlayerList
        {
            get { return room != null ? new Realtime.Player[] { localPlayer } : new Realtime.Player[0]; }
        }

        public static Realtime.Player[] PlayerListOthers
        {
            get { return new Realtime.Player[0]; }
        }

        public static bool ConnectUsingSettings()
        {
            if (connected)
            {
                Log("ConnectUsingSettings: already connected");
                return false;
            }
            Log("ConnectUsingSettings (version " + GameVersion + ")");
            connected = true;
            Callback(t => t.OnConnectedToMaster());
            return true;
        }

        /// <summary>
        /// Raises no callback here, unlike PUN, which calls OnDisconnected on its callback targets.
        /// </summary>
        public static void Disconnect()
        {
            Log("Disconnect");
            room = null;
            connected = false;
        }

        public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
        {
            if (!ReadyForRoom("JoinRandomRoom"))
                return false;
            Log("JoinRandomRoom " + expectedCustomRoomProperties + " max " + expectedMaxPlayers + ": no open room");
            Callback(t => t.OnJoinRandomFailed(NoRandomMatchFound, "No match found"));
            return true;
        }

        /// <summary>
        /// roomOptions, typedLobby and expectedUsers are ignored, so the room keeps no player limit
        /// or custom properties. PUN also calls OnCreatedRoom before OnJoinedRoom, which this stub
        /// skips.
        /// </summary>
        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null, TypedLobby typedLobby = null, string[] expectedUsers = null)
        {
            if (!ReadyForRoom("CreateRoom"))
                return false;
            if (roomName == null)
                roomName = "room-" + (++roomCount);   // a name the server would have given
            room = new Room
            {
                Name = roomName,
                masterActorNumber = localPlayer.actorNumber
            };
            Log("CreateRoom " + roomName);
            Callback(t => t.OnJoinedRoom());
            return true;
        }

        public static bool JoinRoom(string roomName)
        {
            if (!ReadyForRoom("JoinRoom"))
                return false;
            Log("JoinRoom " + roomName + ": no such room");
            Callback(t => t.OnJoinRoomFailed(GameDoesNotExist, "Game does not exist"));
            return true;
        }

        /// <summary>
        /// becomeInactive is ignored and no OnLeftRoom callback follows, which PUN raises once the
        /// client has left the room.
        /// </summary>
        public static bool LeaveRoom(bool becomeInactive = true)
        {
            if (room == null)
            {
                Log("LeaveRoom: not in a room");
                return false;
            }
            Log("LeaveRoom " + room.Name);
            room = null;
            return true;
        }

        public static bool LeaveLobby()
        {
            Log("LeaveLobby");
            return false;
        }

        /// <summary>
        /// Values are stored at once with no OnPlayerPropertiesUpdate callback, which PUN raises
        /// when the server confirms them.
        /// </summary>
        public static bool SetPlayerCustomProperties(Hashtable customProperties)
        {
            if (customProperties == null)
                return false;
            foreach (KeyValuePair<object, object> pair in customProperties)
                localPlayer.CustomProperties[pair.Key] = pair.Value;
            Log("SetPlayerCustomProperties " + customProperties);
            return true;
        }

        /// <summary>
        /// AutomaticallySyncScene is not read here. With PUN and that flag on, the master client's
        /// LoadLevel also loads the scene for the other room members.
        /// </summary>
        public static void LoadLevel(string levelName)
        {
            Log("LoadLevel " + levelName);
            UnityEngine.SceneManagement.SceneManager.LoadScene(levelName);
        }

        /// <summary>
        /// Instantiates the prefab registered under prefabName and gives its PhotonView a new view
        /// id owned by this client. Works only in a room, as with a server.
        /// </summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
        {
            if (room == null)
            {
                Debug.LogError("PhotonNetwork.Instantiate " + prefabName + ": not in a room");
                return null;
            }
            GameObject prefab = Resources.Load<GameObject>(prefabName);
            if (prefab == null)
            {
                Debug.LogError("PhotonNetwork.Instantiate: no prefab named " + prefabName);
                return null;
            }
            GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation);
            PhotonView view = go.GetComponent<PhotonView>();
            int id = 0;
            if (view != null)
            {
                id = localPlayer.actorNumber * 1000 + ++lastViewNumber;
                view.Assign(id, localPlayer);
            }
            Log("Instantiate " + prefabName + " view " + id);
            return go;
        }

        /// <summary>Forgets the connection, room and callback targets (for EngineHost.Reset).</summary>
        internal static void Reset()
        {
            connected = false;
            room = null;
            lastViewNumber = 0;
            roomCount = 0;
            AutomaticallySyncScene = false;
            GameVersion = null;
            localPlayer.CustomProperties.Clear();
            MonoBehaviourPunCallbacks.targets.Clear();
        }

        static bool ReadyForRoom(string operation)
        {
            if (!connected)
            {
                Log(operation + ": not connected");
                return false;
            }
            if (room != null)
            {
                Log(operation + ": already in room " + room.Name);
                return false;
            }
            return true;
        }

        static void Callback(Action<MonoBehaviourPunCallbacks> call)
        {
            foreach (MonoBehaviourPunCallbacks target in MonoBehaviourPunCallbacks.targets.ToArray())
            {
                if (target != null && target.enabled && MonoBehaviourPunCallbacks.targets.Contains(target))
                    call(target);
            }
        }

        static void Log(string line)
        {
            Console.WriteLine("[photon] " + line);
        }
    }
}
