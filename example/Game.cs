// The start, the host's part: builds the scene as Unity and Mirror's host mode would, then plays typed input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Game
{
    //.................SCENE................//
    #region Scene

    const float FrameTime = 0.02f;              // seconds
    /// <summary>
    /// Layer of the ground; Player turns it into the mask bit 1 &lt;&lt; 8 = 256, and every other
    /// object built here stays on layer 0, so a check that ANDs the mask with 1 &lt;&lt; layer
    /// finds only the ground.
    /// </summary>
    const int GroundLayer = 8;
    public readonly GameObject local, remote, followCam;

    public Game()
    {
        // Clears the engine's static scene, timers, input and cursor, so a second Game, such as
        // one per test, starts empty instead of beside the last one's objects.
        Engine.Reset();
        var ground = new GameObject("Ground") { layer = GroundLayer };
        // A box 1 high centred at y = -0.5 puts the ground's top face at y = 0.
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.AddComponent<Collider>().size = new Vector3(100, 1, 100);

        var snowBall = new GameObject("Snowball");
        // Outside Engine.objects its activeInHierarchy is false, so the engine neither starts nor
        // updates its behaviours and no collision check sees its box, while Instantiate still
        // copies its components.
        Engine.objects.Remove(snowBall);        // a prefab, kept out of play
        snowBall.AddComponent<Projectile>();
        snowBall.AddComponent<Rigidbody>();
        var ballCollider = snowBall.AddComponent<Collider>();
        ballCollider.size = new Vector3(0.2f, 0.2f, 0.2f);
        // CharacterController.Move skips trigger boxes, so balls never block a player, but Step
        // still reports what they touch through OnTriggerEnter.
        ballCollider.isTrigger = true;

        // Each root sits at y = 1 with a controller box 2 high, so its feet rest on the ground's
        // top; the two players stand 15 apart on z.
        local = Player("Local", new Vector3(0, 1, 0), true, snowBall);
        remote = Player("Remote", new Vector3(0, 1, 15), false, snowBall);
        followCam = new GameObject("FollowCamera");     // made last, so it moves after the player
        followCam.AddComponent<CameraFollow>().player = local.transform;
    }

    static GameObject Player(string name, Vector3 position, bool isLocal, GameObject snowBall)
    {
        var root = new GameObject(name);
        root.transform.position = position;
        root.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
        var arm = Child("Arm", root, new Vector3(0.5f, 0.2f, 0.3f));
        arm.AddComponent<Animator>();
        var head = Child("Head", root, new Vector3(0, 0.6f, 0));
        var look = head.AddComponent<MouseLook>();
        look.mouseSens = 1;
        look.playerBody = root.transform;

        var move = root.AddComponent<Movement>();
        move.moveSpeed = 5;
        move.moveSpeedSprinting = 10;
        move.jumpHeight = 2;
        move.groundCheck = Child("GroundCheck", root, new Vector3(0, -1, 0)).transform;
        move.sphereRadius = 0.4f;
        move.groundMask = 1 << GroundLayer;
        move.SprintKey = KeyCode.LeftShift;
        move.JumpKey = KeyCode.Space;
        move.cam = head.AddComponent<Camera>();

        var tag = root.AddComponent<TagScript>();
        tag.Arm = arm;
        tag.AttackCooldown = 1.5f;
        tag.attackPoint = Child("AttackPoint", arm, new Vector3(0, 0, 0.7f)).transform;

        var cannon = root.AddComponent<CannonManager>();
        cannon.snowBallPrefab = snowBall;
        cannon.firePoint = Child("FirePoint", head, new Vector3(0, 0, 1)).transform;
        cannon.coolDownTime = 0.5f;

        move.isLocalPlayer = tag.isLocalPlayer = cannon.isLocalPlayer = isLocal;
        return root;
    }

    /// <summary>
    /// The offset is relative to the parent and turns with the parent's rotation through
    /// Transform.position, so arm, attack point and fire point follow their player.
    /// </summary>
    static GameObject Child(string name, GameObject parent, Vector3 localPosition)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    public static Transform Head(GameObject player) => player.GetComponent<Movement>().cam.transform;
    public IEnumerable<GameObject> Snowballs => Engine.objects.Where(o => o.GetComponent<Projectile>() != null);

    #endregion

    //.................PLAYING................//
    #region Playing

    // Seconds, then what is held: key names, MouseX=n and MouseY=n a frame.
    public void Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Sums the number after every word with the given prefix; both prefixes are 7 characters
        // long, so w[7..] is the number, and "MouseX=5 MouseX=4" gives 9.
        float Mouse(string axis) => words.Where(w => w.StartsWith(axis)).Sum(w => float.Parse(w[7..]));
        // Skips the seconds and every axis word; a name that is not a KeyCode makes Enum.Parse
        // throw.
        var keys = words.Skip(1).Where(w => !w.Contains('=')).Select(Enum.Parse<KeyCode>).ToHashSet();
        float mouseX = Mouse("MouseX="), mouseY = Mouse("MouseY=");
        // Seconds become whole frames of FrameTime: "0.3" gives 15 frames.
        for (int frames = (int)Math.Round(float.Parse(words[0]) / FrameTime); frames > 0; frames--)
        {
            // The same keys and mouse deltas go in every frame, so a mouse value is per frame and
            // a key held for the whole line counts as pressed only in the first frame, when it was
            // not held before.
            Input.SetFrame(keys, mouseX, mouseY);
            Engine.Step(FrameTime);
        }
    }

    public string Status()
    {
        var tag = local.GetComponent<TagScript>();
        return $"t={Time.time:F2} pos={local.transform.position} facing={local.transform.forward} look={Head(local).forward}"
            + $" cursor={Cursor.lockState} attacking={tag.IsAttacking} canAttack={tag.canAttack}"
            + $" snowballs=[{string.Join(" ", Snowballs.Select(s => s.transform.position))}] follow={followCam.transform.position}"
            + $" remote={remote.transform.position} remoteCamOn={Head(remote).gameObject.activeInHierarchy}";
    }

    /// <summary>
    /// Reads lines until input ends; each non-blank line is played, then followed by one status
    /// line and whatever the gizmo drawing prints.
    /// </summary>
    static void Main()
    {
        var game = new Game();
        for (string line; (line = Console.ReadLine()) != null;)
            if (line.Trim().Length > 0)
            {
                game.Play(line);
                Console.WriteLine(game.Status());
                Engine.DrawGizmos();
            }
    }

    #endregion
}
