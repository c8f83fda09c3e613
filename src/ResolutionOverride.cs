/*
 * Keeps a static instance so the static update can do three things: push this component's
 * resolutions array onto every tk2dCamera, take the scale of the entry that matches the screen
 * size, and flush TouchManager. Update repeats this whenever the loaded level name changes.
 */
using UnityEngine;

public class ResolutionOverride : MonoBehaviour
{
    public tk2dCameraResolutionOverride[] resolutions;

    private static ResolutionOverride instance;

    private string sceneName;
    public int targetFrameRate = 60;

    public static float CurrentResolutionScale { get; private set; }

    void Awake()
    {
        // Set in Awake so that static calls made from other scripts' Start methods find an
        // instance. The last instance to wake takes over.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        instance = this;
        UpdateGUICameraResolutions();
        Application.targetFrameRate = targetFrameRate;
    }

    // Update is called once per frame
    void Update()
    {
        if (sceneName != Application.loadedLevelName)
        {
            UpdateGUICameraResolutions();
            sceneName = Application.loadedLevelName;
        }
    }

    public static void UpdateGUICameraResolutions()
    {
        Logger.Log(Application.loadedLevelName + ": Resolution overrides updated");
        var cameras = FindObjectsOfType(typeof(tk2dCamera));
        for (var i = 0; i < cameras.Length; i++)
        {
            ((tk2dCamera)cameras[i]).resolutionOverride = instance.resolutions;
        }

        // Stays 1 unless an entry matches the exact screen width and height; Quad divides by this
        // value.
        CurrentResolutionScale = 1f;
        for (var i = 0; i < instance.resolutions.Length; i++)
        {
            if ((instance.resolutions[i].width == Screen.width) && (instance.resolutions[i].height == Screen.height))
            {
                CurrentResolutionScale = instance.resolutions[i].scale;
                break;
            }
        }

        TouchManager.Flush();
    }
}
