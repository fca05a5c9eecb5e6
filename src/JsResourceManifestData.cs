/*
 * Records a manifest version and a set of asset bundles keyed by name, each bundle with its hash.
 */
using System;
using System.Collections.Generic;

public class JsResourceManifestData{
	
	private uint m_Version;
	
	private Dictionary<string, AssetBundleInfo> m_ListBundles;
	
	public JsResourceManifestData(){
		this.m_ListBundles = new Dictionary<string, AssetBundleInfo>();
	}
	
	public JsResourceManifestData(uint _version){
		this.m_Version = _version;
		this.m_ListBundles = new Dictionary<string, AssetBundleInfo>();
	}
	
	public uint Version{
		get{
			return this.m_Version;
		}
		set{
			this.m_Version = value;
		}
	}
	
	/// <summary>
	/// Creates a fresh empty dictionary when null has been assigned through the setter.
	/// </summary>
	public Dictionary<string, AssetBundleInfo> ListBundles{
		get{
			if (null == this.m_ListBundles)
				this.m_ListBundles = new Dictionary<string, AssetBundleInfo>();
			return this.m_ListBundles;
		}
		set{
			this.m_ListBundles = value;
		}
	}
	
	/// <summary>
	/// The first entry for a bundle name wins: a later info with the same BundleName is dropped,
	/// not replaced.
	/// </summary>
	public void AddBundle(AssetBundleInfo bundleInfo){
		if (this.m_ListBundles.ContainsKey(bundleInfo.BundleName) == false){
			this.m_ListBundles.Add(bundleInfo.BundleName, bundleInfo);
		}
	}
	
	/// <summary>
	/// A name that is not in the set is ignored.
	/// </summary>
	public void RemoveBundle(string bundleName){
		if (this.m_ListBundles.ContainsKey(bundleName)){
			this.m_ListBundles.Remove(bundleName);
		}
	}
	
	public void Clear(){
		this.m_ListBundles.Clear();
	}
	
	/// <summary>
	/// AddBundle uses BundleName as the dictionary key.
	/// </summary>
	public class AssetBundleInfo{
		public string BundleName;
		public string Hash;//bundle 的hash值
		
		public AssetBundleInfo(string _bundleName, string _hash){
			this.BundleName = _bundleName;
			this.Hash = _hash;
		}
	}
	
}
