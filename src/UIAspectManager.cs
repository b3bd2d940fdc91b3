using UnityEngine;

/// <summary>
/// Scene singleton giving the factor UI slides are scaled by, so they travel the same visible
/// distance on any screen. The layout is made for a 720 x 1280 portrait screen, where the
/// factor is 1; a taller screen gives more than 1.
/// </summary>
public class UIAspectManager : MonoBehaviour
{
    public static UIAspectManager instance;

    public float AspectMultiplier_Y = 1f;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        AspectMultiplier_Y = ((float)Screen.height / Screen.width) / (1280f / 720f);
    }
}
