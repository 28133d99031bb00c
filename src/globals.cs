/*
 * Runs the menu, controls and game screens of a grid snake game, and holds the static flags the
 * other scripts read and set. On each game step, Update moves a head position one cell, wrapping
 * at the edges, spawns a cube named after a rising id, and destroys the cube maxLength ids back so
 * the tail follows. Cubes report back only through statics: eating raises maxLength and sets
 * addItem, and a crash sets endTheGame, which Update turns into endGame. loadLevel rebuilds walls
 * from a map texture after clearWalls has made existing walls destroy themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class globals : MonoBehaviour
{
    /// <summary>
    /// Set by a cube that ate an item; Update then spawns one replacement at a random cell and
    /// clears the flag.
    /// </summary>
    public static bool addItem = false;
    /// <summary>
    /// An item eaten while this is one or less is removed and respawned without scoring.
    /// </summary>
    public static int framesSinceNewItem = 0;
    public static bool endTheGame = false;
    /// <summary>
    /// Cubes and items destroy themselves whenever this is not game.
    /// </summary>
    public static string myScreen = "game";
    public static float speed = 1f;
    /// <summary>
    /// Counts down in seconds, and a negative value triggers one step.
    /// </summary>
    public static float timeUntilSpawn = 1;
    /// <summary>
    /// length counts live cubes, and maxLength is how many may exist; score is maxLength minus 3.
    /// </summary>
    public static int length = 3;
    public static int maxLength = 3;
    /// <summary>
    /// While this is true, every wall destroys itself in its own Update.
    /// </summary>
    public static bool clearWalls = true;
    /// <summary>
    /// Set to 25 on each eat and lowered by one per step; what is left is added to maxLength at the
    /// next eat.
    /// </summary>
    public static int bonus = 0;
    public static int scoreOffset = 0;
    public static bool isPaused = false;
    public int curMap = 0;
    public int curSpeed = 0;
    public string[] speedList;
    public string direction = "up";
    public Vector2 posn = new Vector2(0, 0);
    public GameObject item = null;
    public GameObject snakeCube = null;
    public GameObject tempWall = null;
    public GameObject wall = null;
    public GameObject tempObject = null;
    /// <summary>
    /// Id of the newest cube; cubes are named x plus this id, so the tail cube can be found by
    /// name.
    /// </summary>
    public int myid = 0;
    public int score = 0;
    public Font myFont = null;
    public string nextDirection;
    public int highScore = 0;
    /// <summary>
    /// This is the layout size that every GUI rectangle is drawn in before scaling to the real
    /// screen.
    /// </summary>
    public float sw = 2048;
    public float sh = 1536;
    public Texture2D trans = null;
    public Texture2D darkTrans = null;
    public Texture2D lightTrans = null;
    public Texture2D levelTex = null;
    public void Start()
    {
        speedList = new string[5];
        speedList[0] = "SLOW";
        speedList[1] = "NORMAL";
        speedList[2] = "FAST";
        speedList[3] = "V FAST";
        speedList[4] = "V V FAST";
        // Adds a zero entry for each of the six maps that has none; loadLevel then reloads
        // highScore for curMap.
        for (var i = 0; i < 6; i++)
            if (PlayerPrefs.HasKey("highScore" + i.ToString()))
                highScore = PlayerPrefs.GetInt("highScore" + i.ToString());
            else
                PlayerPrefs.SetInt("highScore" + i.ToString(), 0);
        myScreen = "menu";
        // Draws the current map with tempWall objects as a preview behind the menu.
        StartCoroutine_Auto(loadLevel(false));
    }
    /// <summary>
    /// real picks the wall prefab over tempWall. Each pixel whose red channel is exactly 1 becomes
    /// a wall at (column - 26, row - 18), so pixel (0,0) lands at (-26,-18) and pixel (26,18) at
    /// the origin.
    /// </summary>
    public System.Collections.IEnumerator loadLevel(bool real)
    {
        highScore = PlayerPrefs.GetInt("highScore" + curMap.ToString());
        clearWalls = true;
        // The wait lets every wall's Update see clearWalls as true before the flag is cleared and
        // new walls are made.
        yield return new WaitForSeconds(0.1f);
        // D2 pads the index, so map 3 loads the resource map03.
        levelTex = (Texture2D)Resources.Load("map" + curMap.ToString("D2"));
        clearWalls = false;
        for (var i = 0; i < levelTex.height; i++)
            for (var j = 0; j < levelTex.width; j++)
                if (levelTex.GetPixel(j, i).r == 1)
                    if (!real)
                    {
                        tempObject = (GameObject)Instantiate(tempWall, new Vector3(j - 26, i - 18, 0), Quaternion.identity);
                        tempObject.name = "wall";
                    }
                    else
                    {
                        tempObject = (GameObject)Instantiate(wall, new Vector3(j - 26, i - 18, 0), Quaternion.identity);
                        tempObject.name = "wall";
                    }
    }
    public void startGame()
    {
        posn = new Vector2(0, 0);
        isPaused = false;
        myScreen = "game";
        // curSpeed 0 gives 0.125 seconds per step, and curSpeed 4 gives 0.025 seconds.
        speed = 0.025f + (4 - curSpeed) * 0.025f;
        maxLength = 3;
        // With no cubes and maxLength 3, three cubes build up before the tail starts dropping, and
        // score starts at zero.
        length = 0;
        timeUntilSpawn = 0.15f;
        myid = 0;
        addItem = false;
        endTheGame = false;
        bonus = 0;
        scoreOffset = 0;
        direction = "up";
        nextDirection = "up";
        // loadLevel raises clearWalls first, so walls left from the menu are removed before the
        // real ones are built.
        StartCoroutine_Auto(loadLevel(true));
        // Four starting items sit 15 cells from the centre, one in each direction.
        tempObject = (GameObject)Instantiate(item, new Vector3(15, 0, 0), Quaternion.identity);
        tempObject.name = "item";
        tempObject = (GameObject)Instantiate(item, new Vector3(0, 15, 0), Quaternion.identity);
        tempObject.name = "item";
        tempObject = (GameObject)Instantiate(item, new Vector3(-15, 0, 0), Quaternion.identity);
        tempObject.name = "item";
        tempObject = (GameObject)Instantiate(item, new Vector3(0, -15, 0), Quaternion.identity);
        tempObject.name = "item";
    }
    public System.Collections.IEnumerator endGame()
    {
        clearWalls = true;
        yield return new WaitForSeconds(0.1f);
        // loadLevel runs up to its first wait right away, reloading highScore from storage, so
        // score is compared with the stored record rather than the live one raised during play.
        StartCoroutine_Auto(loadLevel(false));
        if (score > highScore)
        {
            PlayerPrefs.SetInt("highScore" + curMap.ToString(), score);
            highScore = score;
        }
        PlayerPrefs.Save();
        // Leaving the game screen also makes every cube and item destroy itself.
        myScreen = "menu";
    }
    public void Update()
    {
        score = maxLength - 3;
        if (myScreen == "game")
        {
            if (score + scoreOffset > highScore)
                highScore = score + scoreOffset;
            if (!isPaused)
            {
                framesSinceNewItem++;
                if (endTheGame)
                {
                    StartCoroutine_Auto(endGame());
                    // Clearing the flag right after the start keeps endGame from starting again on
                    // the next frame.
                    endTheGame = false;
                }
                if (addItem)
                {
                    // Integer Random.Range excludes its upper bound, so x falls in -25..24 and y
                    // in -17..16.
                    tempObject = (GameObject)Instantiate(item, new Vector3(UnityEngine.Random.Range(-25, 25), UnityEngine.Random.Range(-17, 17), 0), Quaternion.identity);
                    tempObject.name = "item";
                    addItem = false;
                    framesSinceNewItem = 0;
                }
                timeUntilSpawn -= Time.deltaTime;
                if (timeUntilSpawn < 0)
                {
                    // Adding speed back keeps the leftover time, so steps keep an even rate, at
                    // most one per frame.
                    timeUntilSpawn += speed;
                    // The direction changes only at a step, so of several presses within one step
                    // only the last counts.
                    direction = nextDirection;
                    if (bonus > 0)
                        bonus--;
                    if (direction == "up")
                    {
                        posn.y++;
                        // y runs through -18..18, and a step up from 18 lands on -18.
                        if (posn.y > 18)
                            posn.y = -18;
                    }
                    else if (direction == "down")
                    {
                        posn.y--;
                        if (posn.y < -18)
                            posn.y = 18;
                    }
                    else if (direction == "left")
                    {
                        posn.x--;
                        // x runs through -26..26 and wraps the same way.
                        if (posn.x < -26)
                            posn.x = 26;
                    }
                    else if (direction == "right")
                    {
                        posn.x++;
                        if (posn.x > 26)
                            posn.x = -26;
                    }
                    myid++;
                    tempObject = (GameObject)Instantiate(snakeCube, new Vector3(posn.x, posn.y, 0), Quaternion.identity);
                    tempObject.name = "x" + myid;
                    length++;
                    // With myid 10 and maxLength 3, cube x7 is destroyed and x8 to x10 remain;
                    // after growth, no cube is dropped until length catches up.
                    if (length > maxLength)
                    {
                        Destroy(GameObject.Find("x" + (myid - maxLength).ToString()));
                        length--;
                    }
                }
                // Only an axis past 0.9 counts, and the reverse of the current direction is
                // refused; if several hold, the last check wins.
                if (Input.GetAxis("Vertical") > 0.9f && direction != "down")
                    nextDirection = "up";
                if (Input.GetAxis("Vertical") < -0.9f && direction != "up")
                    nextDirection = "down";
                if (Input.GetAxis("Horizontal") > 0.9f && direction != "left")
                    nextDirection = "right";
                if (Input.GetAxis("Horizontal") < -0.9f && direction != "right")
                    nextDirection = "left";
            }
            // This runs even while paused, so the same button also unpauses.
            if (Input.GetButtonDown("Pause"))
            {
                isPaused = !isPaused;
                if (isPaused)
                    audioManager.playSound = 4;
                else
                    audioManager.playSound = 5;
            }
        }
    }
    public void OnGUI()
    {
        GUI.skin.label.font = myFont;
        GUI.skin.button.font = myFont;
        GUI.contentColor = new Color(0, 0, 0);
        // On a 1024 by 768 window both factors are 0.5.
        var horzScale = Screen.width / sw;
        var vertScale = Screen.height / sh;
        GUI.skin.button.active.background = darkTrans;
        GUI.skin.button.focused.background = darkTrans;
        GUI.skin.button.hover.background = lightTrans;
        GUI.skin.button.normal.background = trans;
        GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(horzScale, vertScale, 1));
        if (myScreen == "menu")
        {
            GUI.skin.label.alignment = TextAnchor.MiddleRight;
            if (GUI.Button(new Rect(512, 256, 1024, 128), "SNAKE ME DO"))
            {
            }
            if (GUI.Button(new Rect(512, 512, 1024, 128), "START GAME"))
            {
                startGame();
                audioManager.playSound = 1;
            }
            if (GUI.Button(new Rect(384, 768, 128, 128), "<"))
            {
                audioManager.playSound = 1;
                // Maps wrap through 0..5, matching the six high score keys, and each change
                // redraws the preview.
                curMap--;
                if (curMap < 0)
                    curMap = 5;
                StartCoroutine_Auto(loadLevel(false));
            }
            GUI.Label(new Rect(512, 768, 512, 128), "MAP:");
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
            GUI.Label(new Rect(1024, 768, 512, 128), curMap.ToString());
            if (GUI.Button(new Rect(1536, 768, 128, 128), ">"))
            {
                audioManager.playSound = 1;
                curMap++;
                if (curMap > 5)
                    curMap = 0;
                StartCoroutine_Auto(loadLevel(false));
            }
            GUI.skin.label.alignment = TextAnchor.MiddleRight;
            if (GUI.Button(new Rect(384, 896, 128, 128), "<"))
            {
                audioManager.playSound = 1;
                // Wraps through 0..4, the indexes of speedList.
                curSpeed--;
                if (curSpeed < 0)
                    curSpeed = 4;
            }
            GUI.Label(new Rect(512, 896, 512, 128), "SPEED:");
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
            GUI.Label(new Rect(1024, 896, 512, 128), speedList[curSpeed]);
            if (GUI.Button(new Rect(1536, 896, 128, 128), ">"))
            {
                audioManager.playSound = 1;
                curSpeed++;
                if (curSpeed > 4)
                    curSpeed = 0;
            }
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
            // D5 pads with zeros, so a score of 42 shows as 00042.
            GUI.Label(new Rect(512, 1024, 1024, 128), "HIGH SCORE:" + highScore.ToString("D5"));
            if (GUI.Button(new Rect(512, 1280, 1024, 128), "CONTROLS"))
            {
                audioManager.playSound = 1;
                myScreen = "controls";
                PlayerPrefs.Save();
            }
            if (GUI.Button(new Rect(128, 1280, 128, 128), "X"))
            {
                audioManager.playSound = 1;
                PlayerPrefs.Save();
                Application.Quit();
            }
        }
        else if (myScreen == "controls")
        {
            if (GUI.Button(new Rect(512, 256, 1024, 128), "CONTROLS"))
            {
            }
            if (GUI.Button(new Rect(512, 512, 1024, 640), "W = UP   \n\nA = DOWN \n\nS = LEFT \n\nD = RIGHT\n\nDOOP DEE DOOP\n\nEXAMPLE STUDIO"))
            {
            }
            if (GUI.Button(new Rect(128, 1280, 128, 128), "<"))
            {
                audioManager.playSound = 1;
                myScreen = "menu";
                PlayerPrefs.Save();
            }
        }
        else if (myScreen == "game")
        {
            GUI.skin.label.alignment = TextAnchor.UpperLeft;
            GUI.Label(new Rect(16, 16, 600, 200), "SCORE: " + (score + scoreOffset).ToString("D5"));
            GUI.skin.label.alignment = TextAnchor.UpperCenter;
            GUI.Label(new Rect(0, 16, 2048, 200), "BONUS: " + bonus.ToString("D2"));
            GUI.skin.label.alignment = TextAnchor.UpperRight;
            GUI.Label(new Rect(1400, 16, 600, 200), "HIGH: " + highScore.ToString("D5"));
        }
    }
}
