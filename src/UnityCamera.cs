using UnityEngine;

namespace Ralvelia
{
	// The main camera's script: the bloom rises with the game's brightness overload.
	public class UnityCamera : MonoBehaviour
	{
		public float bloom_base = 0.5f;
		public float bloom_intensity;

		public void UpdateBloom(float overload)
		{
			bloom_intensity = UnityLoadingScreen.bloom ? bloom_base + overload * 2f : 0f;
		}
	}
}
