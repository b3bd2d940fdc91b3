/*
 * Starts the utility plugin and immersive mode, then loads MainScene asynchronously after a short
 * wait.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour
{

    UtilityPack utilityPack;

    private void Start()
    {

        // cache core plugin
        utilityPack = UtilityPack.getInstance();
        utilityPack.init();

        utilityPack.InitializeImmersiveMode();

        StartCoroutine(LoadMainScreen());
    }
    IEnumerator LoadMainScreen()
    {
        yield return new WaitForSeconds(0.1f);

        float ProgressValue = 0;
        AsyncOperation loadOp = Application.LoadLevelAsync("MainScene");

        // Yields one frame at a time until the scene load finishes.
        while (!loadOp.isDone)
        {
            ProgressValue = loadOp.progress;
            yield return 0;
        }
    }
}
