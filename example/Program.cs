/*
 * Runs the game from the console. OpenScene loads level 0, whose onLoadLevel hook builds the
 * objects and links the scripts, and then lets one fixed step pass. Main reads one command per
 * line and turns it into the call or message that a touch, the physics or the clock would give.
 * After each command it prints the screen state through Show. The loop ends at the end of input,
 * or once Application.quitting has fired.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

//Does Unity's and the player's part: builds the scene, lets game time pass and plays typed commands
public static class Program
{
    static void Main()
    {
        // Set by the quitting event and read only after a command has run, so "quit" ends the loop
        // without printing the screen again.
        bool quit = false;
        Application.quitting += () => quit = true;
        OpenScene();
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Looked up for each line, since a restart destroys this controller and builds a new
            // one; a kept reference would then compare equal to null.
            GameController game = Object.FindObjectOfType<GameController>();
            // The added space makes Split always give two parts, so a bare word works: "play"
            // gives "play" and "", and "wait 1.5" gives "wait" and "1.5".
            string[] words = (line.Trim() + " ").Split(' ', 2);
            string name = words[1].Trim();
            // Parsed with the invariant culture, so "0.5" reads the same on any locale; a command
            // that needs a number and gets none falls through to the usage line.
            bool isNumber = float.TryParse(name, CultureInfo.InvariantCulture, out float number);
            switch (words[0])
            {
                case "play":
                    game.PlayGame();
                    break;
                case "slide" when isNumber:
                    // The slider passes the value to its listeners only when it changes, so
                    // sliding to the current value does nothing.
                    game.Slider.GetComponent<Slider>().value = number;
                    break;
                //The physics reports the collision to the ball
                case "hit" when GameObject.Find(name) is GameObject other:
                    game.Ball.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other });
                    break;
                case "miss":
                    // No value goes with this message; a method with one parameter would get null.
                    game.Ball.SendMessage("OnTriggerExit2D");
                    break;
                case "wait" when isNumber:
                    // Time runs in 0.02 second steps, so "wait 1" makes 50 steps; each step starts
                    // new scripts, calls FixedUpdate and fires any coroutines and timed Destroys
                    // that are due.
                    Time.Pass(number);
                    break;
                case "restart":
                    Object.FindObjectOfType<Restart>().RestartGame();
                    // One step, so that any scripts of a rebuilt scene run Start before Show reads
                    // them.
                    Time.Pass(Time.fixedDeltaTime);
                    break;
                case "quit":
                    Object.FindObjectOfType<Restart>().QuitGame();
                    break;
                default:
                    Console.WriteLine("Not a command: " + line + " (play, slide N, hit NAME, miss, wait S, restart, quit)");
                    break;
            }
            if (quit)
            {
                return;
            }
            Show();
        }
    }

    //Open the scene as the game starts, and let its first frame pass
    public static void OpenScene()
    {
        // Set before LoadLevel, which calls it without a null check after destroying every object
        // of the old scene and dropping its timers.
        Application.onLoadLevel = BuildScene;
        Application.LoadLevel(0);
        // The first step makes each new script run Start, once.
        Time.Pass(Time.fixedDeltaTime);
    }

    //Build the objects and wire the scripts as the game's Unity scene holds them
    static void BuildScene(int level)
    {
        GameObject platform = new GameObject("Platform") { tag = "Player" };
        Slider slider = new GameObject("Slider").AddComponent<Slider>();
        // Hidden at first; Show prints it as hidden until a script activates it.
        slider.gameObject.SetActive(false);
        platform.AddComponent<Circle>().SliderUI = slider;
        GameObject ball = new GameObject("Ball");
        // As a child of the platform, the ball's world position is the platform's position plus
        // (0, 2, 0); turning the platform does not move it, since position adds only positions.
        ball.transform.parent = platform.transform;
        ball.transform.localPosition = new Vector3(0, 2, 0);
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<Animator>();
        GameController game = new GameObject("GameController").AddComponent<GameController>();
        Ball script = ball.AddComponent<Ball>();
        script.GameController = game;
        script.Particle = new GameObject("Particle");
        game.Blocks = Groups("Block");
        game.BlocksHard = Groups("Hard");
        game.CountLabel = Animated("CountLabel").AddComponent<Text>();
        game.GameOverCount = Animated("GameOverCount").AddComponent<Text>();
        game.GameOverHightScore = Animated("GameOverHightScore").AddComponent<Text>();
        game.GameOverGamePlayed = Animated("GameOverGamePlayed").AddComponent<Text>();
        game.PlayButton = Animated("PlayButton");
        game.QuitButton = Animated("QuitButton");
        game.Slider = slider.gameObject;
        game.Ball = ball;
        game.Platform = platform;
        game.PhMat = new PhysicsMaterial2D();
        game.BackGround = new Material();
        game.Color32S = new[] { new Color32(231, 76, 60, 255), new Color32(46, 204, 113, 255), new Color32(52, 152, 219, 255) };
        game.PlayBtnPlace = new GameObject("PlayBtnPlace").transform;
        // The play button is moved here; the tests find it at this place half a second after play.
        game.PlayBtnPlace.position = new Vector3(0, -4, 0);
        game.Finger = Animated("Finger");
        game.ArrLeft = Animated("ArrLeft");
        game.ArrRight = Animated("ArrRight");
        //The Restart and Quit buttons call this
        new GameObject("Buttons").AddComponent<Restart>();
        //A particle trail after the ball
        Follower trail = new GameObject("Trail").AddComponent<Follower>();
        trail.Target = ball.transform;
        trail.MaxDist = 0.5f;
    }

    //Three block groups, each of two pieces with a collider: Block1 holds Block1.1 and Block1.2
    static GameObject[] Groups(string name)
    {
        // Range(1, 3) yields 1, 2 and 3, so "Block" gives Block1 to Block3. The pieces are
        // separate top-level objects, reached only through the BlockController's Blocks array.
        return Enumerable.Range(1, 3).Select(i =>
        {
            GameObject group = new GameObject(name + i);
            group.AddComponent<BlockController>().Blocks = new[] { ".1", ".2" }.Select(piece => Animated(name + i + piece).AddComponent<BoxCollider2D>().gameObject).ToArray();
            return group;
        }).ToArray();
    }

    /// <summary>
    /// Every object whose animation Show or the tests read gets an Animator, since Trigger reads it
    /// without a null check.
    /// </summary>
    static GameObject Animated(string name)
    {
        GameObject animated = new GameObject(name);
        animated.AddComponent<Animator>();
        return animated;
    }

    //Print what the screen shows; a trigger tells what an animator plays
    static void Show()
    {
        GameController game = Object.FindObjectOfType<GameController>();
        Rigidbody2D ball = game.Ball.GetComponent<Rigidbody2D>();
        Follower trail = Object.FindObjectOfType<Follower>();
        Console.WriteLine("Texts: " + string.Join(", ", new[] { game.CountLabel, game.GameOverCount, game.GameOverHightScore, game.GameOverGamePlayed }.Select(t => $"\"{t.text}\" {Trigger(t.gameObject)}")));
        Console.WriteLine($"Play button: {Trigger(game.PlayButton)} at {game.PlayButton.transform.position} | slider: {(game.Slider.activeSelf ? "shown" : "hidden")} at {game.Slider.GetComponent<Slider>().value}, platform at {game.Platform.transform.eulerAngles.z}");
        Console.WriteLine($"Tutorial: finger {Trigger(game.Finger)}, arrows {Trigger(game.ArrLeft)} {Trigger(game.ArrRight)}");
        // A group is listed only when all its pieces have their colliders on; when no group is,
        // DefaultIfEmpty prints "none". The cast to Color32 rounds each channel, so 0.5 becomes
        // 128.
        Console.WriteLine($"Blocks on: {string.Join(" ", game.Blocks.Concat(game.BlocksHard).Where(g => g.GetComponent<BlockController>().Blocks.All(b => b.GetComponent<BoxCollider2D>().enabled)).Select(g => g.name).DefaultIfEmpty("none"))} | background {(Color32)game.BackGround.color}, bounciness {game.PhMat.bounciness}");
        // Clones are counted by name, since Instantiate appends "(Clone)"; a destroyed trail
        // compares equal to null and prints "gone".
        Console.WriteLine($"Ball: velocity {ball.velocity}{(ball.IsSleeping() ? ", sleeping" : "")} | particles {Object.FindObjectsOfType<GameObject>().Count(g => g.name == "Particle(Clone)")} | trail {(trail == null ? "gone" : trail.transform.position)}");
    }

    static string Trigger(GameObject animated)
    {
        // An inactive object reads "hidden" before its animator is looked at; an active one with
        // no trigger yet reads "idle".
        return animated.activeSelf ? animated.GetComponent<Animator>().lastTrigger ?? "idle" : "hidden";
    }
}
