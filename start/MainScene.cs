// The start's scene builder: the loading scene and "MainScene" as the game's scenes held them, built through the engine stand-in.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PathologicalGames;

public static class MainScene
{
    // Resets the engine on the save folder and starts the first scene, the loading screen, which loads "MainScene".
    public static void Boot(string saveFolder)
    {
        // The engine is pointed at the Resources folder beside the running program and at the save
        // folder passed in; this happens before anything is registered or created.
        EngineHost.Reset(Path.Combine(AppContext.BaseDirectory, "Resources"), saveFolder);
        // Build runs only when a scene with this exact name is loaded, so the name must match the
        // one the loading screen loads.
        EngineHost.RegisterScene("MainScene", Build);
        new GameObject("LoadingScreen", typeof(LoadingScreen));
        EngineHost.Run(1f);
    }

    static void Build()
    {
        GameObject cameraObject = new GameObject("Main Camera", typeof(Camera), typeof(AudioListener));
        // Camera.main finds its camera through the MainCamera tag.
        cameraObject.tag = "MainCamera";
        // At z = -10 the camera, which looks toward +z, sits in front of content placed at z = 0.
        cameraObject.transform.position = new Vector3(0, 0, -10);
        Camera camera = cameraObject.GetComponent<Camera>();
        camera.orthographic = true;
        // Orthographic size is half the view height, so 6.4 shows 12.8 world units from top to
        // bottom.
        camera.orthographicSize = 6.4f;

        Canvas screenCanvas = NewCanvas("ScreenCanvas");
        Canvas windowCanvas = NewCanvas("WindowCanvas");
        NewCanvas("Popup-Canavs");
        GameObject eventSystem = new GameObject("EventSystem", typeof(EventSystem));

        GameObject controllerObject = new GameObject("GameController", typeof(AudioSource));
        GameController controller = controllerObject.AddComponent<GameController>();
        controller.UICamera = camera;
        controller.tapSound = Resources.Load<AudioClip>("Sounds/tap");
        controller.ScreenCanvas = screenCanvas;
        controller.WindowCanvas = windowCanvas;
        controller.UIEventSystem = eventSystem.GetComponent<EventSystem>();
        controller.redirectURL = new string[] { "https://example.com/" };
        controller.BannerImg = new Sprite[] { Resources.Load<Sprite>("Textures/Banner") };

        // Each manager gets its own GameObject, with its component attached by the constructor.
        new GameObject("GameDataManager", typeof(GameDataManager));
        new GameObject("GamePlayController", typeof(GamePlayController));
        new GameObject("LocaleManager", typeof(LocaleManager));
        new GameObject("GameServices", typeof(GameServices));
        new GameObject("FacebookHelper", typeof(FacebookHelper));
        new GameObject("UIAspectManager", typeof(UIAspectManager));
        new GameObject("FrequencyManager", typeof(FrequencyManager));
        new GameObject("BasicDetector", typeof(BasicDetector));
        // Each spawner shares its GameObject with a SpawnPool of its own.
        new GameObject("ParticleSpawn", typeof(SpawnPool), typeof(ParticleSpawner));
        new GameObject("UIPool", typeof(SpawnPool), typeof(UISpawner));

        // Instantiate names the copy "MainMenu(Clone)", so it is renamed; parenting it under the
        // screen canvas puts the menu on that canvas.
        GameObject menu = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/MainMenu"));
        menu.name = "MainMenu";
        menu.transform.SetParent(screenCanvas.transform);
        menu.SetRectData(Vector4.zero, -1, Vector3.one);
    }

    /// <summary>
    /// The GraphicRaycaster lets the EventSystem deliver clicks and taps to UI on this canvas.
    /// </summary>
    static Canvas NewCanvas(string name)
    {
        return new GameObject(name, typeof(Canvas), typeof(GraphicRaycaster)).GetComponent<Canvas>();
    }
}
