/*
 * Shows one copy of a given prefab under ObjectPositionTransform, first clearing any earlier
 * children, and places it at the local origin at 0.7 scale with it and all its descendants on
 * layer 15.
 */
using System.Collections.Generic;
using UnityEngine;

public class SingleObjectToTextureManager : MonoBehaviour
{
    [SerializeField] Transform ObjectPositionTransform;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ShowObj(GameObject ObjToShow)
    {
        DestroyObj();

        GameObject CreatedObj = Instantiate(ObjToShow, ObjectPositionTransform);
        CreatedObj.transform.localPosition = new Vector3(0, 0, 0);
        CreatedObj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        CreatedObj.layer = 15;

        // Passing true includes inactive descendants, so they also land on layer 15.
        Transform[] ts = (CreatedObj.GetComponentsInChildren<Transform>(true));
        foreach (Transform t in ts)
        {
            t.gameObject.layer = 15;
        }
    }

    public void HideObj()
    {
    }

    public void DestroyObj()
    {
        List<GameObject> toDestroy = new List<GameObject>();

        foreach (Transform child in ObjectPositionTransform)
        {
            toDestroy.Add(child.gameObject);
        }

        // Children are gathered first so the loop over the transform is not disturbed; Destroy
        // acts at frame end, so old and new copies coexist until then.
        toDestroy.ForEach(child => Destroy(child));
    }
}
