/*
 * Both types have no members: the attribute only marks string fields, and the component only adds
 * a UnityToolbag menu entry.
 */
#region

using UnityEngine;

#endregion

namespace UnityToolbag {
	/// <summary>
	/// Property attribute used on strings to display a SortingLayer select box.
	/// </summary>
	public class SortingLayerAttribute : PropertyAttribute {}

	[AddComponentMenu("UnityToolbag/Sorting Layer Exposed")]
	public class SortingLayerExposed : MonoBehaviour {}
}
