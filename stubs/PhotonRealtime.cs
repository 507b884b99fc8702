// Stand-in for Photon's Photon.Realtime types that the scripts use.
namespace Photon.Realtime;

public class RoomOptions
{
    public int MaxPlayers;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}
