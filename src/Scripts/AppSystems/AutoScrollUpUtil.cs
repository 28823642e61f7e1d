/*
 * Each time the object is enabled, refreshes canvas layout and then tweens the content panel's
 * anchored position to (0, 0) over ScrollUpTime with a cubic ease, scrolling it back to the top.
 */
using UnityEngine;
using DG.Tweening;

public class AutoScrollUpUtil : MonoBehaviour{

    [SerializeField] private RectTransform contentPanel;
    [SerializeField] private float ScrollUpTime = 0.7f;
    
    void OnEnable()
    {
        GoToTop();
    }

    void GoToTop(){

        Canvas.ForceUpdateCanvases();
        contentPanel.DOAnchorPos(new Vector2(0.0f, 0.0f), ScrollUpTime, false).SetEase(Ease.InOutCubic);
    }
}
