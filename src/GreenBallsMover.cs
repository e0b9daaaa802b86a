/*
 * Drives the green ball obstacles. Start reads the object's tag once and sets at most one of ten
 * mode flags, and Update runs only the branch for that flag. Two balls loop around four waypoints
 * taken from the controller, five slide right and wrap across the controller's X bounds, one
 * bounces vertically and two bounce horizontally. An untagged ball drifts left or right at a speed
 * that rises with the player's jump count. A random direction chosen in Start is used by the
 * bouncing and untagged modes, and AnimationCheck is called from the first Update to set the
 * animator bool for the current world.
 */
using UnityEngine;

public class GreenBallsMover : MonoBehaviour {

    // Var ---------------------------------
    GameController GameController;  // Connect to game contoller
    /// <summary>
    /// Cached in Awake, so AnimationCheck can use it from the first Update, after Start has found
    /// the controller.
    /// </summary>
    private Animator ballAnimator;
    /// <summary>
    /// Recomputed every Update from the jump count, but only the untagged branch moves with it.
    /// </summary>
    private float speed;

    // Metod Horizontal ball 1
    private bool B1_GreenballOne;
    private bool B1_GreenballTwo;
    /// <summary>
    /// These are indices into BGB_MoveCoordinate for the waypoint each B1 ball is heading to. The
    /// two balls start two steps apart (3 and 1) on the same four-point loop.
    /// </summary>
    int B1_NextPositionBallOne = 3;
    int B1_NextPositionBallTwo = 1;

    // Method horizontal ball 2
    private bool B2_GreenballOne;
    private bool B2_GreenballTwo;
    private bool B2_GreenballThree;
    private bool B2_GreenballFour;
    private bool B2_GreenballFive;

    // Vertical metod ball 3
    private bool B3_GreenballOne;
    /// <summary>
    /// Chosen at random per instance in Start. True means up for the B3 ball and right for the B4
    /// and untagged balls.
    /// </summary>
    private bool direction;
    /// <summary>
    /// Set as soon as AnimationCheck runs, so Update calls it only once.
    /// </summary>
    private bool animationCheck;


    // Horizontal metode ball 4
    private bool B4_GreenballOne;
    private bool B4_GreenballTwo;


    // -------------------------------------

    // Main game cicle methods -------------
    private void Awake()
    {
        ballAnimator = GetComponent<Animator>();
    }
    void Start () {
        GameController = FindObjectOfType<GameController>();


        // Tags are compared in order, and only the first match sets a flag. A tag not in this list
        // leaves all ten flags false, which selects the untagged drifting branch in Update.
        if (this.gameObject.tag == "B1_BallOne")
        {
            B1_GreenballOne = true;
        }
        else if (this.gameObject.tag == "B1_BallTwo")
        {
            B1_GreenballTwo = true;
        }
        else if (this.gameObject.tag == "B2_BallOne")
        {
            B2_GreenballOne = true;
        }
        else if (this.gameObject.tag == "B2_BallTwo")
        {
            B2_GreenballTwo = true;
        }
        else if (this.gameObject.tag == "B2_BallThree")
        {
            B2_GreenballThree = true;
        }
        else if (this.gameObject.tag == "B2_BallFour")
        {
            B2_GreenballFour = true;
        }
        else if (this.gameObject.tag == "B2_BallFive")
        {
            B2_GreenballFive = true;
        }
        else if (this.gameObject.tag == "B3_BallOne")
        {
            B3_GreenballOne = true;
        }
        else if (this.gameObject.tag == "B4_BallOne")
        {
            B4_GreenballOne = true;
        }
        else if (this.gameObject.tag == "B4_BallTwo")
        {
            B4_GreenballTwo = true;
        }

        // Random.Range with int bounds excludes the maximum, so this yields 0 or 1, giving each
        // direction an even chance.
        if (Random.Range(0, 2) == 0)
        {
            direction = false;
        }
        else
        {
            direction = true;
        }

        // This mirrors the sprite for a leftward start. The check below clears the flip again for
        // any tagged ball, so only untagged balls keep it; B4 balls set their own flip when they
        // reach a bound.
        if (!direction)
        {
            this.gameObject.GetComponent<SpriteRenderer>().flipX = true;
        }

        if (B1_GreenballOne || B1_GreenballTwo || B2_GreenballOne || B2_GreenballTwo || B2_GreenballThree || B2_GreenballFour || B2_GreenballFive || B3_GreenballOne || B4_GreenballOne || B4_GreenballTwo)
        {
            this.gameObject.GetComponent<SpriteRenderer>().flipX = false;
        }
    }

    void Update () {
            // Speed
        if (GameController.Instance.jumpCount < 4)
        {
            speed = GameController.Instance.greenBallSpeed / 1.7f;
        }
        else if (GameController.Instance.jumpCount < 12)
        {
            speed = GameController.Instance.greenBallSpeed / 1.3f;
        }
        else
        {
           speed = GameController.Instance.greenBallSpeed;
        }

        if (!animationCheck)
        {
            AnimationCheck();
        }

        // 1 Method of horizontal balls
        if (B1_GreenballOne)
        {
            // Each frame the ball moves toward its current waypoint at B1_Speed. MoveTowards
            // returns the target exactly once it is within one step, so these exact float
            // comparisons become true on arrival and the index advances.
            if (transform.position.x == GameController.BGB_MoveCoordinate[B1_NextPositionBallOne].x)
            {
                if (transform.position.y == GameController.BGB_MoveCoordinate[B1_NextPositionBallOne].y)
                {

                     // The index runs 3 → 0 → 1 → 2 → 3, so BGB_MoveCoordinate needs at least four
                     // entries.
                     if (B1_NextPositionBallOne < 3)
                    {
                        B1_NextPositionBallOne += 1;
                    }
                    else
                    {
                        B1_NextPositionBallOne = 0;
                    }

                    // Rotation is chosen by the next target: 0° toward index 0, −90° toward 1,
                    // −180° toward 2 and 90° toward 3. Example: arriving at point 3 wraps the
                    // index to 0 and sets 0°.
                    if (B1_NextPositionBallOne == 3)
                    {
                        transform.rotation = Quaternion.Euler(0, 0, 90);
                    }
                    else if (B1_NextPositionBallOne == 0)
                    {
                        transform.rotation = Quaternion.Euler(0, 0, 0);
                    }
                    else if (B1_NextPositionBallOne == 1)
                    {
                        transform.rotation = Quaternion.Euler(0, 0, -90);
                    }
                    else if (B1_NextPositionBallOne == 2)
                    {
                        transform.rotation = Quaternion.Euler(0, 0, -180);
                    }

                }

            }
            transform.position = Vector2.MoveTowards(transform.position, GameController.BGB_MoveCoordinate[B1_NextPositionBallOne],
        GameController.B1_Speed * Time.deltaTime);
        }
        else if (B1_GreenballTwo)
        {
            // This is the same waypoint loop as the first B1 ball, using its own index so the two
            // balls keep their offset.
            if (transform.position.x == GameController.BGB_MoveCoordinate[B1_NextPositionBallTwo].x)
            {
                if (transform.position.y == GameController.BGB_MoveCoordinate[B1_NextPositionBallTwo].y)
                {

                    if (B1_NextPositionBallTwo < 3)
                    {
                        B1_NextPositionBallTwo += 1;
                    }
                    else
                    {
                        B1_NextPositionBallTwo = 0;
                    }

                    if (B1_NextPositionBallTwo == 3)
                    {
                        transform.rotation = Quaternion.Euler(0, 0, 90);
                    }
                    else if (B1_NextPositionBallTwo == 0)
                    {
                        transform.rotation = Quaternion.Euler(0, 0, 0);
                    }
                    else if (B1_NextPositionBallTwo == 1)
                    {
                        transform.rotation = Quaternion.Euler(0, 0, -90);
                    }
                    else if (B1_NextPositionBallTwo == 2)
                    {
                        transform.rotation = Quaternion.Euler(0, 0, -180);
                    }

                }
                
            }
            transform.position = Vector2.MoveTowards(transform.position, GameController.BGB_MoveCoordinate[B1_NextPositionBallTwo],
        GameController.B1_Speed * Time.deltaTime);
        }

        // Horizontal metod ball 2
        else if (B2_GreenballOne)
        {
            // All five B2 branches behave the same: the ball moves right at B2_Speed, and on
            // reaching maximumBallX it is placed at minimumBallX at the same height, giving an
            // endless scroll.
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x + 1, transform.position.y),
                GameController.B2_Speed * Time.deltaTime);

            if (transform.position.x >= GameController.maximumBallX )
            {
                transform.position = new Vector2(GameController.minimumBallX, transform.position.y);
            }
            else if (transform.position.x <= GameController.minimumBallX)
            {
                transform.position = new Vector2(GameController.maximumBallX, transform.position.y);
            }

        }
        else if (B2_GreenballTwo)
        {
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x + 1, transform.position.y),
                GameController.B2_Speed * Time.deltaTime);

            if (transform.position.x >= GameController.maximumBallX)
            {
                transform.position = new Vector2(GameController.minimumBallX, transform.position.y);
            }
            else if (transform.position.x <= GameController.minimumBallX)
            {
                transform.position = new Vector2(GameController.maximumBallX, transform.position.y);
            }

        }
        else if (B2_GreenballThree)
        {
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x + 1, transform.position.y),
                GameController.B2_Speed * Time.deltaTime);

            if (transform.position.x >= GameController.maximumBallX)
            {
                transform.position = new Vector2(GameController.minimumBallX, transform.position.y);
            }
            else if (transform.position.x <= GameController.minimumBallX)
            {
                transform.position = new Vector2(GameController.maximumBallX, transform.position.y);
            }

        }
        else if (B2_GreenballFour)
        {
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x + 1, transform.position.y),
                GameController.B2_Speed * Time.deltaTime);

            if (transform.position.x >= GameController.maximumBallX)
            {
                transform.position = new Vector2(GameController.minimumBallX, transform.position.y);
            }
            else if (transform.position.x <= GameController.minimumBallX)
            {
                transform.position = new Vector2(GameController.maximumBallX, transform.position.y);
            }

        }
        else if (B2_GreenballFive)
        {
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x + 1, transform.position.y),
                GameController.B2_Speed * Time.deltaTime);

            if (transform.position.x >= GameController.maximumBallX)
            {
                transform.position = new Vector2(GameController.minimumBallX, transform.position.y);
            }
            else if (transform.position.x <= GameController.minimumBallX)
            {
                transform.position = new Vector2(GameController.maximumBallX, transform.position.y);
            }

        }

        // Vertical metod ball 3
        else if (B3_GreenballOne)
        {
            // The B3 ball moves at B3_Speed and turns at fixed heights. At or below 47.36 it heads
            // up facing 90°; at or above 49.92 it heads down facing −90°.
            if (direction)
            {
                transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x, transform.position.y + 1),
                GameController.B3_Speed * Time.deltaTime);
            }
            else if (!direction)
            {
                transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x, transform.position.y -1),
                GameController.B3_Speed * Time.deltaTime);
            }


            if (transform.position.y <= 47.36f)
            {
                direction = true;
                transform.rotation = Quaternion.Euler(0, 0, 90);
            }
            else if (transform.position.y >= 49.92f)
            {
                direction = false;
                transform.rotation = Quaternion.Euler(0, 0, -90);
            }
        }

        // Horizontal metod ball 4
        else if (B4_GreenballOne)
        {
            // The B4 ball moves at B4_Speed between x −1.92 and 1.92, and its sprite is flipped
            // only while it moves left.
            if (direction)
            {
                transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x + 1, transform.position.y),
                GameController.B4_Speed * Time.deltaTime);
            }
            else if (!direction)
            {
                transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x - 1, transform.position.y),
                GameController.B4_Speed * Time.deltaTime);
            }



            if (transform.position.x <= -1.92f)
            {
                direction = true;
                gameObject.GetComponent<SpriteRenderer>().flipX = false;
            }
            else if (transform.position.x >= 1.92f)
            {
                direction = false;
                gameObject.GetComponent<SpriteRenderer>().flipX = true;
            }
        }
        else if (B4_GreenballTwo)
        {
            // This is the same bounce as the first B4 ball, with its own random starting
            // direction.
            if (direction)
            {
                transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x + 1, transform.position.y),
                GameController.B4_Speed * Time.deltaTime);
            }
            else if (!direction)
            {
                transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x - 1, transform.position.y),
                GameController.B4_Speed * Time.deltaTime);
            }



            if (transform.position.x <= -1.92f)
            {
                direction = true;
                gameObject.GetComponent<SpriteRenderer>().flipX = false;
            }
            else if (transform.position.x >= 1.92f)
            {
                direction = false;
                gameObject.GetComponent<SpriteRenderer>().flipX = true;
            }
        }

        else if (!B1_GreenballOne && !B1_GreenballTwo && !B2_GreenballOne && !B2_GreenballTwo && !B2_GreenballThree && !B2_GreenballFour && !B2_GreenballFive && !B3_GreenballOne && !B4_GreenballOne && !B4_GreenballTwo)
        {
            // rand
            if (direction)
            {
                transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x + 1, transform.position.y),
                speed * Time.deltaTime);
            }
            else if (!direction)
            {
                transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x - 1, transform.position.y),
                speed * Time.deltaTime);
            }

            if (transform.position.x >= GameController.maximumBallX && direction)
            {
                transform.position = new Vector2(GameController.minimumBallX, transform.position.y);
            }
            else if (transform.position.x <= GameController.minimumBallX && !direction)
            {
                transform.position = new Vector2(GameController.maximumBallX, transform.position.y);
            }
        }
	}
    // -------------------------------------

    // Methods -----------------------------
    public void AnimationCheck()
    {
        // The flag is set before the checks, so a call that finds the object or animator inactive
        // is not repeated by Update.
        animationCheck = true;
        // Study mode always uses GB1. Otherwise the bool name is "GB", or "GBS" when isShopWorld
        // is 1, followed by the stored greenballWorld number; for example, world 2 in the shop
        // gives "GBS2". The GetBool checks skip a bool that is already true.
        if (GameController.isStudy)
        {
            ballAnimator.SetBool("GB1", true);
        }
        else if (gameObject.activeSelf && ballAnimator.isActiveAndEnabled)
        {
            if (!ballAnimator.GetBool("GB" + PlayerPrefs.GetInt("greenballWorld")) && PlayerPrefs.GetInt("isShopWorld") != 1)
            {
                ballAnimator.SetBool("GB" + PlayerPrefs.GetInt("greenballWorld"), true);
            }
            else if (!ballAnimator.GetBool("GBS" + PlayerPrefs.GetInt("greenballWorld")) && PlayerPrefs.GetInt("isShopWorld") == 1)
            {
                ballAnimator.SetBool("GBS" + PlayerPrefs.GetInt("greenballWorld"), true);
            }
        }
    }
    // -------------------------------------
}
