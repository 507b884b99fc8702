/*
 * Keeps a persistent object, reachable through a static field that each Awake overwrites, which
 * connects to Photon at start and logs on reaching the master server.
 */
using UnityEngine;
using Photon.Pun;

public class probarNetwork : MonoBehaviourPunCallbacks 
{
    public static probarNetwork instancia;
	private void Awake()
	{
        instancia = this;
        DontDestroyOnLoad(gameObject);
	}

    void Start()
    {
        PhotonNetwork.ConnectUsingSettings();
    }


    void Update()
    {

    }

    public override void OnConnectedToMaster()
    {
        Debug.Log("felisidades estas conectado");
    }

}
