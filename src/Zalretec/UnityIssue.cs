using System.Collections.Generic;
using UnityEngine;

namespace Zalretec {
    public static class UnityIssue {
        /// <summary>The direct children of parent (not their children), in order; inactive ones only when asked.</summary>
        public static Transform[] GetFirstChildren(Transform parent, bool includeInactive) {
            List<Transform> result = new List<Transform>();
            for (int i = 0; i < parent.childCount; i++) {
                Transform child = parent.GetChild(i);
                if (includeInactive || child.gameObject.activeInHierarchy) {
                    result.Add(child);
                }
            }
            return result.ToArray();
        }
    }
}
