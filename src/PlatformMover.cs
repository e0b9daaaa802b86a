/*
 * Moves a platform back and forth horizontally between x -3 and x 3 at its current height. The
 * start direction, starting x and speed are all random, and the speed is reduced during the first
 * jumps. While the shared BGMover.needBetween flag is set, a platform that sits at one of three
 * fixed heights above 46 deactivates itself once.
 */
using UnityEngine;

public class PlatformMover : MonoBehaviour
{
    private float speed;                    //Скорость
    private bool checkDone;                 //Возможен ли респавн между двумя точками
    private const float maxLeftX = -3f;     //Левая точка
    private const float maxRightX = 3f;     //Правая точка
    private bool moveDirection;             //Направление полета
    private Vector2 maxLeftVector;          //Левая точка
    private Vector2 maxRightVector;         //Правая точка

    private void Start()
    {
        // The integer Random.Range excludes its upper bound, so this is an even chance of starting
        // rightward; otherwise the default false means leftward.
        if (Random.Range(0, 2) == 1)
        {
            moveDirection = true;
        }
        //Создаеим новую позицию платформе
        NewPlatformPosition();
    }

    //Создаеим новую позицию платформе
    public void NewPlatformPosition()
    {
        //Новая скорость платформы
        speed = Random.Range(GameController.Instance.minPlatformSpeed, GameController.Instance.maxPlatformSpeed + 1);
        //Новая максимальная левая точка
        maxLeftVector = new Vector2(maxLeftX, transform.position.y);

        //Новая максимальная правая точка
        maxRightVector = new Vector2(maxRightX, transform.position.y);

        //Новая случайная позиция для платформы
        transform.position = new Vector2(Random.Range(-maxRightX, maxRightX), transform.position.y);
        // Fewer than one recorded jump divides the speed by 1.9, and one to four jumps divide it
        // by 1.4; a speed of 4 becomes about 2.1 or about 2.9, and from five jumps on it stays 4.
        if (GameController.Instance.jumpCount < 1)
        {
            speed = speed / 1.9f;
        }
        else if (GameController.Instance.jumpCount < 5)
        {
            speed = speed / 1.4f;
        }
    }

    private void Update()
    {
        //Убираем платформы, которые создаются между
        if (!checkDone && BGMover.needBetween)
        {
            if (transform.position.y > 46)
            {
                // Setting checkDone on the first frame above 46 means the three height checks run
                // at most once for this platform.
                checkDone = true;
                if (transform.position.y == 46.08f)
                {
                    gameObject.SetActive(false);
                }
                if (transform.position.y == 48.64f)
                {
                    gameObject.SetActive(false);
                }
                if (transform.position.y == 51.2f)
                {
                    gameObject.SetActive(false);
                }
            }
        }

        if (moveDirection)
        {
            transform.position = Vector2.MoveTowards(transform.position, maxRightVector, speed * Time.deltaTime);
        }
        if (!moveDirection)
        {
            transform.position = Vector2.MoveTowards(transform.position, maxLeftVector, speed * Time.deltaTime);
        }

        // MoveTowards stops exactly on the edge target, so the >= and <= tests are reached and the
        // platform reverses and keeps bouncing.
        if (transform.position.x >= maxRightX)
        {
            moveDirection = false;
        }
        else if (transform.position.x <= maxLeftX)
        {
            moveDirection = true;
        }
    }
}
