/*
 * Applies a per-channel colour split to the rendered image. OnRenderImage blits each frame through
 * Mat, whose red, green and blue offset properties PlayEffect sets to a pattern and then tweens
 * back to zero with a bouncing DOTween ease. The static current field lets other code trigger the
 * effect. Each call kills the running tweens before starting new ones.
 */
using DG.Tweening;
using UnityEngine;

[ExecuteInEditMode]
public class mChromaticAberrationController : MonoBehaviour
{
    /// <summary>
    /// Set by the most recent Awake; callers reach the instance through it.
    /// </summary>
    public static mChromaticAberrationController current;

    public Material Mat;

    Tween ry;
    Tween rx;

    Tween gy;
    Tween gx;

    Tween by;
    Tween bx;

    float intensityMultiplier;

    bool ApplyEffect = true;

    float directionXparam = 1;
    float directionYparam = 1;

    void Awake()
    {
        current = this;

        DG.Tweening.TweenExtensions.ForceInit(ry);
        DG.Tweening.TweenExtensions.ForceInit(rx);
        DG.Tweening.TweenExtensions.ForceInit(gy);
        DG.Tweening.TweenExtensions.ForceInit(gx);
        DG.Tweening.TweenExtensions.ForceInit(by);
        DG.Tweening.TweenExtensions.ForceInit(bx);

        Mat.SetFloat("_RedX", 0);
        Mat.SetFloat("_RedY", 0);

        Mat.SetFloat("_GreenX", 0);
        Mat.SetFloat("_GreenY", 0);

        Mat.SetFloat("_BlueX", 0);
        Mat.SetFloat("_BlueY", 0);

        if (Screen.dpi > 0)
        {
            // Offsets scale with screen density. 400 dpi gives 0.002, which equals the fallback
            // used when Unity reports dpi as 0.
            intensityMultiplier = Screen.dpi / 200000f;
        }
        else
        {
            intensityMultiplier = 0.002f;
        }

        // Short tweens to zero are created up front, so PlayEffect always has tween objects to
        // kill.
        rx = Mat.DOFloat(0, "_RedX", 0.01f).SetEase(Ease.OutBounce);
        ry = Mat.DOFloat(0, "_RedY", 0.01f).SetEase(Ease.OutBounce);

        gx = Mat.DOFloat(0, "_GreenX", 0.01f).SetEase(Ease.OutBounce);
        gy = Mat.DOFloat(0, "_GreenY", 0.01f).SetEase(Ease.OutBounce);

        bx = Mat.DOFloat(0, "_BlueX", 0.01f).SetEase(Ease.OutBounce);
        by = Mat.DOFloat(0, "_BlueY", 0.01f).SetEase(Ease.OutBounce);
    }

    public void PlayEffect(float intensity, float duration, Vector2 direction)
    {
        duration *= 2;
        // Direction is mapped around 1: direction (0, 5) gives X 1 and Y 1.5.
        directionXparam = 1 + (direction.x / 10);
        directionYparam = 1 + (direction.y / 10);

        // A larger Y parameter moves red and green in opposite Y directions. Otherwise the
        // horizontal pattern is used, which also covers equal parameters such as direction (0, 0).
        // With intensity 10, multiplier 0.002 and direction (0, 5), red Y is 0.03 and green Y is
        // -0.03.
        if (Mathf.Abs(directionYparam) > Mathf.Abs(directionXparam))
        {
            Mat.SetFloat("_RedX", intensityMultiplier * intensity * directionXparam);
            Mat.SetFloat("_RedY", intensityMultiplier * intensity * directionYparam);

            Mat.SetFloat("_GreenX", intensityMultiplier * intensity * directionXparam);
            Mat.SetFloat("_GreenY", -intensityMultiplier * intensity * directionYparam);

            Mat.SetFloat("_BlueX", 0 * intensityMultiplier * intensity * directionXparam);
            Mat.SetFloat("_BlueY", 0 * intensityMultiplier * intensity * directionYparam);
        }
        else
        {
            Mat.SetFloat("_RedX", -1 * intensityMultiplier * intensity * directionXparam);
            Mat.SetFloat("_RedY", 0 * intensityMultiplier * intensity * directionYparam);

            Mat.SetFloat("_GreenX", 2 * intensityMultiplier * intensity * directionXparam);
            Mat.SetFloat("_GreenY", 0 * -intensityMultiplier * intensity * directionYparam);

            Mat.SetFloat("_BlueX", -2 * intensityMultiplier * intensity * directionXparam);
            Mat.SetFloat("_BlueY", 2 * intensityMultiplier * intensity * directionYparam);
        }

        // Killing the old tweens stops them from fighting the new ones over the same properties.
        rx.Kill(); ry.Kill();
        gx.Kill(); gy.Kill();
        bx.Kill(); by.Kill();

        // Each offset bounces back to zero over the doubled duration.
        rx = Mat.DOFloat(0, "_RedX", duration).SetEase(Ease.OutBounce);
        ry = Mat.DOFloat(0, "_RedY", duration).SetEase(Ease.OutBounce);

        gx = Mat.DOFloat(0, "_GreenX", duration).SetEase(Ease.OutBounce);
        gy = Mat.DOFloat(0, "_GreenY", duration).SetEase(Ease.OutBounce);

        bx = Mat.DOFloat(0, "_BlueX", duration).SetEase(Ease.OutBounce);
        by = Mat.DOFloat(0, "_BlueY", duration).SetEase(Ease.OutBounce);

        ApplyEffect = true;
    }

    void OnEffectAnimationEnd()
    {
        ApplyEffect = false;
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, Mat);
    }
}
