// Stand-in for Photon PUN's client and server; the first client to find no server at PHOTON_SERVER
// (default 127.0.0.1:5055) starts it in its own process. They talk in lines over TCP.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun;

public interface IPunPrefabPool
{
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);
}

public class PhotonView : MonoBehaviour
{
    public int OwnerActorNr;
    public bool IsMine => OwnerActorNr == PhotonNetwork.actor;
}

public class MonoBehaviourPunCallbacks : MonoBehaviour
{
    public virtual void OnConnectedToMaster() { }
    public virtual void OnJoinedLobby() { }
    public virtual void OnJoinedRoom() { }
    public virtual void OnJoinRoomFailed(short returnCode, string message) { }
}

class PhotonHandler : MonoBehaviour
{
    internal ConcurrentQueue<Action> queue = new();

    void FixedUpdate()
    {
        for (int n = queue.Count; n > 0 && queue.TryDequeue(out Action action); n--)
        {
            action();
        }
    }
}

public static class PhotonNetwork
{
    public static IPunPrefabPool PrefabPool;
    internal static int actor;
    static TcpClient client;
    static StreamReader reader;
    static StreamWriter writer;
    static PhotonHandler handler;

    /// <summary>
    /// Connects to a local TCP server and starts one if none answers, while PUN connects to the
    /// Photon servers named in its settings.
    /// </summary>
    public static void ConnectUsingSettings()
    {
        if (client != null)
        {
            return;
        }
        var address = (Environment.GetEnvironmentVariable("PHOTON_SERVER") ?? "127.0.0.1:5055").Split(':');
        int port = int.Parse(address[1]);
        try
        {
            client = new TcpClient(address[0], port);
        }
        catch (SocketException)
        {
            Server.Start(new TcpListener(IPAddress.Parse(address[0]), port));
            client = new TcpClient(address[0], port);
        }
        reader = new StreamReader(client.GetStream());
        writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
        handler = new GameObject("PhotonMono").AddComponent<PhotonHandler>();
        Callback(c => c.OnConnectedToMaster());
    }

    public static void JoinLobby() => Callback(c => c.OnJoinedLobby());

    /// <summary>
    /// Blocks until the server's reply arrives and returns nothing, whereas PUN returns a bool at
    /// once and reports the outcome later through callbacks.
    /// </summary>
    public static void JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        writer.WriteLine($"JOIN {roomName} {roomOptions.MaxPlayers}");
        var reply = reader.ReadLine().Split(' ');
        if (reply[0] != "JOINED")
        {
            Debug.Log($"JoinOrCreateRoom failed: the room {roomName} is full");
            Callback(c => c.OnJoinRoomFailed(32765, "Game full"));
            return;
        }
        actor = int.Parse(reply[1]);
        Callback(c => c.OnJoinedRoom());
        var (input, queue) = (reader, handler.queue);
        new Thread(() =>
        {
            try
            {
                for (string line; (line = input.ReadLine()) != null;)
                {
                    var f = line.Split(' ');
                    var n = f.Skip(3).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                    queue.Enqueue(() => Create(f[2], new Vector3(n[0], n[1], n[2]), new Quaternion(n[3], n[4], n[5], n[6]), int.Parse(f[1])));
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Every prefab comes from PrefabPool here, while PUN's default pool loads prefabs from
    /// Resources.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
    {
        var numbers = new[] { position.x, position.y, position.z, rotation.x, rotation.y, rotation.z, rotation.w };
        writer.WriteLine($"INST {prefabName} " + string.Join(" ", numbers.Select(v => v.ToString("R", CultureInfo.InvariantCulture))));
        return Create(prefabName, position, rotation, actor);
    }

    static GameObject Create(string prefabName, Vector3 position, Quaternion rotation, int owner)
    {
        var go = PrefabPool.Instantiate(prefabName, position, rotation);
        go.GetComponent<PhotonView>().OwnerActorNr = owner;
        return go;
    }

    /// <summary>
    /// Callbacks reach every MonoBehaviourPunCallbacks in the scene, enabled or not. PUN reaches
    /// only enabled ones, since each registers in OnEnable and unregisters in OnDisable.
    /// </summary>
    static void Callback(Action<MonoBehaviourPunCallbacks> call) => handler.queue.Enqueue(() => Engine.All<MonoBehaviourPunCallbacks>().ForEach(call));

    internal static void Reset()
    {
        client?.Close();
        client = null;
        actor = 0;
    }
}

static class Server
{
    class Room
    {
        public int max, last;
        public readonly List<(int actor, StreamWriter writer)> players = new();
        public readonly List<(int actor, string line)> instantiations = new();
    }

    static readonly Dictionary<string, Room> rooms = new();

    internal static void Start(TcpListener listener)
    {
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
    }

    static void Serve(TcpClient client)
    {
        var reader = new StreamReader(client.GetStream());
        var writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
        Room room = null;
        int actor = 0;
        try
        {
            for (string line; (line = reader.ReadLine()) != null;)
            {
                var f = line.Split(' ');
                lock (rooms)
                {
                    if (f[0] == "JOIN")
                    {
                        if (!rooms.TryGetValue(f[1], out Room found))
                        {
                            rooms[f[1]] = found = new Room { max = int.Parse(f[2]) };
                        }
                        if (found.players.Count >= found.max)
                        {
                            writer.WriteLine("FULL");
                            continue;
                        }
                        room = found;
                        actor = ++room.last;
                        room.players.Add((actor, writer));
                        writer.WriteLine($"JOINED {actor}");
                        room.instantiations.ForEach(i => writer.WriteLine(i.line));
                    }
                    else
                    {
                        var instantiation = $"INST {actor} {line.Substring(5)}";
                        room.instantiations.Add((actor, instantiation));
                        room.players.Where(p => p.actor != actor).ToList().ForEach(p => p.writer.WriteLine(instantiation));
                    }
                }
            }
        }
        catch (Exception) { }
        lock (rooms)
        {
            room?.players.RemoveAll(p => p.actor == actor);
            room?.instantiations.RemoveAll(i => i.actor == actor);
        }
    }
}
