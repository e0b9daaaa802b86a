/*
 * Moves a cloud back and forth between x -4.5 and 4.5 at a fixed height, reversing at each end,
 * and can tint it grey once.
 */
using UnityEngine;

public class CloudMover : MonoBehaviour
{
    #region LESSONS

    [SerializeField]
    private float speed;

    private bool checkDone;

    private const float maxLeftX = -4.5f;
    private const float maxRightX = 4.5f;

    [SerializeField]
    private bool moveDirection;

    private Vector2 maxLeftVector, maxRightVector;

    private SpriteRenderer sr;
    private Color newColor;
    private bool changeColor = true;

    #endregion

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        newColor = new Color(0.3f, 0.3f, 0.3f);
        NewPlatformPosition();
    }

    /// <summary>
    /// Stores the end points at the current y. Call this again after moving the cloud vertically,
    /// or MoveTowards pulls it back to the old height.
    /// </summary>
    public void NewPlatformPosition()
    {
        maxLeftVector = new Vector2(maxLeftX, transform.position.y);
        maxRightVector = new Vector2(maxRightX, transform.position.y);
    }

    public void ChangeCurrentColor()
    {
        if (changeColor)
        {
            // Only the first call tints the cloud.
            sr.color = newColor;
            changeColor = false;
        }
    }

    private void Update()
    {
        if (moveDirection)
        {
            // The step is speed × deltaTime, so speed 2 at 0.02 s moves 0.04 units. MoveTowards
            // lands exactly on the end point, which lets the checks below flip the direction.
            transform.position = Vector2.MoveTowards(transform.position, maxRightVector, speed * Time.deltaTime);
        }

        if (!moveDirection)
        {
            transform.position = Vector2.MoveTowards(transform.position, maxLeftVector, speed * Time.deltaTime);
        }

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
