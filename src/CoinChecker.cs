/*
 * Reacts once the player is more than 8 above the coin, the game is not over and the shared
 * needCoin flag is false: "BetweenCoin" hides itself, and any other coin resets the flag.
 */
using UnityEngine;

public class CoinChecker : MonoBehaviour
{
    private GameObject player;
    public static bool needCoin;

    private void Awake()
    {
        needCoin = true;
        player = GameObject.FindGameObjectWithTag("Player");
    }

    private void Update()
    {

        if (player.transform.position.y > (transform.position.y + 8) && !GameController.gameOver && !needCoin)
        {
            if (name == "BetweenCoin")
            {
                gameObject.SetActive(false);
            }
            else
            {
                needCoin = true;
            }
        }
    }
}
