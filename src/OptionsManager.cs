/*
 * Receives two button messages and does nothing with either.
 */
using UnityEngine;

public class OptionsManager : MonoBehaviour
{
    void StartupOptionsPressed()
    { }

    void UseFullScreenPressed()
    { }
}
