// Stand-in for the Bloom image effect of Unity's Standard Assets: a plain component holding its setting; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Bloom : MonoBehaviour
	{
		public float bloomIntensity = 0.5f;
	}
}
