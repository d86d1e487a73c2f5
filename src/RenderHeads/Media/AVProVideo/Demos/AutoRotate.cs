/*
 * Spins the object at random per-axis rates, picking new rates and a fresh 5 to 10 second
 * countdown whenever the timer runs out.
 */
using UnityEngine;

namespace RenderHeads.Media.AVProVideo.Demos
{
	[RequireComponent(typeof(Transform))]
	public class AutoRotate : MonoBehaviour 
	{
		private float x, y, z;
		private float _timer;

		private void Awake()
		{
			Randomise();
		}

		private void Update()
		{
			// Rates are degrees per second, so scaling by deltaTime keeps the spin independent of
			// frame rate.
			base.transform.Rotate(x * Time.deltaTime, y * Time.deltaTime, z * Time.deltaTime);
			_timer -= Time.deltaTime;
			if (_timer <= 0.0f)
			{
				Randomise();
			}
		}

		private static float speed = 32f;

		private void Randomise()
		{
			x = UnityEngine.Random.Range(-speed, speed);
			y = UnityEngine.Random.Range(-speed, speed);
			z = UnityEngine.Random.Range(-speed, speed);
			_timer = UnityEngine.Random.Range(5.0f, 10.0f);
		}
	}
}
