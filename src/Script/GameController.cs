using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Holds the score and drives the single active block. Blocks and BlocksHard are both indexed by
/// _blockRandomizer, which is drawn from Blocks.Length, so BlocksHard must be at least as long as
/// Blocks.
/// </summary>
public class GameController : MonoBehaviour
{
    //Classic Blocks list
    public GameObject[] Blocks;
    //Hard Blocks list
    public GameObject[] BlocksHard;
    //How much block destoyed by ball
    private int _count;
    //ID for recast block
    private int _blockSpawner;
    //ID for block randomizer
    private int _blockRandomizer;
    //Just  a text UI count on screen
    public Text CountLabel;
    //Some Text UI to show the result of the game
    public Text GameOverCount;
    //Some Text UI to show the result of the game
    public Text GameOverHightScore;
    //Some Text UI to show the result of the game
    public Text GameOverGamePlayed;
    //Play button (Text UI) 
    public GameObject PlayButton;
    //Quit button (Text UI)
    public GameObject QuitButton;
    //Slider, Ball and Platform gameobject
    public GameObject Slider, Ball, Platform;
    //Bounce material
    public PhysicsMaterial2D PhMat;
    //Background material are using to change the backgroung color
    public Material BackGround;
    //List of Color32 colors are using by BackGruond
    public Color32[] Color32S;
    //Just local variable to cintain new Color
    private Color32 _newColor;
    //bool switcher 
    private bool _fistStartBlockActivating;
    //position to place play button
    public Transform PlayBtnPlace;
    //Stuff for tutorial
    public GameObject Finger;
    public GameObject ArrLeft;
    public GameObject ArrRight;
    //Bool swither
    private bool _firstStart = true;

    // Use this for initialization
    void Start()
    {
        CountLabel.text = "" + _count;
        // A bounce above 1 adds speed on every hit. SpawnBlock lowers it to 1.05 at 5 points and
        // to 1 at 10.
        PhMat.bounciness = 1.1f;
        // Passing false as the second argument turns test mode off.
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
    }

    public void AddCount()
    {
        //Add count for score inside the game
        _count++;
        CountLabel.text = "" + _count;
        //Run the spawn block method
        SpawnBlock();
    }

    /// <summary>
    /// Called once per scoring hit. _blockSpawner counts hits since the last swap. On the fifth hit
    /// the block and background change and the counter goes back to 0.
    /// </summary>
    private void SpawnBlock()
    {
        //Add counter for spawn block if ball colliedr hit the 5 blocks
        _blockSpawner++;

        // Both counters rise together from 0, so swaps happen at scores 5, 10, 15 and so on. That
        // means 5 uses Blocks, 10 moves to BlocksHard, and later swaps stay in BlocksHard. No
        // block is active on the very first swap, so nothing is deactivated then. The flag is
        // never cleared, so later games deactivate the previous index first. Random.Range with
        // ints excludes the maximum. The redraw loops need at least two entries, or they never
        // end.
        if (_blockSpawner == 5)
        {
            //If 5 blocks destoyed
            if (_count < 10)
            {
                //Switching on and off bool switcher 
                if (_fistStartBlockActivating)
                {
                    //If active already then run deactivate method 
                    Blocks[_blockRandomizer].SendMessage("Deactivate");
                }
                else
                {
                    //Turn it on for next time
                    _fistStartBlockActivating = true;
                }
                //New random recast block number
                int val = UnityEngine.Random.Range(0, Blocks.Length);
                //Loop for check new recast number not current
                while (val == _blockRandomizer)
                {
                    //If it is same number 
                    val = UnityEngine.Random.Range(0, Blocks.Length);
                }
                //Assign new number to current active block id
                _blockRandomizer = val;
                //Turn on new active block
                Blocks[_blockRandomizer].SendMessage("Activate");
               
            }
            else if (_count == 10)
            {
                //If 10 blocks already passed
                //Run deactivate method on classic block current id
                Blocks[_blockRandomizer].SendMessage("Deactivate");
                //Run deactivate method on hard block current id
                BlocksHard[_blockRandomizer].SendMessage("Deactivate");
                //New random recast block number
                int val = UnityEngine.Random.Range(0, Blocks.Length);
                //Loop for check new recast number not current
                while (val == _blockRandomizer)
                {
                    //If it is same number
                    val = UnityEngine.Random.Range(0, Blocks.Length);   
                }
                //Assign new number to current active block id
                _blockRandomizer = val;
                //Turn on new active block from hard list
                BlocksHard[_blockRandomizer].SendMessage("Activate");
            }
            else
            {
                //If count is bigger then 10
                //Run deactivate method on hard block current id
                BlocksHard[_blockRandomizer].SendMessage("Deactivate");
                //New random recast block number
                int val = UnityEngine.Random.Range(0, Blocks.Length);
                //Loop for check new recast number not current
                while (val == _blockRandomizer)
                {
                    //If it is same number
                    val = UnityEngine.Random.Range(0, Blocks.Length);
                }
                //Assign new number to current active block id
                _blockRandomizer = val;
                //Turn on new active block from hard list
                BlocksHard[_blockRandomizer].SendMessage("Activate");
            }
            //reset spawn id
            _blockSpawner = 0;
            //Change backgouund color
            ChangeBackgroundColor();
        }
        //After certain amount reduce the platform collider  bounce value
        //Change bounce material setting by  count value
        if (_count == 5)
        {
            // Counts are checked for exact values, so each bounce value is set once, as the score
            // reaches it.
            PhMat.bounciness = 1.05f;
        }
        else if (_count == 10)
        {
            // From 10 points on, bounces neither add nor lose speed.
            PhMat.bounciness = 1f;
        }
    }
    //Just a method to play or restard the game by pushing button
    public void PlayGame()
    {
        // _count is 0 here after GameOver, so this clears the old score from the label.
        CountLabel.text = "" + _count;
        //Reset platform after game over
        Platform.transform.eulerAngles = new Vector3(0, 0, 50);
        //Turn on slider
        Slider.SetActive(true);
        // Kept equal to the 50-degree angle given to Platform above.
        Slider.GetComponent<Slider>().value = 50;
        //For first start check bool value 
        if (_firstStart)
        {
            //Turn on tutorial
            Tutorial();
        }
        //Turn off button and set it to scene
        StartCoroutine("PlayBtnAnim");
        //Show the score count
        CountLabel.gameObject.GetComponent<Animator>().SetTrigger("Show");
        //Check the that this not ist play
        if (!_firstStart)
        {
            //Hide game over Texts
            GameOverCount.gameObject.GetComponent<Animator>().SetTrigger("Hide");
            GameOverHightScore.gameObject.GetComponent<Animator>().SetTrigger("Hide");
            GameOverGamePlayed.gameObject.GetComponent<Animator>().SetTrigger("Hide");
        }
        //Start ball
        Ball.GetComponentInChildren<Ball>().gameObject.SendMessage("StartMoving");
    }
    //Animation fof the button
    IEnumerator PlayBtnAnim()
    {
        //Play animation
        PlayButton.GetComponent<Animator>().SetTrigger("ScaleToZero");
        //Wait
        yield return new WaitForSeconds(0.5f);
        //Check it first start 
        if (_firstStart)
        {
            //Set new position to play button
            PlayButton.transform.position = PlayBtnPlace.position;
            //Reset bool value
            _firstStart= false;
        }
    }
    //Change background color
    private void ChangeBackgroundColor()
    {
        //Create value new randmon color 
        int val = UnityEngine.Random.Range(0, Color32S.Length);
        //set to object and send it to background
        _newColor = Color32S[val];
        //loop che the new color , send new radmo color if old color is equal
        while(_newColor == BackGround.color)
        {
            //Random recast 
            int val2 = UnityEngine.Random.Range(0, Color32S.Length);
            // Redraws until the color differs from the current background. Color32S needs at least
            // one such color, or this never ends.
            _newColor = Color32S[val2];
        }
        //Material is where color changed
        BackGround.color = _newColor;
    }
    //Game Over methode
    public void GameOver()
    {
        //Hide slider
        Slider.SetActive(false);
        //Hide current score
        CountLabel.gameObject.GetComponent<Animator>().SetTrigger("Hide");
        //Deactivate current active block
        Blocks[_blockRandomizer].SendMessage("Deactivate");
        //Deactivate current active hard block
        BlocksHard[_blockRandomizer].SendMessage("Deactivate");
        //Show the game over result 
        GameOverCount.gameObject.GetComponent<Animator>().SetTrigger("Show");
        // Shown before _count is reset at the end of this method.
        GameOverCount.text = "Score: " + _count;

        //Check the current result with player pref high score 
        int scoresCheck = PlayerPrefs.GetInt("HightScore");
        //If current result are bigger then previous high score
        if (scoresCheck <= _count)
        {
            //Then reset prefs score
            PlayerPrefs.SetInt("HightScore", _count);
        }
        //Show the prefs high score on screen
        GameOverHightScore.gameObject.GetComponent<Animator>().SetTrigger("Show");
        // Reads back the stored best. GetInt returned 0 on the first run, so the check above
        // stored this score. Ties rewrite the same value.
        GameOverHightScore.text = "Best Score: " + PlayerPrefs.GetInt("HightScore");
        //add counter game played
        PlayerPrefs.SetInt("GamePlayed", PlayerPrefs.GetInt("GamePlayed") + 1);
        //Show player prefs game played count on screen
        GameOverGamePlayed.text = "Game Played: " + PlayerPrefs.GetInt("GamePlayed");
        GameOverGamePlayed.gameObject.GetComponent<Animator>().SetTrigger("Show");
        //Scale the play button to 1 to become visible
        PlayButton.GetComponent<Animator>().SetTrigger("ScaleToOne");
        // Reset only after the result texts and the high score have used it.
        _count = 0;
        // Resetting both counters together keeps the next game's swaps at scores 5, 10, 15.
        _blockSpawner = 0;
        //Show ads
        if (Advertisement.isReady() && (PlayerPrefs.GetInt("GamePlayed") % 5) == 0)
        {
            // GamePlayed was just incremented, so games 5, 10, 15 and so on qualify. If no ad is
            // ready, that game's ad is skipped, not deferred.
            Advertisement.Show();
        }
    }
    //Tutorial 
    private void Tutorial()
    {
        //Animation for tutorial
        Finger.GetComponent<Animator>().SetTrigger("Play");
        ArrLeft.GetComponent<Animator>().SetTrigger("PlayLeft");
        ArrRight.GetComponent<Animator>().SetTrigger("PlayRight");
        //Hide tuor wait for 3 second
        StartCoroutine("HideTutorial");
    }
    /// <summary>
    /// Started by name through StartCoroutine, like PlayBtnAnim, so both must keep their names.
    /// Only the first PlayGame runs Tutorial. After 3 seconds these objects stay off for the rest
    /// of the scene.
    /// </summary>
    IEnumerator HideTutorial()
    {
        yield return new WaitForSeconds(3f);

        Finger.SetActive(false);
        ArrLeft.SetActive(false);
        ArrRight.SetActive(false);
    }
}
