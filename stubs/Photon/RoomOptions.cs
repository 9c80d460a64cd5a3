// Stand-in for Photon.Realtime.RoomOptions (PUN 2): the options a room is created with.
using ExitGames.Client.Photon;

namespace Photon.Realtime
{
    public class RoomOptions
    {
        public byte MaxPlayers;
        public Hashtable CustomRoomProperties;
        public bool CleanupCacheOnLeave = true;
    }
}
