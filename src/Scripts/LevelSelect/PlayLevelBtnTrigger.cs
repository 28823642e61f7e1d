using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;



/// <summary>
/// Action For Play Level Triggering
/// </summary>
public class PlayLevelBtnTrigger : MonoBehaviour, IPointerClickHandler {
    [SerializeField] private PlayLevelItemManager mPlayLevelItemManager;
     
    /// <summary>
    /// Forwards the click to the item manager, whose OnPointerClick only logs. Playing the level
    /// goes through PlayLevelButton's onClick.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        mPlayLevelItemManager.OnPointerClick(eventData);      
    }

}//end class
