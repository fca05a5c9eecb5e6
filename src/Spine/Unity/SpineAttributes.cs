/*
 * Two inspector attributes for Spine fields: a base that holds a data field name and a name
 * prefix, both empty by default, and one that names the field holding an atlas asset.
 */
using UnityEngine;

namespace Spine.Unity {
	/// <summary>Spine attribute base. Generics derive from here.</summary>
	public abstract class SpineAttributeBase : PropertyAttribute {
		public string dataField = string.Empty;
		public string startsWith = string.Empty;
	}

	/// <summary>
	/// Marks a field holding a region name of the atlas asset named by atlasAssetField.
	/// </summary>
	public class SpineAtlasRegion : PropertyAttribute {
		public string atlasAssetField;
		/// <summary>
		/// Leaving out the argument leaves atlasAssetField empty.
		/// </summary>
		public SpineAtlasRegion (string atlasAssetField = "") {
			this.atlasAssetField = atlasAssetField;
		}
	}
}
