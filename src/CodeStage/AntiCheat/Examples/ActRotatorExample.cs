using UnityEngine;

namespace CodeStage.AntiCheat.Examples
{
	/// <summary>
	/// Just rotates gameObject with provided speed.
	/// </summary>
	[AddComponentMenu("")]
	public class ActRotatorExample : MonoBehaviour
	{
		[Range(1, 100)]
		public float speed = 5;

		private void Update()
		{
			// Multiplying by deltaTime makes speed degrees per second, independent of frame rate.
			transform.Rotate(0, speed * Time.deltaTime, 0);
		}
	}
}
