/*
 * Plays the between object's animation for the active world and shop flag each time it is enabled.
 * Once the player is more than 10 units above it, it hides itself and sets
 * LevelGenerator.needSecondBall.
 */
using UnityEngine;

public class BetweenOff : MonoBehaviour
{
    private GameController GameController;

    private Animator Animator;

    private void Awake()
    {
        // This is found in Awake so it is ready when OnEnable runs.
        GameController = FindObjectOfType<GameController>();
        Animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        if (PlayerPrefs.GetInt("isShopWorld") != 1) { 
            Animator.SetBool("L" + GameController.numberActiveWorld.ToString() + "BGB", true);
        } else {
            Animator.SetBool("L" + GameController.numberActiveWorld.ToString() + "BGBS", true);
        }
    }

    private void Update()
    {
        if (gameObject.activeSelf)
        {
            if ((gameObject.transform.position.y) < (GameController.player.transform.position.y - 10))
            {
                LevelGenerator.needSecondBall = true;
                gameObject.SetActive(false);
            }
        }
    }
}
