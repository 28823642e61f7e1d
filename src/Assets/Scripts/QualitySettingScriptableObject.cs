/*
 * Quality-tier asset holding the target fps, graphics flags and physics step that the settings
 * manager applies.
 */
using UnityEngine;

public class QualitySettingScriptableObject : ScriptableObject
{
    public int fps=60; 
    public bool ColorCorrection=true;
    public bool MidGroundGraphics = true;
    public bool BackGroundGraphics = true;
    public bool ActivateShadows = true;
    public float fixedTimeStep = 0.015f;
}
