// Stand-in for Photon.Realtime.TypedLobby (PUN 2): a lobby; the game only passes null for it.
namespace Photon.Realtime
{
    public class TypedLobby
    {
    }
}
