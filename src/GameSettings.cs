/*
 * Plain data holder for display, quality and music volume settings; it has no behaviour of its
 * own.
 */
using UnityEngine;

public class GameSettings
{
    public bool fullscreen;
    public int textureQuality;
    public int antialiasing;
    public int vSync;
    public int resolutionIndex;
    public float musicVolume;
    public int shadowQuality;
}
