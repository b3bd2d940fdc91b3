using UnityEngine;

/// <summary>
/// Sits on the finger area of the play field. Anything entering its trigger is passed on to the
/// game mode that subscribed to OnTriggerEnterE.
/// </summary>
public class s_fingerPutArea : MonoBehaviour
{
    public delegate void OnTriggerEnter(Collider2D collider);
    public static event OnTriggerEnter OnTriggerEnterE;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (OnTriggerEnterE != null)
        {
            OnTriggerEnterE(collider);
        }
    }
}
