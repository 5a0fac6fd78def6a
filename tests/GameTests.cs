/*
 * Checks the game's rules on the scene that Program builds, driving the scripts the way Main's
 * commands do: direct calls, sent messages and Time.Pass. Each test reopens level 0 for fresh
 * objects. Static state still carries over from test to test: PlayerPrefs, the ads flag, Time.time
 * and the quitting handlers. For that reason, the game-over test reads the stored counts first
 * instead of assuming zero.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

//The game, played on the start's scene through the stand-in as the start drives it
public class GameTests
{
    static GameController Open()
    {
        // Loading the level destroys whatever scene an earlier test left.
        Program.OpenScene();
        return Object.FindObjectOfType<GameController>();
    }

    //The ball collides with the object, count times
    static void Hit(GameController game, GameObject other, int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            game.Ball.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other });
        }
    }

    /// <summary>
    /// Null while no trigger has been set.
    /// </summary>
    static string Trigger(GameObject animated) => animated.GetComponent<Animator>().lastTrigger;

    static GameObject[] Pieces(GameObject group) => group.GetComponent<BlockController>().Blocks;

    //The classic and hard groups whose pieces' colliders are on
    static GameObject[] On(GameController game) => game.Blocks.Concat(game.BlocksHard).Where(g => Pieces(g).All(b => b.GetComponent<BoxCollider2D>().enabled)).ToArray();

    static int Particles() => Object.FindObjectsOfType<GameObject>().Count(g => g.name == "Particle(Clone)");

    [Fact]
    public void StartShowsZeroSetsTheBounceTurnsTheBlocksOffAndReadiesTheAds()
    {
        GameController game = Open();
        Assert.Equal("0", game.CountLabel.text);
        // The bounce starts at 1.1 and falls as the score rises.
        Assert.Equal(1.1f, game.PhMat.bounciness);
        Assert.All(game.Blocks.Concat(game.BlocksHard).SelectMany(Pieces), piece => Assert.False(piece.GetComponent<BoxCollider2D>().enabled));
        Assert.True(Advertisement.isReady());
    }

    [Fact]
    public void PlayShowsTheSliderAndTutorialMovesTheButtonAndLaunchesTheBall()
    {
        GameController game = Open();
        Rigidbody2D ball = game.Ball.GetComponent<Rigidbody2D>();
        game.PlayGame();
        // After play the platform is at 50 degrees and the slider is shown at 50. The label,
        // finger, arrows and button got these triggers, in that order of objects.
        Assert.Equal(50, game.Platform.transform.eulerAngles.z);
        Assert.True(game.Slider.activeSelf);
        Assert.Equal(50, game.Slider.GetComponent<Slider>().value);
        Assert.Equal(new[] { "Show", "Play", "PlayLeft", "PlayRight", "ScaleToZero" }, new[] { game.CountLabel.gameObject, game.Finger, game.ArrLeft, game.ArrRight, game.PlayButton }.Select(Trigger));
        Assert.False(game.Ball.GetComponent<Animator>().enabled);
        // At 0.5 seconds the button has reached its place and the ball is not falling yet; by 1
        // second it falls, and by 3 seconds the finger and arrows are hidden.
        Time.Pass(0.5f);
        Assert.Equal(game.PlayBtnPlace.position, game.PlayButton.transform.position);
        Assert.Equal(0, ball.velocity.y);
        Time.Pass(0.5f);
        Assert.True(ball.velocity.y < 0);
        Assert.True(game.Finger.activeSelf);
        Time.Pass(2f);
        Assert.False(game.Finger.activeSelf || game.ArrLeft.activeSelf || game.ArrRight.activeSelf);
    }

    [Fact]
    public void DraggingTheSliderTurnsThePlatform()
    {
        GameController game = Open();
        // Works without play, because 30 differs from the slider's current value, so its listeners
        // run.
        game.Slider.GetComponent<Slider>().value = 30;
        Assert.Equal(30, game.Platform.transform.eulerAngles.z);
    }

    [Fact]
    public void OnlyThePlatformScoresAndEachCollisionMakesAParticleForOneSecond()
    {
        GameController game = Open();
        // Only the platform hit scores, but each of the two collisions leaves a particle, and both
        // are destroyed after one second.
        Hit(game, game.Platform);
        Hit(game, Pieces(game.Blocks[0])[0]);
        Assert.Equal("1", game.CountLabel.text);
        Assert.Equal(2, Particles());
        Time.Pass(1f);
        Assert.Equal(0, Particles());
    }

    [Fact]
    public void EveryFivePointsBringAnotherGroupAndColourHardFromTenWithASofterBounce()
    {
        GameController game = Open();
        Hit(game, game.Platform, 4);
        Assert.Empty(On(game));
        Color colour = game.BackGround.color;
        Hit(game, game.Platform);
        GameObject group = Assert.Single(On(game));
        Assert.All(Pieces(group), piece => Assert.Equal("Show", Trigger(piece)));
        Assert.Equal(1.05f, game.PhMat.bounciness);
        //10 and 15 points
        for (int i = 0; i < 2; i++)
        {
            // C# evaluates the left argument first, so this compares the colour from before the
            // last five points with the current one: a change at 5 points, then at 10.
            Assert.NotEqual(colour, colour = game.BackGround.color);
            Hit(game, game.Platform, 5);
            // Each further five points switch to one different group, from the hard set, with
            // bounciness 1.
            Assert.NotEqual(group, group = Assert.Single(On(game)));
            Assert.Contains(group, game.BlocksHard);
            Assert.Equal(1f, game.PhMat.bounciness);
        }
    }

    [Fact]
    public void GameOverShowsTheResultKeepsTheBestStartsFromZeroAndShowsAnAdEveryFifthGame()
    {
        GameController game = Open();
        StringWriter console = new StringWriter();
        Console.SetOut(console);
        //The first game beats the best and ends with a group on; the others score 5
        int best = PlayerPrefs.GetInt("HightScore") / 5 * 5 + 11;
        int played = PlayerPrefs.GetInt("GamePlayed");
        for (int i = 1; i <= 5; i++)
        {
            int score = i == 1 ? best : 5;
            game.PlayGame();
            // Lets the delayed steps of play run before the hits.
            Time.Pass(1f);
            Hit(game, game.Platform, score - 1);
            Assert.Equal(i == 1, On(game).Any());
            Hit(game, game.Platform);
            // Cleared so that only this game over's output is searched for the ad line.
            console.GetStringBuilder().Clear();
            game.Ball.SendMessage("OnTriggerExit2D");
            Assert.False(game.Slider.activeSelf);
            Assert.Empty(On(game));
            Assert.Equal($"Score: {score} Best Score: {best} Game Played: {played + i}", $"{game.GameOverCount.text} {game.GameOverHightScore.text} {game.GameOverGamePlayed.text}");
            Assert.Equal(new[] { "Hide", "Show", "Show", "Show", "ScaleToOne" }, new[] { game.CountLabel, game.GameOverCount, game.GameOverHightScore, game.GameOverGamePlayed }.Select(t => t.gameObject).Append(game.PlayButton).Select(Trigger));
            Assert.True(game.Ball.GetComponent<Rigidbody2D>().IsSleeping());
            // An ad shows when the total games played, stored ones included, is a multiple of 5.
            Assert.Equal((played + i) % 5 == 0, console.ToString().Contains("ad was shown"));
        }
    }

    [Fact]
    public void RestartBuildsTheSceneAfresh()
    {
        GameController game = Open();
        game.PlayGame();
        Hit(game, game.Platform, 3);
        Object.FindObjectOfType<Restart>().RestartGame();
        Time.Pass(Time.fixedDeltaTime);
        // The old controller was destroyed by the reload, so it compares equal to null.
        Assert.True(game == null);
        Assert.Equal("0", Assert.Single(Object.FindObjectsOfType<GameController>()).CountLabel.text);
    }

    [Fact]
    public void QuitStopsTheGame()
    {
        Open();
        bool quit = false;
        // The quitting event is static, so this handler stays subscribed after the test.
        Application.quitting += () => quit = true;
        Object.FindObjectOfType<Restart>().QuitGame();
        Assert.True(quit);
    }

    [Fact]
    public void TheTrailFollowsTheBallToWithinMaxDistAndGoesWithIt()
    {
        GameController game = Open();
        Follower trail = Object.FindObjectOfType<Follower>();
        float Distance() => Vector3.Distance(trail.transform.position, game.Ball.transform.position);
        float start = Distance();
        // The trail closes in on the ball, then stops at most MaxDist away and no more than 0.1
        // short of it.
        Time.Pass(0.1f);
        Assert.True(Distance() < start);
        Time.Pass(2f);
        Assert.InRange(Distance(), trail.MaxDist - 0.1f, trail.MaxDist);
        Object.Destroy(game.Ball);
        Time.Pass(Time.fixedDeltaTime);
        // One step after the ball goes, the trail is destroyed too.
        Assert.True(trail == null);
    }
}
