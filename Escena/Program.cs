// The start: plays the Unity engine's part for the game's scene (Escena), which it builds in code,
// and runs its frames with the keys that standard input holds.
using System;
using System.Linq;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// Program also serves as Photon's prefab pool: PhotonNetwork.Create calls its Instantiate for
/// every player, local or remote, so both are built the same way.
/// </summary>
public class Program : IPunPrefabPool
{
    /// <summary>
    /// Main creates this camera and Instantiate hands it to each player's PlayerController, so it
    /// must exist before any player is spawned, or that player gets null.
    /// </summary>
    static Camera camara;

    static void Main()
    {
        // The box is 1 unit tall and centred 0.5 below zero, so its top face is at y 0.
        Box("Suelo", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40)).tag = "Ground";
        Add<GestorFoton>("GestorFoton");
        Add<probarNetwork>("Red");
        // Two walls meeting in a corner behind the spawn, on its left.
        Box("ParedA", new Vector3(-4, 1.5f, -5), new Vector3(6, 3, 2)).tag = "Wall";
        Box("ParedB", new Vector3(-4, 1.5f, -4), new Vector3(2, 3, 6)).tag = "Wall";
        Box("Agua", new Vector3(0, 0.25f, 5), new Vector3(6, 0.5f, 4)).layer = LayerMask.NameToLayer("Water");
        Add<triplejump>("Saltador", new Vector3(8, 1));
        // Engine's collision pass only pairs colliders when at least one side has a Rigidbody.
        // This 1-unit box at z 0 reaches z 0.5, which is exactly the near face of ParedTrepador (z
        // 1, depth 1), and touching faces count as contact.
        var trepador = Add<walls>("Trepador", new Vector3(12, 0.6f));
        // AddComponent has already run Awake, so fields set here arrive after Awake but before
        // Start, which waits for the first frame.
        trepador.Speed_wall = 1;
        trepador.Speed_wall_Jump = 5;
        trepador.gameObject.AddComponent<Rigidbody>();
        trepador.gameObject.AddComponent<BoxCollider>();
        Box("ParedTrepador", new Vector3(12, 2, 1), new Vector3(4, 4, 1)).tag = "Wall";
        camara = Add<Camera>("Camara", new Vector3(0, 2, -5));
        camara.transform.eulerAngles = new Vector3(0, 90, 0);
        Add<IgnoreUiRaycastWhenInactive>("Boton");
        // Deactivated so that each click line reports one active and one inactive element.
        Add<IgnoreUiRaycastWhenInactive>("BotonOculto").gameObject.SetActive(false);
        // Any spawn made during a frame calls PrefabPool.Instantiate, so the pool must be set
        // before the loop runs a frame.
        PhotonNetwork.PrefabPool = new Program();

        // Each line reads "N token...": run N frames with the tokens held, where a token with '='
        // sets an axis. For example, "10 Vertical=1 Space" walks forward for ten frames, and Space
        // counts as pressed down only on the first of them.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines that do not start with a frame count are reported and skipped.
            if (tokens.Length == 0 || !int.TryParse(tokens[0], out int frames))
            {
                Console.WriteLine($"wrong line, skipped (N token...): {line}");
                continue;
            }
            // Clicks are tested once, before the frames run, at screen point (0, 0) against every
            // ICanvasRaycastFilter.
            if (tokens.Contains("click"))
            {
                foreach (var filter in Engine.All<ICanvasRaycastFilter>())
                {
                    var accepted = filter.IsRaycastLocationValid(new Vector2(0, 0), camara);
                    Console.WriteLine($"{((Component)filter).gameObject.name}: click {(accepted ? "accepted" : "rejected")}");
                }
            }
            // The frame count and "click" are dropped. Input.Hold replaces the previous set, so
            // any key not repeated on this line counts as released.
            Engine.Run(frames, tokens.Skip(1).Where(t => t != "click").ToArray());
            Print();
        }
    }

    static void Print()
    {
        // Only objects with a PhotonView or a script from Move's assembly are printed, one line
        // per object, because GroupBy gathers each object's behaviours.
        var scripts = Engine.All<MonoBehaviour>().Where(b => b is PhotonView || b.GetType().Assembly == typeof(Move).Assembly);
        foreach (var group in scripts.GroupBy(b => b.gameObject))
        {
            var o = group.Key;
            var p = o.transform.position;
            // Invariant formatting keeps a dot as the decimal separator under any culture, so the
            // output can be compared as text.
            var text = FormattableString.Invariant($"{o.name} pos=({p.x:0.00}, {p.y:0.00}, {p.z:0.00}) rotY={o.transform.eulerAngles.y:0.00}");
            var anim = o.GetComponent<Animator>();
            if (anim)
            {
                // Only the animator bools that are currently true are listed.
                text += $" anim={anim.state} on={string.Join(",", anim.bools.Where(b => b.Value).Select(b => b.Key))}";
            }
            var view = o.GetComponent<PhotonView>();
            if (view)
            {
                text += $" owner={view.OwnerActorNr}";
            }
            // Scripts switched off, for instance on another player's copy, are listed by type
            // name.
            var off = group.Where(b => !b.enabled).Select(b => b.GetType().Name).ToList();
            if (off.Count > 0)
            {
                text += " off=" + string.Join(",", off);
            }
            Console.WriteLine(text);
        }
    }

    /// <summary>
    /// new GameObject registers itself in Engine.objects, so the object takes part in the next
    /// frame, and AddComponent runs Awake before returning.
    /// </summary>
    static T Add<T>(string name, Vector3 position = default) where T : Component, new()
    {
        var go = new GameObject(name);
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The collider sits at center, so its bounds reach half of size in each direction.
    /// </summary>
    static GameObject Box(string name, Vector3 center, Vector3 size)
    {
        var box = Add<BoxCollider>(name, center);
        box.size = size;
        return box.gameObject;
    }

    // The prefab "Personaje" as the inspector would set it; Photon asks for it by name.
    public GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation)
    {
        // Layer 2 falls outside Physics.Raycast's default mask -5, which has every bit set except
        // bit 2, so a ray cast from the player does not hit its own capsule.
        var go = new GameObject(prefabId) { layer = LayerMask.NameToLayer("Ignore Raycast") };
        go.transform.position = position;
        go.transform.rotation = rotation;
        go.AddComponent<Rigidbody>();
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<Animator>().state = "Movement";
        // The owner stays 0 here; PhotonNetwork.Create sets OwnerActorNr right after this returns.
        go.AddComponent<PhotonView>();
        var move = go.AddComponent<Move>();
        move.velocidadMovimiento = 5;
        move.velosidadRotacion = 90;
        move.Speed_wall = 2;
        move.Speed_wall_Jump = 10;
        move.jumpforses = 10;
        move.down_Speed = 4;
        move.velosidad_Negativa = 5;
        move.DiveSpeed = 5;
        move.ForzesJump = 2;
        move.LonggSpeed = 5;
        move.ForzessJump = 2;
        var player = go.AddComponent<PlayerController>();
        // Water is layer 4, so the mask is 1 << 4 = 16.
        player.collisionLayers = 1 << LayerMask.NameToLayer("Water");
        player.jumpInHeight2 = 0.5f;
        player.swimming.allowSwimming = true;
        player.movement.firstPerson.firstPersonInputButton = "Fire1";
        player.movement.firstPerson.switchToFirstPersonIfInputButtonPressed = true;
        player.movement.firstPerson.onlyRotateWithCamera = true;
        player.playerCamera = camara;
        // The Photon tests check that Move ends up disabled on another player's copy while the own
        // player's PlayerController stays enabled.
        go.AddComponent<Red_Jugador>().ignorarCodigos = new MonoBehaviour[] { move, player };
        return go;
    }
}
