/*
 * Drives avatar selection on top of the slot base class, filling its list from the prefabs of
 * mAvatarsList.current. Selecting a slot turns that avatar to 135° yaw at full scale, and turns
 * the others to 180° at 0.55 scale. When the selected avatar settles, it tilts for 3 s and then
 * spins without end. A selection made before the base class is ready is retried every 0.2 s with
 * the remembered slot.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class AvatarSlotsManager : AvatarRenderTextureManagerAbstract
{
    /// <summary>
    /// Keeps the last chosen slot, so a call with the default -5 reapplies it.
    /// </summary>
    int LastSlotID = 0;

    Tween StartRingRotationTween;
    Tween RingScaleTween;
    Tween RingRotationTween;

    GameObject SelectedAvatar;

    public override void GetAvatarsList()
    {
        AvatarsList = new List<GameObject>();
        foreach (var item in mAvatarsList.current.GetAvatarsPrefabsList())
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
            // Keeps retrying through RecallOnAvatarSelected until InitMe has run; LastSlotID is
            // already stored above, so the retry selects the same slot.
            Invoke("RecallOnAvatarSelected", 0.2f);

            return;
        }

        for (int i = 0; i < AvatarsList.Count; i++)
        {
            GameObject currentAvatar = AvatarsList[i];

            if (i == LastSlotID)
            {
                SelectedAvatar = currentAvatar;

                // Stops the previous selection's tweens, including the endless spin, before new
                // ones replace them; the tweens on unselected avatars are not stored and cannot be
                // stopped this way.
                RingRotationTween.Kill();
                StartRingRotationTween.Kill();
                RingScaleTween.Kill();

                // The OnComplete chain continues from here: StartRotateSelectedAvatar, then
                // ContinuousRotateSelectedAvatar, both acting on SelectedAvatar.
                StartRingRotationTween = (currentAvatar.transform.DORotate(new Vector3(0, 135, 0), 1f, RotateMode.Fast).SetEase(Ease.OutElastic).OnComplete(StartRotateSelectedAvatar));
                RingScaleTween = (currentAvatar.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetEase(Ease.OutBack));

            }
            else
            {
                currentAvatar.transform.DORotate(new Vector3(0, 180, 0), 0.5f, RotateMode.Fast).SetEase(Ease.InOutQuart);
                currentAvatar.transform.DOScale(new Vector3(0.55f, 0.55f, 0.55f), 0.5f).SetEase(Ease.OutBack);
            }


        }
    }

    void StartRotateSelectedAvatar()
    {
        RingRotationTween.Kill();
        RingRotationTween = (SelectedAvatar.transform.DORotate(new Vector3(0, 135, -45), 3f, RotateMode.Fast).SetEase(Ease.InQuad).OnComplete(ContinuousRotateSelectedAvatar));
    }


    void ContinuousRotateSelectedAvatar()
    {
        RingRotationTween.Kill();

        // Incremental looping adds the same change each cycle, starting from the -45° tilt left by
        // the previous tween, so the avatar keeps rolling around z.
        RingRotationTween = (SelectedAvatar.transform.DORotate(new Vector3(0, 135, -90), 1.5f, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental));
    }

    void RecallOnAvatarSelected()
    {
        OnAvatarSelected(LastSlotID);
    }

}
