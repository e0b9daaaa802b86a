/*
 * Deactivates the game object this component is attached to whenever Disable runs.
 */
using UnityEngine;

public class ObjectOff : MonoBehaviour
{
    void Disable()
    {
        gameObject.SetActive(false);
    }
}
