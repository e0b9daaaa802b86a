/*
 * Builds an endless vertical level by recycling fixed pools of platforms, torches and green balls
 * upward instead of creating new objects. Start lays out the first platforms from five random base
 * coordinates, then places torches and balls, unless the game is in study mode. After that, each
 * time this object falls below generationPoint, Update moves it up one 12.8-unit band, leapfrogs
 * one of two section points by two bands, and refreshes that section's five platforms plus one
 * torch and one ball. Vertical balls come from a chain in which VerticalTimer raises a flag,
 * Update consumes it through GenerationVerticalGreeballs, and that method restarts the timer. The
 * public static flags needSecondBall and needDownVerticalTime are only read or reset in this
 * class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelGenerator : MonoBehaviour
{
    public static LevelGenerator Instance { get; private set; }

    public GameObject[] globalGenerationPoints;
    public GameObject[] platforms;
    public GameObject[] torchs;
    public GameObject[] greenballs;
    public GameObject[] verticalGreenballs;
    public GameObject[] coins;

    /// <summary>
    /// Five base positions chosen once in PlatformStartGeneration, one per row, with y spaced 2.56
    /// apart from -5.12 to 5.12. Every later platform placement is an offset of these.
    /// </summary>
    private Vector2[] platformsCoordinate;
    private GameObject player;
    private Vector2 playerNextPosition;
    public float timeMinForVerticalBalls;
    public float timeMaxForVerticalBalls;
    /// <summary>
    /// When set, each vertical drop adds a second ball in a different lane.
    /// </summary>
    public static bool needSecondBall = false;
    private bool needVerticalGreenball;

    public Transform generationPoint;
    /// <summary>
    /// One band holds five rows 2.56 apart, which totals 12.8.
    /// </summary>
    private const float GenerationBoxHeigh = 12.8f;
    /// <summary>
    /// Half-extents of the random box that torches are scattered in around a section point.
    /// </summary>
    private const float radiusTorchGenerationX = 1.6f;
    private const float radiusTorchGenerationY = 4.8f;
    public Transform playerCoordinate;

    private PlatformMover PM;
    private PlayerController PlayerController;

    /// <summary>
    /// Counts torch moves in the "L1BG1" level, where only two recycles move torches and later
    /// recycles hide them.
    /// </summary>
    private int torchCount = 0;
    private string levelName;
    /// <summary>
    /// Selects the section point (0 or 1) moved next. countBG2 alternates the same way over the
    /// torch and ball index.
    /// </summary>
    private int countBG = 0;
    private int countBG2 = 0;
    /// <summary>
    /// Grows by 25.6 each time both sections have moved. Traced from 0: platforms 0–4 go to base y
    /// + 12.8, platforms 5–9 to base y + 25.6, and then the next 0–4 pass uses base y + 12.8 +
    /// 25.6.
    /// </summary>
    private float multiplier = 0;
    public static bool needDownVerticalTime = false;

    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        Instance = this;
    }

    void Start()
    {
        // With myWorld 1 outside a shop world this gives "L1BG1", the only name
        // LevelTorchGeneration treats specially. Shop worlds use "BGS" instead of "BG".
        if (PlayerPrefs.GetInt("isShopWorld") != 1)
        {
            levelName = "L" + PlayerPrefs.GetInt("myWorld") + "BG1";
        }
        else
        {
            levelName = "L" + PlayerPrefs.GetInt("myWorld") + "BGS1";
        }
        needSecondBall = false;
        PlayerController = FindObjectOfType<PlayerController>();
        platformsCoordinate = new Vector2[5];
        // In study mode nothing is laid out and no vertical timer starts, and Update's recycle
        // also checks isStudy.
        if (GameController.isStudy == false)
        {
            PlatformStartGeneration();
            TorchStartGeneration();
            GreeballStartGeneration();
            StartCoroutine(VerticalTimer());
        }
    }

    /// <summary>
    /// Waits a random time between the min and max settings. Until jumpCount passes 10 it
    /// reschedules itself. Once it passes, it raises the flag and ends, and
    /// GenerationVerticalGreeballs starts the next wait.
    /// </summary>
    IEnumerator VerticalTimer()
    {
        yield return new WaitForSeconds(Random.Range(timeMinForVerticalBalls, timeMaxForVerticalBalls));
        if (GameController.Instance.jumpCount > 10)
        {
            needVerticalGreenball = true;
        }
        else
        {
            StartCoroutine(VerticalTimer());
        }
    }
    /// <summary>
    /// Every 13 seconds this lowers the maximum wait by 1, and it stops only when the value equals
    /// exactly 4. Starting from 7, it goes 6, 5, 4 and then stops.
    /// </summary>
    IEnumerator HardMode()
    {
        yield return new WaitForSeconds(13);
        timeMaxForVerticalBalls -= 1;
        if (timeMaxForVerticalBalls != 4)
        {
            StartCoroutine(HardMode());
        }
    }
    void Update()
    {
        // GenerationVerticalGreeballs clears this flag itself, so a drop happens once per timer
        // expiry.
        if (needVerticalGreenball == true)
        {
            GenerationVerticalGreeballs();
        }
        if (needDownVerticalTime == true)
        {
            needDownVerticalTime = false;
            StartCoroutine(HardMode());
        }
        // Moving this object up one band each time makes the check fire once for every band the
        // generation point climbs.
        if (transform.position.y < generationPoint.transform.position.y && GameController.isStudy == false)
        {
            int a = Random.Range(0, 2);
            transform.position = new Vector2(transform.position.x, transform.position.y + GenerationBoxHeigh);
            // Jumping a section by 25.6, which is two bands, lets the two sections leapfrog each
            // other.
            globalGenerationPoints[countBG].transform.position = new Vector2(globalGenerationPoints[countBG].transform.position.x, globalGenerationPoints[countBG].transform.position.y + 25.6f);

            // Section 0 refreshes platforms 0–4 one band up and section 1 refreshes platforms 5–9
            // two bands up. The second argument maps each index back to base coordinate 0–4.
            switch (countBG)
            {
                case 0:
                    for (int platformNumber = 0; platformNumber < 5; platformNumber++)
                    {
                        LevelPlatformGeneration(platformNumber, 0, 1);
                    }
                    break;
                case 1:
                    for (int platformNumber = 5; platformNumber < 10; platformNumber++)
                    {
                        LevelPlatformGeneration(platformNumber, 5, 2);
                    }
                    break;
            }
            if (countBG == 1)
            {
                countBG = 0;
                multiplier += 25.6f;
            }
            else
            {
                countBG++;
            }
            // This picks one of five lanes, 2.56 apart from -3.84 to 6.4, measured from the
            // section point.
            int countGreenBallPoint = Random.Range(0, 5);
            float greenBallY = 0;
            if (countGreenBallPoint == 0)
            {
                greenBallY = -3.84f;
            }
            else if (countGreenBallPoint == 1)
            {
                greenBallY = -1.28f;
            }
            else if (countGreenBallPoint == 2)
            {
                greenBallY = 1.28f;
            }
            else if (countGreenBallPoint == 3)
            {
                greenBallY = 3.84f;
            }
            else if (countGreenBallPoint == 4)
            {
                greenBallY = 6.4f;
            }

            // This brings back a ball hidden earlier, for example by the height check in
            // LevelBallsGeneration.
            if(greenballs[countBG2].activeSelf == false)
            {
                greenballs[countBG2].SetActive(true);
            }

            // The torch and ball both use the current countBG2 before it advances to the other
            // index.
            LevelTorchGeneration();
            LevelBallsGeneration(a, greenBallY, countBG2);
            countBG2++;
            if(countBG2 == 2)
            {
                countBG2 = 0;
            }
        }
    }

    /// <summary>
    /// The platform is disabled while it moves and re-enabled afterwards. The Animator bool "PL" or
    /// "PLS" plus the world number, for example "PL2", selects its look.
    /// </summary>
    private void LevelPlatformGeneration(int platformNumber, int number, int rate)
    {
        platforms[platformNumber].SetActive(false);
        // For example, with platformNumber 7, number 5 and rate 2, this uses base row 2 (y 0) and
        // sets y to 25.6 plus multiplier.
        platforms[platformNumber].transform.position = new Vector2(platformsCoordinate[platformNumber - number].x, platformsCoordinate[platformNumber - number].y + GenerationBoxHeigh * rate + multiplier);
        PM = platforms[platformNumber].GetComponent<PlatformMover>();
        PM.NewPlatformPosition();
        platforms[platformNumber].SetActive(true);

        if (PlayerPrefs.GetInt("isShopWorld") != 1)
        {
            platforms[platformNumber].GetComponent<Animator>().SetBool("PL" + PlayerPrefs.GetInt("myWorld"), true);
        }
        else
        {
            platforms[platformNumber].GetComponent<Animator>().SetBool("PLS" + PlayerPrefs.GetInt("myWorld"), true);
        }
    }

    /// <summary>
    /// Scatters the torch within ±1.6 in x and ±4.8 in y around the section point that matches
    /// countBG2.
    /// </summary>
    private void LevelTorchGeneration()
    {
        if (levelName == "L1BG1")
        {
            if (torchCount < 2)
            {
                torchs[countBG2].transform.position = new Vector2(globalGenerationPoints[countBG2].transform.position.x +
                Random.Range(-radiusTorchGenerationX, radiusTorchGenerationX), globalGenerationPoints[countBG2].transform.position.y +
                Random.Range(-radiusTorchGenerationY, radiusTorchGenerationY));
                torchCount++;
            }
            else
            {
                torchs[countBG2].SetActive(false);
            }
        }
        else
        {
            torchs[countBG2].transform.position = new Vector2(globalGenerationPoints[countBG2].transform.position.x +
           Random.Range(-radiusTorchGenerationX, radiusTorchGenerationX), globalGenerationPoints[countBG2].transform.position.y +
           Random.Range(-radiusTorchGenerationY, radiusTorchGenerationY));
        }

        // When MoveCheck is from 3 to 6, torches placed above y 50 are tinted grey, and nothing
        // here undoes the tint.
        if (GameController.Instance.MoveCheck > 2)
        {
            if (torchs[countBG2].transform.position.y > 50 && GameController.Instance.MoveCheck < 7)
            {
                torchs[countBG2].GetComponent<SpriteRenderer>().color = new Color(0.3f, 0.3f, 0.3f);
            }
        }
    }

    /// <summary>
    /// The ball sits 3 left of the generation point, at lane offset greenBallY. Ball 1 is hidden
    /// when it lands at y 49.92 or 47.36. Coins are placed only when CoinChecker.needCoin is set.
    /// </summary>
    private void LevelBallsGeneration(int a, float greenBallY, int countBG2)
    {
        greenballs[countBG2].transform.position = new Vector2(globalGenerationPoints[countBG2].transform.position.x - 3, globalGenerationPoints[countBG2].transform.position.y + greenBallY);
         if(countBG2 == 1)
         {
            // Approximate comparison is needed because the position is a sum of floats.
            if (Mathf.Approximately(greenballs[countBG2].transform.position.y, 49.92f))
            {
                greenballs[countBG2].SetActive(false);
            }
            else if (Mathf.Approximately(greenballs[countBG2].transform.position.y, 47.36f))
            {
                greenballs[countBG2].SetActive(false);
            }
         }

        greenballs[countBG2].GetComponent<GreenBallsMover>().AnimationCheck();
        if (CoinChecker.needCoin == true)
        {
            CoinMover();
        }
    }


    /// <summary>
    /// Float Random.Range includes both bounds, so x falls in [-3, 3]. Indices 0–4 sit one band
    /// below the base rows, 5–9 on them and 10–14 one band above, and higher indices are left
    /// alone.
    /// </summary>
    private void PlatformStartGeneration()
    {
        platformsCoordinate[0] = new Vector2(Random.Range(-3f, 3f), -5.12f);
        platformsCoordinate[1] = new Vector2(Random.Range(-3f, 3f), -2.56f);
        platformsCoordinate[2] = new Vector2(Random.Range(-3f, 3f), 0f);
        platformsCoordinate[3] = new Vector2(Random.Range(-3f, 3f), 2.56f);
        platformsCoordinate[4] = new Vector2(Random.Range(-3f, 3f), 5.12f);

        for (int i = 0; i < platforms.Length; i++)
        {
            if (i <= 4)
            {
                platforms[i].transform.position = new Vector2(platformsCoordinate[i].x, platformsCoordinate[i].y - GenerationBoxHeigh);
                platforms[i].SetActive(true);
            }
            else if (i <= 9)
            {
                platforms[i].transform.position = platformsCoordinate[i - 5];
                platforms[i].SetActive(true);
            }
            else if (i <= 14)
            {
                platforms[i].transform.position = new Vector2(platformsCoordinate[i - 10].x, platformsCoordinate[i - 10].y + GenerationBoxHeigh);
                platforms[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Each torch uses the section point with the same index, so torchs cannot be longer than
    /// globalGenerationPoints.
    /// </summary>
    private void TorchStartGeneration()
    {
        for (int i = 0; i < torchs.Length; i++)
        {
            torchs[i].transform.position = new Vector2(globalGenerationPoints[i].transform.position.x +
            Random.Range(-radiusTorchGenerationX, radiusTorchGenerationX), globalGenerationPoints[i].transform.position.y +
            Random.Range(-radiusTorchGenerationY, radiusTorchGenerationY));
            torchs[i].SetActive(true);
        }
    }

    /// <summary>
    /// Each ball draws a lane from PlayerController.moveCoordinate. A draw of the lowest lane
    /// becomes lane i + 1, so ball 0 then goes to lane 1 and ball 1 to lane 2.
    /// </summary>
    private void GreeballStartGeneration()
    {
        for (int i = 0; i < greenballs.Length; i++)
        {
            float greenBallY = 0;
            switch (Random.Range(0, 5))
            {
                case 0:
                    greenBallY = PlayerController.moveCoordinate[0].y;
                    break;
                case 1:
                    greenBallY = PlayerController.moveCoordinate[1].y;
                    break;
                case 2:
                    greenBallY = PlayerController.moveCoordinate[2].y;
                    break;
                case 3:
                    greenBallY = PlayerController.moveCoordinate[3].y;
                    break;
                case 4:
                    greenBallY = PlayerController.moveCoordinate[4].y;
                    break;
            }
            if (greenBallY == PlayerController.moveCoordinate[0].y)
            {
                greenBallY = PlayerController.moveCoordinate[i + 1].y;
            }
            greenballs[i].transform.position = new Vector2(globalGenerationPoints[i].transform.position.x - 4, globalGenerationPoints[i].transform.position.y + greenBallY);
            greenballs[i].SetActive(true);
        }
    }

    /// <summary>
    /// Fills only the first inactive slot. The lane follows the player's x: within ±0.2 it is the
    /// centre, above that 1.64, and below it -1.64. At exactly ±0.2 no branch matches and the ball
    /// keeps its old position.
    /// </summary>
    private void GenerationVerticalGreeballs()
    {
        needVerticalGreenball = false;
        for (int i = 0; i < verticalGreenballs.Length; i++)
        {
            if (verticalGreenballs[i].activeSelf != true)
            {
                if (playerCoordinate.transform.position.x > -0.2f && playerCoordinate.transform.position.x < 0.2f)
                {
                    verticalGreenballs[i].transform.position = new Vector2(0, playerCoordinate.transform.position.y + 9);
                }
                else if (playerCoordinate.transform.position.x > 0.2f)
                {
                    verticalGreenballs[i].transform.position = new Vector2(1.64f, playerCoordinate.transform.position.y + 9);
                }
                else if (playerCoordinate.transform.position.x < -0.2f)
                {
                    verticalGreenballs[i].transform.position = new Vector2(-1.64f, playerCoordinate.transform.position.y + 9);
                }
                verticalGreenballs[i].transform.rotation = Quaternion.Euler(0f, 0f, -90f);
                verticalGreenballs[i].SetActive(true);
                // The second ball takes the next slot, wrapping to 0, whether or not that slot is
                // active. It goes 8 units up in one of the two other lanes, so a player on the
                // right gets 0 or -1.64.
                if (needSecondBall)
                {
                    if (i == verticalGreenballs.Length - 1)
                    {
                        i = 0;
                    }
                    else
                    {
                        i++;
                    }
                    if (playerCoordinate.transform.position.x > -0.2f && playerCoordinate.transform.position.x < 0.2f)
                    {
                        int a = Random.Range(0, 2);
                        if (a == 0)
                        {
                            verticalGreenballs[i].transform.position = new Vector2(1.64f, playerCoordinate.transform.position.y + 8);
                        }
                        else
                        {
                            verticalGreenballs[i].transform.position = new Vector2(-1.64f, playerCoordinate.transform.position.y + 8);
                        }
                    }
                    else if (playerCoordinate.transform.position.x > 0.2f)
                    {
                        int a = Random.Range(0, 2);
                        if (a == 0)
                        {
                            verticalGreenballs[i].transform.position = new Vector2(0, playerCoordinate.transform.position.y + 8);
                        }
                        else
                        {
                            verticalGreenballs[i].transform.position = new Vector2(-1.64f, playerCoordinate.transform.position.y + 8);
                        }
                    }
                    else if (playerCoordinate.transform.position.x < -0.2f)
                    {
                        int a = Random.Range(0, 2);
                        if (a == 0)
                        {
                            verticalGreenballs[i].transform.position = new Vector2(0, playerCoordinate.transform.position.y + 8);
                        }
                        else
                        {
                            verticalGreenballs[i].transform.position = new Vector2(1.64f, playerCoordinate.transform.position.y + 8);
                        }
                    }
                    verticalGreenballs[i].transform.rotation = Quaternion.Euler(0f, 0f, -90f);
                    verticalGreenballs[i].SetActive(true);
                }
                break;
            }
        }
        // The next drop is scheduled whether or not a slot was free.
        StartCoroutine(VerticalTimer());
    }

    /// <summary>
    /// A roll of 0 out of three skips the coin. Otherwise the first active ball more than 7 above
    /// the player gets a coin at its height, with x in ±1.7. Coin 1 moves while the player is less
    /// than 8 above coin 0, and coin 0 moves after that. The request is cleared either way.
    /// </summary>
    public void CoinMover()
    {
        int countCoin = Random.Range(0, 3);
        for (int i = 0; i < greenballs.Length; i++)
        {
            if (greenballs[i].activeSelf == true)
            {
                if (greenballs[i].transform.position.y > player.transform.position.y + 7 && countCoin != 0)
                {
                    if (player.transform.position.y < coins[0].transform.position.y + 8)
                    {
                        coins[1].transform.position = new Vector2(Random.Range(-1.7f, 1.7f), greenballs[i].transform.position.y);
                    }
                    else
                    {
                        coins[0].transform.position = new Vector2(Random.Range(-1.7f, 1.7f), greenballs[i].transform.position.y);
                    }
                    break;
                }
            }
        }
        CoinChecker.needCoin = false;
    }
}
