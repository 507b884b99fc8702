/*
 * Runs GestorFoton, probarNetwork and Red_Jugador against the Photon server on port 5071. Each
 * test clears Engine, which also closes the client, and installs Program as the prefab pool so
 * spawned players get the full Personaje build. The server started by the first test keeps running
 * for the later ones.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Photon.Pun;
using UnityEngine;
using Xunit;

public class PhotonTests
{
    public PhotonTests()
    {
        Environment.SetEnvironmentVariable("PHOTON_SERVER", "127.0.0.1:5071");
        Engine.Clear();
        PhotonNetwork.PrefabPool = new Program();
    }

    static PhotonView[] Players(bool mine) => Engine.All<PhotonView>().Where(v => v.IsMine == mine).ToArray();

    [Fact]
    public void GestorFotonSpawnsOneOwnPlayerInTheRoom()
    {
        Scene.Make<GestorFoton>(0, 0, 0);
        Engine.Run(6);
        var own = Assert.Single(Players(true)).transform.position;
        Assert.Equal(1, own.y);
        Assert.Contains(own.x, new[] { -1f, 0f });
    }

    [Fact]
    public void ProbarNetworkSaysItIsConnected()
    {
        var (log, stdout) = (new StringWriter(), Console.Out);
        Console.SetOut(log);
        var red = Scene.Make<probarNetwork>(0, 0, 0);
        Engine.Run(3);
        Console.SetOut(stdout);
        Assert.Same(red, probarNetwork.instancia);
        Assert.Contains("felisidades estas conectado", log.ToString());
    }

    [Fact]
    public void RedJugadorTurnsOffTheScriptsOfOtherPlayersCopies()
    {
        Scene.Make<GestorFoton>(0, 0, 0);
        Engine.Run(6);
        using var other = new TcpClient("127.0.0.1", 5071);
        // Speaks the server's line protocol directly: it joins room Cuarto with room for 3, then
        // instantiates Personaje at (5, 1, 0) with identity rotation.
        new StreamWriter(other.GetStream()) { AutoFlush = true }.Write("JOIN Cuarto 3\nINST Personaje 5 1 0 0 0 0 1\n");
        // Copies left by earlier tests' players may still arrive: the other player's stands at x 5.
        for (int i = 0; i < 200 && !Players(false).Any(v => v.transform.position.x == 5); i++)
        {
            Thread.Sleep(10);
            Engine.Run(1);
        }
        Engine.Run(1);
        Assert.False(Players(false).Single(v => v.transform.position.x == 5).GetComponent<Move>().enabled);
        Assert.True(Assert.Single(Players(true)).GetComponent<PlayerController>().enabled);
    }
}
