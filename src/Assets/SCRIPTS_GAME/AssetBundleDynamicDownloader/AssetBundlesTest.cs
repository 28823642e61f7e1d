/*
 * Loads the moonlevelsassets bundle straight from StreamingAssets and logs MaxGemsInLevel from its
 * Level_0_ScriptableObject asset, or logs a failure if the bundle does not load.
 */
using UnityEngine;
using System.IO;

public class AssetBundlesTest : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        var myLoadedAssetBundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "moonlevelsassets"));
        if (myLoadedAssetBundle == null)
        {
            Debug.Log("Failed to load AssetBundle!");
            return;
        }

        // The asset name must match an asset in the bundle. If the asset is missing, scriptObject
        // is null and the next line throws.
        LevelScriptableObject scriptObject = myLoadedAssetBundle.LoadAsset<LevelScriptableObject>("Level_0_ScriptableObject");

        Debug.Log("asdad ASSET BUNDLE TEST: "+scriptObject.MaxGemsInLevel);





    }
}
