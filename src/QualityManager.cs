/*
 * Loads the stored quality level in Awake. In player builds, Start averages the frame rate over
 * updateInterval seconds. The first time that average falls below fpsToDisablePixelLights, it sets
 * Light.pixelLightCount to 0 and stops. In the editor it stops at once.
 */
using System.Collections;
using UnityEngine;

public class QualityManager : MonoBehaviour
{
    static QualityManager s_Instance;
    private int quality;

    public float fpsToDisablePixelLights = 15;

    public float updateInterval = 5F;
    public bool IsGlowEffectOn;
    float accum;
    int frames;
    float timeLeft;

    public static QualityManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(QualityManager)) as QualityManager;
                if (s_Instance == null)
                {
                    Debug.Log("Error: There needs to be exactly one QualityManager in the scene.");
                }
            }
            return s_Instance;
        }
    }

    public int Quality
    {
        get
        {
            return quality;
        }
    }

    void Awake()
    {
        // Reads the "UnityGraphicsQuality" key, defaulting to 3.
        quality = PlayerPrefs.GetInt("UnityGraphicsQuality", 3);
    }

    IEnumerator Start()
    {
        // The outer loop body runs once: the inner loop never exits except through yield break.
        while(true)
        {
            if (Application.isEditor == true)
            {
                yield break;
            }
            timeLeft = updateInterval;
            while(true)
            {
                timeLeft = (timeLeft - Time.deltaTime);
                // Averages per-frame rates rather than dividing frames by time. Frames of 0.1 s
                // and 0.02 s average (10 + 50) / 2 = 30, against 2 / 0.12 ≈ 16.7.
                accum = (accum + (1.0f / Time.deltaTime));
                frames++;
                if (timeLeft <= 0)
                {
                    float fps = accum / frames;
                    timeLeft = updateInterval;
                    accum = 0;
                    frames = 0;
                    if (fps < fpsToDisablePixelLights)
                    {
                        Light.pixelLightCount = 0;
                        Debug.Log("Disabling Pixel Lights due to Poor Performance.");
                        yield break;
                    }
                }
                yield return null;
            }
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }
}
