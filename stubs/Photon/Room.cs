// Stand-in for Photon.Realtime.Room (PUN 2): the room this client is in. No other client can join
// it here, since there is no Photon server.
namespace Photon.Realtime
{
    public class Room
    {
        internal int masterActorNumber;

        public string Name { get; internal set; }
    }
}
