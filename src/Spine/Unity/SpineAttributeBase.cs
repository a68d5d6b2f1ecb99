/*
 * Unity property attributes for Spine fields: an abstract base whose options default to no text
 * fallback, empty filters and a None entry, and SpineAtlasRegion naming an atlas field.
 */
using System;
using UnityEngine;

namespace Spine.Unity {
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class SpineAttributeBase : PropertyAttribute {
		public bool fallbackToTextField = false;
		public string dataField = string.Empty;
		public string startsWith = string.Empty;
		public bool includeNone = true;
	}

	public class SpineAtlasRegion : PropertyAttribute {
		public string atlasAssetField;
		/// <summary>
		/// With no argument, the atlas field name is empty.
		/// </summary>
		public SpineAtlasRegion (string atlasAssetField = "") {
			this.atlasAssetField = atlasAssetField;
		}
	}
}
