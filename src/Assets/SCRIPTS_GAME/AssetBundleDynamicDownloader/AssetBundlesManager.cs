/*
 * Loads asset bundles by name from the StreamingAssets folder and hands them out through a
 * scene-wide static reference. Awake must run first, because it sets that reference and creates
 * the list that LoadBundle adds to. GetBundle first looks for a bundle with the given name among
 * every bundle Unity currently has loaded, not only the ones this class loaded. Only if none
 * matches does it load the file from disk and search again. Every file path is built as
 * StreamingAssets/LocalAssetBundles/Android/<bundleName>, whatever the platform. UnLoadBundle
 * unloads by the same name match.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class AssetBundlesManager : MonoBehaviour
{
	public static AssetBundlesManager current;
	private List<AssetBundle> LoadedAssets;

	private string BundlesRootPath = "LocalAssetBundles";

	// Use this for initialization
	void Awake () 
	{
		current = this;
		LoadedAssets = new List<AssetBundle> ();
	}


	/// <summary>
	/// Returns null, after logging, when the bundle is neither loaded already nor loadable from
	/// disk.
	/// </summary>
	public  AssetBundle GetBundle(string bundleName)
	{	
		AssetBundle ret = GetBundleFromList (bundleName);

		if (ret != null) 
		{
			return ret;
		} 
		else 
		{

			if (LoadBundle (bundleName)) {
				ret = GetBundleFromList (bundleName);
				return ret;

			} else {
				Debug.Log ("ERROR LOADING BUNDLE!!!! name: " + bundleName);
				return null;
			}
		}

	}

	public  AssetBundle GetBundleAsync(string bundleName)
	{

		Debug.Log ("ERROR GetBundleAsync Not Yet WRITTEN!!!!!!!! name: " + bundleName);
		return null;

	}

	/// <summary>
	/// Compares against AssetBundle.name, so the argument must equal the loaded bundle's name
	/// exactly.
	/// </summary>
	AssetBundle GetBundleFromList(string bundleName)
	{
		foreach (AssetBundle bundle in AssetBundle.GetAllLoadedAssetBundles())
		{
			if (bundle.name == bundleName) {
				return bundle;
				
			}
		}

		return null;

	}

	/// <summary>
	/// Unload(true) also destroys the objects already loaded from the bundle, so anything still
	/// using them loses its assets.
	/// </summary>
	public void UnLoadBundle(string bundleName)
	{
		foreach (AssetBundle bundle in AssetBundle.GetAllLoadedAssetBundles())
		{
			if (bundle.name == bundleName) {
				bundle.Unload(true) ;
				Debug.Log (" UnLoadBundle Bundle UNLOADED!!!! name: " + bundleName);

			}
		}

	}



	/// <summary>
	/// Uses the same path as LoadBundle but does not record the bundle in LoadedAssets. Returns
	/// null on failure.
	/// </summary>
	public AssetBundle LoadBundleDirect(string bundleName)
	{
		
		string PlatformPath="Android";
		string path = Path.Combine(Application.streamingAssetsPath,BundlesRootPath);
		path = Path.Combine (path, PlatformPath);




		var myLoadedAssetBundle = AssetBundle.LoadFromFile(Path.Combine(path, bundleName));  

		
		if (myLoadedAssetBundle == null)  
		{  
			
			Debug.Log("Failed to load AssetBundle!");  
			
		}  
		return myLoadedAssetBundle;

	}



	/// <summary>
	/// Returns true and records the bundle only when LoadFromFile gives a non-null bundle.
	/// </summary>
	bool LoadBundle(string bundleName)
	{
		string PlatformPath="Android";
		string path = Path.Combine(Application.streamingAssetsPath, BundlesRootPath);
		path = Path.Combine (path, PlatformPath);
		var myLoadedAssetBundle = AssetBundle.LoadFromFile(Path.Combine(path, bundleName));  

		if (myLoadedAssetBundle == null)  
		{  

			Debug.Log("Failed to load AssetBundle!");  
			return false;

		}  
		else
		{
		
			LoadedAssets.Add (myLoadedAssetBundle);


			return true;
		}

	}



}
