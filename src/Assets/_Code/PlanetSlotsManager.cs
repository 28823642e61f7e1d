/*
 * Applies the slot selection to planets, filling the base list from the prefabs of
 * mPlanetsList.current. The chosen planet scales to 1 and each other planet to 0.55 with its
 * rotation reset. A call made before initialization is retried every 0.2 s, and a call with -5
 * keeps the last slot.
 */
using UnityEngine;
using DG.Tweening;

public class PlanetSlotsManager : AvatarRenderTextureManagerAbstract
{
    int LastSlotID = 0;

    public override void GetAvatarsList()
    {
        AvatarsList = new System.Collections.Generic.List<GameObject>();
        foreach (var item in mPlanetsList.current.GetPlanetsPrefabsList())
        {
            AvatarsList.Add(item);
        }
    }

    public override void OnAvatarSelected(int slotID = -5)
    {
        if (slotID != -5)
        {
            LastSlotID = slotID;
        }

        if (!isInitialized)
        {
            Invoke("RecallOnAvatarSelected", 0.2f);

            return;
        }

        for (int i = 0; i < AvatarsList.Count; i++)
        {
            GameObject currentPlanet = AvatarsList[i];

            if (i == LastSlotID)
            {
                // LocalAxisAdd adds 45° to the current yaw, so selecting the same planet again
                // turns it further rather than to a fixed angle.
                currentPlanet.transform.DORotate(new Vector3(0,45, 0), 1f, RotateMode.LocalAxisAdd).SetEase(Ease.OutElastic);
                currentPlanet.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetEase(Ease.OutBack);
            }
            else
            {
                currentPlanet.transform.DORotate(new Vector3(0, 0, 0), 0.5f, RotateMode.Fast).SetEase(Ease.InOutQuart);
                currentPlanet.transform.DOScale(new Vector3(0.55f, 0.55f, 0.55f), 0.5f).SetEase(Ease.OutBack);
            }
        }
    }

    void RecallOnAvatarSelected()
    {
        OnAvatarSelected(LastSlotID);
    }


}
