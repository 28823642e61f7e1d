/*
 * Tunable movement and look values for one avatar: base, maximum and warp speeds, vertical limit,
 * tap accelerations and force, impact speeds per warp level, friction, gravity, main colour and
 * engine gradient.
 */
using UnityEngine;

public class AvatarScriptableObject : ScriptableObject
{
    public float Speed = 2.5f;
    public float MaxSpeed = 5;
    public float Warp1Speed = 3;
    public float Warp2Speed = 3.6f;
    public float MaxVerticalSpeed = 3.0f;
    public float TapInstantAcceleration = 2.0f;
    public float TapContinuosAcceleration = 2.0f;
    public float ImpactRelativeSpeed = 0.5f;
    public float ImpactRelativeSpeed_Warp1 = 0.8f;
    public float ImpactRelativeSpeed_Warp2 = 1.1f;
    public float SpeedFriction = 0.1f;
    public float Gravity = 3.5f;
    public float TapForce = 0.1f;
    
    public Color MainColor = Color.blue;
    public Gradient EngineGradient = new Gradient();
}
