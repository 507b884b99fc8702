/*
 * Start connects to Photon; reaching the master joins the lobby, the lobby joins or creates one
 * shared room, and entering it spawns a networked character.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class GestorFoton : MonoBehaviourPunCallbacks
{
	private void Start()
	{
        PhotonNetwork.ConnectUsingSettings();
	}
    private void Update()
    {

    }

    //conexion exitosa
    public override void OnConnectedToMaster()
    {
        PhotonNetwork.JoinLobby(); 
    }

    //entrar en un lobby

    public override void OnJoinedLobby()
    {
        PhotonNetwork.JoinOrCreateRoom("Cuarto", new RoomOptions { MaxPlayers = 3 }, TypedLobby.Default);
    }


    public override void OnJoinedRoom()
    {
        // Random.Range with int arguments excludes the max, so the spawn x is -1 or 0.
        PhotonNetwork.Instantiate("Personaje",new Vector3(Random.Range(-1, 1),1),Quaternion.identity);
    }

}
