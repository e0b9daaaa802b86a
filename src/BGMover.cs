/*
 * Moves a background tile up ahead of the climbing player and sets its animation from the active
 * world and the shop flag. Near GameController.positionNearBetween each tile switches once to its
 * second animation, and the first tile to do so also places the between object. The static
 * needBetween flag, reset in Start, limits that placement to one tile.
 */
using UnityEngine;

public class BGMover : MonoBehaviour
{
    #region LESSONS

    private const float bgPixels = 10.24f;
    private const float betweenOffsetY = 23.04f;

    private GameController GameController;
    private int needChangeCount = 0;
    public static bool needBetween = false;

    bool changeBG;
    private Animator Animator;

    #endregion

    #region All

    private void Awake()
    {
        Animator = GetComponent<Animator>();
    }

    private void Start()
    {
        needBetween = false;

        GameController = FindObjectOfType<GameController>();

        // World 0 is rewritten to 1 in GameController itself, so animator parameter names are
        // never built as "L0...".
        if (GameController.numberActiveWorld == 0) { GameController.numberActiveWorld = 1; }

        // STUDY FUNCTION TUTORIAL
        if (GameController.isStudy)
        {
            Animator.SetBool("L1BG1", true);
        }
        else
        {
            if (PlayerPrefs.GetInt("isShopWorld") == 1)
            {
                Animator.SetBool("L" + GameController.numberActiveWorld.ToString() + "BGS1", true);
            }
            else
            {
                Animator.SetBool("L" + GameController.numberActiveWorld.ToString() + "BG1", true);
            }
        }
    }

    private void Update() {

        // This fires once the player is more than 15.36 above the tile. For example, a tile at y 0
        // with the player at 15.4 jumps to 30.72, or to 35.84 when it also switches here.
        if (transform.position.y + 15.36f < GameController.player.transform.position.y)
        {
            needChangeCount++;

            // The check uses the position from before the jump, and changeBG limits the switch to
            // once per tile.
            if (transform.position.y + (15.36f * 2) > GameController.positionNearBetween && !changeBG)
            {
                changeBG = true;

                if (PlayerPrefs.GetInt("isShopWorld") != 1)
                {
                    Animator.SetBool("L" + GameController.numberActiveWorld.ToString() + "BG2", true);
                }
                else
                {
                    Animator.SetBool("L" + GameController.numberActiveWorld.ToString() + "BGS2", true);
                }
                 
                transform.position = new Vector2(transform.position.x, transform.position.y + 5.12f);

                if (!needBetween)
                {
                    needBetween = true;
                    LevelGenerator.needDownVerticalTime = true;
                    BetweenMove(GameController.LevelBGB[GameController.takeBetween]);
                }
            }
            
            transform.position = new Vector2(transform.position.x, transform.position.y + 30.72f);
            
            if (PlayerPrefs.GetInt("playerWorld") == 5 && PlayerPrefs.GetInt("isShopWorld") != 1 && !GameController.isStudy)
            {
                GameController.Instance.CloudsNewPosition(name);
            }   
        }
    }
    #endregion

    #region FunctionBetween
    private void BetweenMove(GameObject between) // moving between BG and Between Clouds
    {
        between.SetActive(true);
        // The between object is placed from the tile's y after the 5.12 shift but before the 30.72
        // jump.
        between.transform.position = new Vector2(between.transform.position.x, transform.position.y + betweenOffsetY);

        GameController.moveCoordinateBGB1();
    }
    #endregion
}
