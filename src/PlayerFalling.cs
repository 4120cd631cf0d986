/*
 * Logs a message whenever this object's collider starts touching another collider.
 */
using UnityEngine;

public class PlayerFalling : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Collision On Floor");
    }
}
