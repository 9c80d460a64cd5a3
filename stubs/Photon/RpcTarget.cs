// Stand-in for Photon.Pun.RpcTarget (PUN 2): who runs an RPC.
namespace Photon.Pun
{
    public enum RpcTarget
    {
        All,
        Others,
        AllBufferedViaServer
    }
}
