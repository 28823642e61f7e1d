using UnityEngine;
using UnityEngine.UI;

public class RenderTextureUISlot : MonoBehaviour
{
    [SerializeField] AvatarRenderTextureManagerAbstract mAvatarRenderTextureManager;
    [SerializeField] RawImage mRawImage;

    public int mySlot;
    // Start is called before the first frame update
    void Start()
    {
        // Set once at Start, so a later change to mySlot does not move the image.
        mRawImage.uvRect = mAvatarRenderTextureManager.GetRectFromAvatarSlot(mySlot);
    }
}
