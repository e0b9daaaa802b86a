using UnityEngine;

/*
 * This script was made specifically for our project
 * It has simple part with animations/animator and work only for some objects
 * */

public class SimpleAnimation : MonoBehaviour
{
    private Animator animator;      //Аниматор

    //Анимации для объектов
    [SerializeField]
    private bool explosion,
                 warning,
                 easyCoinAnimation,
                 frame,
                 giftBox,
                 rateAnimation,
                 bigCoins,
                 gameName,
                 fiveStar,
                 coinAnimation,
                 shopCoin;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        //Выполнить анимацию при включении объекта
        if (explosion)
            animator.SetTrigger("explosion");
        else if (warning)
            animator.SetTrigger("warning");
        else if (easyCoinAnimation)
            animator.SetTrigger("easycoinanimation");
        else if (frame)
            animator.SetTrigger("frame");
        else if (giftBox)
            animator.SetTrigger("giftbox");
        else if (rateAnimation)
            animator.SetTrigger("rateanimation");
        else if (bigCoins)
            animator.SetTrigger("bigcoins");
        else if (gameName)
            animator.SetTrigger("gamename");
        else if (fiveStar)
            animator.SetTrigger("5star");
        else if (coinAnimation)
            animator.SetTrigger("coinanimation");
        else if (shopCoin)
            animator.SetTrigger("shopcoin");
    }
}
