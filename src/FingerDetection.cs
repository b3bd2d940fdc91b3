/*
 * Prints the name of each 2D collider that enters this object's trigger.
 */
using UnityEngine;

public class FingerDetection : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D collider)
    {
        print("Trigger Detected : " + collider.transform.name);
    }
}
