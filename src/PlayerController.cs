/*
 * Drives the player. Taps and swipes request upward, left or right jumps, and Update moves the
 * body a little each frame. Update also awards score at each height checkpoint and tells
 * GameController when an upward jump lands so the next platform can appear. The needUpMove,
 * needLeftMove and needRightMove flags act as a lock so that one motion runs at a time; a move
 * requested meanwhile sets an iWanna flag, and IWanna replays a pending sideways move once an
 * upward jump lands. Trigger contacts handle coins, death with saved counters and achievements,
 * the tutorial finish, and a reset to the start.
 */
using UnityEngine.SocialPlatforms;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [HideInInspector]
    public Vector2[] moveCoordinate;    //Координаты для прыжка
    private float startMoveStep;      //Первый шаг
    public const float moveStep = 2.56f;        //Шаг вперед
    private const float horizontalStep = 1.6f;  //Шаг в право или влево
    private bool needUpMove;           //Нужен ли подъем
    private bool checkPoint;           //Веротмность набора точек
    /// <summary>
    /// Next height at which score is awarded; it starts at -6.52 in Start and rises by one 2.56
    /// step after each award.
    /// </summary>
    private float checkPointYPosition;          //Позиция по Y для защиты от IWanna
    [SerializeField]            //Для серрализации
    [Range(1, 6)]               //Дистанция между прыжками
    public int playerSpeed;

    private bool playerInRight;         //Игрок в правой части 
    private bool playerInLeft;          //Игрок в левой части

    private bool needLeftMove;          //Нужно ли передвинуться влево при прыжке
    private bool needRightMove;         //Нужно ли передвинуться в право при прыжке

    private bool iWannaRight;          // iWanna в право
    private bool iWannaLeft;           // iWanna в левую сторону
    private bool iWannaUp;             // iWanna прыгнуть вверх

    private Animator Animator;       //Аниматор игрока
    /// <summary>
    /// Target y of the current upward jump; MoveUp raises it by a step and Update lerps the player
    /// toward it.
    /// </summary>
    private float tempPlayerYPosition;  //Временная позиция для определения шага

    private GameController GameController;      //Game Controller
    /// <summary>
    /// A negative x means no touch start is pending; the swipe code acts only when x is zero or
    /// more and sets it back to -1 after each release.
    /// </summary>
    private Vector2 touchOrigin = -Vector2.one; //Нажатие пальца на экран телефона

    /// <summary>
    /// Set when an upward jump lands so the landing block in Update runs once; MoveUp clears it for
    /// the next jump.
    /// </summary>
    private bool stopSpam;             //Чтобы игрок не спамил iWanna

    //Achievements codes
    private const string achiv01 = "ACHIEVEMENT_ID_01";
    public const string achiv02 = "ACHIEVEMENT_ID_02";
    private const string achiv07 = "ACHIEVEMENT_ID_07";

    private void Awake()
    {
        Animator = GetComponent<Animator>();
    }


    private void Start()
    {
        startMoveStep = transform.position.y;
        tempPlayerYPosition = transform.position.y;
        GameController = FindObjectOfType<GameController>();
        checkPointYPosition = -6.52f;

        //Создаем вектор для прыжка игрока вверх
        moveCoordinate = new Vector2[5];
        // Builds five points at x 0, each 2.56 above the previous, from the starting y; a start of
        // -8.96 gives -8.96, -6.4, -3.84, -1.28 and 1.28.
        for (int i = 0; i < moveCoordinate.Length; i++)
        {
            moveCoordinate[i].x = 0;
            if (i == 0)
            {
                moveCoordinate[i].y = startMoveStep;
            }
            else
            {
                moveCoordinate[i].y = moveCoordinate[i - 1].y + moveStep;
            }
        }
    }

    void GetTheAchiv(string id)
    {
        // Progress is reported only while a local user is signed in, otherwise nothing is sent,
        // and the callback ignores the success flag.
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress(id, 100.0f, (bool success) =>
            {
            });
        }
    }

    //Движения игрока. Если игроку нужно, прыгнем ругого
    public void IWanna()
    {
        // At most one pending move is handled per call, checked left, then right, then up; a
        // pending up is only cleared, not performed.
        if (iWannaLeft == true && GameController.gameOver == false)
        {
            iWannaLeft = false;
            MoveLeft();
        }
        else if (iWannaRight == true && GameController.gameOver == false)
        {
            iWannaRight = false;
            MoveRight();
        }
        else if (iWannaUp == true && GameController.gameOver == false)
        {
            iWannaUp = false;
        }
    }

    public void MoveUp()
    {
        // The jump sound needs only that no sideways move is running, so it also plays after game
        // over, while the jump itself also needs the game to be running.
        if (needLeftMove == false && needRightMove == false)
        {
            Managers.Audio.PlaySound(Resources.Load("SFX/Jump") as AudioClip);
        }
        if (needRightMove == false && needLeftMove == false && GameController.gameOver == false)
        {
            GameController.stopMinus = true;
            stopSpam = false;
            iWannaUp = false;
            Animator.SetBool("MoveLeft", false);
            Animator.SetBool("MoveRight", false);
            Animator.SetBool("MoveUp", true);
            // needUpMove is not checked here, so a second tap during a jump raises the target by
            // one more step, and each target is the previous target plus 2.56 rather than the
            // current y plus 2.56.
            tempPlayerYPosition = tempPlayerYPosition + moveStep;
            needUpMove = true;
        }
        else if (GameController.gameOver == false)
        {
            iWannaUp = true;
        }
    }


    public void MoveLeft()
    {
        // The sound is skipped when the player already sits in the left lane; the move flag is
        // still set, but Update clears it on the next frame because x is already at or beyond
        // -1.6.
        if (needUpMove == false && needLeftMove == false && needRightMove == false && playerInLeft == false)
        {
            Managers.Audio.PlaySound(Resources.Load("SFX/Jump") as AudioClip);
        }
        if (needRightMove == false && needUpMove == false && GameController.gameOver == false)
        {
            iWannaLeft = false;
            Animator.SetBool("MoveUp", false);
            Animator.SetBool("MoveRight", false);
            Animator.SetBool("MoveLeft", true);
            needLeftMove = true;
        }
        else if (GameController.gameOver == false)
        {
            // A left request made during an upward or rightward move is remembered and replayed
            // when the next upward jump lands.
            iWannaLeft = true;
        }
    }



    public void MoveRight()
    {
        if (needUpMove == false && needLeftMove == false && needRightMove == false && playerInRight == false)
        {
            Managers.Audio.PlaySound(Resources.Load("SFX/Jump") as AudioClip);
        }
        if (needLeftMove == false && needUpMove == false && GameController.gameOver == false)
        {
            iWannaRight = false;
            Animator.SetBool("MoveUp", false);
            Animator.SetBool("MoveLeft", false);
            Animator.SetBool("MoveRight", true);
            needRightMove = true;
        }
        else if (GameController.gameOver == false)
        {
            // Same queuing as MoveLeft, mirrored for the right side.
            iWannaRight = true;
        }
    }



    private void Update()
    {
        //Game Score
        if (transform.position.y >= checkPointYPosition)
        {
            // Each time y reaches the threshold, 100 times scoreMultiply is added, so a multiplier
            // of 2 adds 200. The threshold then rises one step, so a large rise is credited over
            // several frames, one step per frame.
            GameController.countScoreMultiply++;
            checkPoint = true;
            GameController.playerScore += 100 * GameController.scoreMultiply;
        }

        if (checkPoint == true)
        {
            checkPointYPosition += moveStep;
            checkPoint = false;
        }


        // Lanes sit at x -1.6, 0 and 1.6. A move back from a side lane stops on the first frame x
        // crosses 0, so it may end slightly past 0, and a move outward stops once x reaches ±1.6
        // and marks that lane.
        if (transform.position.x >= 0 && playerInLeft == true)
        {
            Animator.SetBool("MoveRight", false);
            needRightMove = false;
            playerInLeft = false;
        }
        else if (transform.position.x <= 0 && playerInRight == true)
        {
            Animator.SetBool("MoveLeft", false);
            needLeftMove = false;
            playerInRight = false;
        }


        if (transform.position.x <= -horizontalStep)
        {
            Animator.SetBool("MoveLeft", false);
            needLeftMove = false;
            playerInLeft = true;
        }
        else if (transform.position.x >= horizontalStep)
        {
            Animator.SetBool("MoveRight", false);
            needRightMove = false;
            playerInRight = true;
        }

        // Landing is accepted within 0.1 of the target because Lerp approaches it ever more
        // slowly; countCoroutine is zeroed before startWaitTime is called.
        if (transform.position.y >= tempPlayerYPosition - 0.1f && needUpMove == true && stopSpam == false)
        {
            needUpMove = false;
            stopSpam = true;
            Animator.SetBool("MoveUp", false);
            IWanna();
            GameController.countCoroutine = 0;
            //Coroutine - вызывает платформу для следующего прыжка
            GameController.startWaitTime();
        }

        //Движение игрока с условиями
        if (needLeftMove == true && needUpMove == false && needRightMove == false)
        {
            // Sideways speed is playerSpeed times 1.5 units per second; with playerSpeed 4 that is
            // 6 per second, so a 1.6-unit lane change takes about 0.27 seconds.
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x - horizontalStep, transform.position.y), playerSpeed * Time.deltaTime * 1.5f);
        }
        else if (needRightMove == true && needUpMove == false && needLeftMove == false)
        {
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x + horizontalStep, transform.position.y), playerSpeed * Time.deltaTime * 1.5f);
        }
        else if (needUpMove == true && needLeftMove == false && needRightMove == false)
        {
            // Each frame covers a playerSpeed × deltaTime fraction of the remaining gap, so the
            // climb slows as it nears the target.
            transform.position = Vector2.Lerp(transform.position, new Vector2(transform.position.x, tempPlayerYPosition), playerSpeed * Time.deltaTime);
        }


        //Упрвление MobilePlatform
        if (GameController.gameName.activeSelf == false && GameController.manualWindow.activeSelf == false && GameController.gameOver == false && Input.touchCount > 0)
        {
            Touch myTouch = Input.touches[0];
            if (myTouch.phase == TouchPhase.Began)
            {
                touchOrigin = myTouch.position;
            }
            else if (myTouch.phase == TouchPhase.Ended && touchOrigin.x >= 0)
            {
                Vector2 touchEnd = myTouch.position;
                float x = touchEnd.x - touchOrigin.x;
                float y = touchEnd.y - touchOrigin.y;
                touchOrigin.x = -1;
                // A drag wider than 50 pixels that is also wider than it is tall is a swipe: x 80
                // with y 30 moves right, while x 80 with y 120 does nothing. Anything within 50
                // horizontal pixels is a tap.
                if (x > 50 || x < -50)
                {
                    if (Mathf.Abs(x) > Mathf.Abs(y) && GameController.gameOver == false)
                    {
                        if (x > 0)
                        {
                            MoveRight();
                        }
                        else
                        {
                            MoveLeft();
                        }
                    }
                }
                else
                {
                    if (GameController.gameOver == false)
                    {
                        // jumpCount rises on every tap, even when MoveUp only queues the jump;
                        // PlatformMover reads it to slow early platforms.
                        GameController.Instance.jumpCount++;
                        MoveUp();
                    }
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        //Проверка игрока с монетой
        if (other.gameObject.tag == "Coin")
        {
            Managers.Audio.PlaySound(Resources.Load("SFX/Coin") as AudioClip);
            // Achievement 07 is reported only on the first coin ever collected, because the saved
            // ACHV_07 flag blocks any repeat.
            if (PlayerPrefs.GetInt("ACHV_07") != 1)
            {
                PlayerPrefs.SetInt("ACHV_07", 1);
                GetTheAchiv(achiv07);
            }
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 1);
            // The collected coin is moved to the origin and hidden, and the EasyCoin1 object is
            // shown.
            other.gameObject.transform.position = Vector2.zero;
            other.gameObject.SetActive(false);
            GameController.Instance.EasyCoin1.SetActive(true);
        }

        //Проверка игрока со смерью (не в обучении)
        else if (!GameController.isStudy)
        {
            Managers.Audio.PlaySound(Resources.Load("SFX/PlayerDie") as AudioClip);

            // The saved death count stops at 301; achievement 01 fires on the first death and
            // achievement 02 on the death that brings the count to 300.
            if (PlayerPrefs.GetInt("TotalDies") < 301)
            {
                PlayerPrefs.SetInt("TotalDies", PlayerPrefs.GetInt("TotalDies") + 1);
            }
            if (PlayerPrefs.GetInt("TotalDies") == 1)
            {
                GetTheAchiv(achiv01);
            }
            else if (PlayerPrefs.GetInt("TotalDies") == 300)
            {
                GetTheAchiv(achiv02);
            }
            GameController.gameOver = true;
            GameController.Instance.GameOver();
            // Disabling the collider stops any further trigger events after death.
            gameObject.GetComponent<CircleCollider2D>().enabled = false;
            Animator.SetBool("Die", true);  //Анимация смерти
        }

        //Проверка окончания обучения
        else if (other.gameObject.tag == "Finish")
        {
            GetComponent<CircleCollider2D>().enabled = false;
            GameController.gameOver = true;
            GameController.finalStudyLogo.SetActive(true);
            GameController.BG.SetActive(true);

        }
        //Проверка платформы
        else
        {
            // Any other tutorial contact clears all motion flags and puts both the player and the
            // jump target back at x 0, y -8.96.
            needLeftMove = needRightMove = needUpMove = false;
            tempPlayerYPosition = -8.96f;
            transform.position = new Vector2(0, -8.96f);
            Animator.SetBool("MoveUp", false);
            Animator.SetBool("MoveLeft", false);
            Animator.SetBool("MoveRight", false);
        }
    }

    public void PlayerOff()
    {
        gameObject.SetActive(false);        //Отключение игрока
    }

}
