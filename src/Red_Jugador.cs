/*
 * Turns off the listed scripts on player copies this client does not own, so they run only on the
 * owner's instance.
 */
using UnityEngine;
using Photon.Pun;

public class Red_Jugador : MonoBehaviour
{
    public MonoBehaviour[] ignorarCodigos;
    PhotonView photonView;

    void Start()
    {
        photonView = GetComponent<PhotonView>();
        if (!photonView.IsMine)
        {
            foreach (var scriptIgnorado in ignorarCodigos)
            {
                scriptIgnorado.enabled = false;
            }
        }
    }

}
