/*
 * Removes all iTween components when this object is disabled.
 */
using UnityEngine;

public class backgroundbacklay : MonoBehaviour
{

    void OnDisable()
    {
        foreach (iTween tween in GetComponents<iTween>())
        {
            Destroy(tween);
        }
    }
}
