/*
 * Moves a ball sprite vertically each frame and sets its animator state once per activation.
 * Ordinary balls fall at the controller's vertical speed from the height they had when activated.
 * After dropping heighOfFly units they switch themselves off and clear their flags, so the next
 * activation records a new start height and reapplies the animation. A ball tagged "B_Study"
 * instead bounces between two fixed heights at studySpeed.
 */
using UnityEngine;

public class GreenBallVerticalMover : MonoBehaviour {

    // Var ---------------------------------
    GameController GameController;  // Connect to game contoller

    private float startYPosition;
    private bool checkNewPosition;
    private bool needAnimationBool;
    private bool B_Study;
    private bool direction;
    [SerializeField] private float studySpeed;
    // -------------------------------------

    // Main game cicle methods -------------
    void Start () {
        GameController = FindObjectOfType<GameController>();
        needAnimationBool = true;

        if (this.gameObject.tag == "B_Study")
        {
            B_Study = true;
        }
    }
	
	void Update () {

        // Animation method
        if (needAnimationBool)
        {
            // While study mode is on, GB1 is set every frame and the flag stays true. Once study
            // mode is off, the flag is cleared, so the world-specific bool is set only once per
            // activation.
            if (GameController.isStudy)
            {
                this.gameObject.GetComponent<Animator>().SetBool("GB1", true);
            }
            else
            {
                needAnimationBool = false;
                if (PlayerPrefs.GetInt("isShopWorld") != 1)
                {
                    this.gameObject.GetComponent<Animator>().SetBool("GB" + GameController.numberActiveWorld, true);
                }
                else if (PlayerPrefs.GetInt("isShopWorld") == 1)
                {
                    this.gameObject.GetComponent<Animator>().SetBool("GBS" + GameController.numberActiveWorld, true);
                }
            }
        }

        // Vertical balls moving
        if (startYPosition != transform.position.y && !checkNewPosition)
        {
            SaveStartPosition();
        }

        if (!B_Study)
        {
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x, transform.position.y - 1), GameController.verticalSpeed * Time.deltaTime);
        }

        // Example: a start height of 10 and heighOfFly of 4 deactivate the ball once y reaches 6
        // or less. This check runs for study balls too.
        if (transform.position.y <= (startYPosition - GameController.heighOfFly))
        {
            checkNewPosition = false;
            needAnimationBool = true;
            gameObject.SetActive(false);
        }

        if (B_Study)
        {
            if (direction)
            {
                transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x, transform.position.y + 1), studySpeed * Time.deltaTime);
            }
            else if (!direction)
            {
                transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x, transform.position.y - 1), studySpeed * Time.deltaTime);
            }

            // A study ball moving down turns at y 1.2 and faces up (90°); moving up, it turns at
            // 11.47 and faces down (−90°).
            if (transform.position.y <= 1.2f)
            {
                direction = true;
                transform.rotation = Quaternion.Euler(0, 0, 90);
            }
            else if (transform.position.y >= 11.47f)
            {
                direction = false;
                transform.rotation = Quaternion.Euler(0, 0, -90);
            }
        }
    }
    // -------------------------------------

    // Methods -----------------------------
    void SaveStartPosition()
    {
        startYPosition = transform.position.y;
        checkNewPosition = true;
    }
    // -------------------------------------
}
