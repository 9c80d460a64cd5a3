// Stand-in for Photon.Realtime.Player (PUN 2): a player in a room. In one process the only player
// is this client's own.
using ExitGames.Client.Photon;

namespace Photon.Realtime
{
    public class Player
    {
        internal int actorNumber;
        internal bool isLocal;

        public Hashtable CustomProperties = new Hashtable();

        /// <summary>True when this player is the master client of the current room.</summary>
        public bool IsMasterClient
        {
            get
            {
                Room room = Pun.PhotonNetwork.CurrentRoom;
                return room != null && room.masterActorNumber == actorNumber;
            }
        }
    }
}
