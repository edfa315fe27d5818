using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.Component.Particle
{
	/// <summary>
	/// Placeholder of the particle effect: shows its label for Duration seconds, then goes away.
	/// </summary>
	public class ParticleAnimatorEffect : MonoBehaviour
	{
		public Text Label;
		public float Duration = 2f;

		private void Start()
		{
			StartCoroutine(Play());
		}

		private IEnumerator Play()
		{
			Label.text = "RAMI !";
			yield return new WaitForSeconds(Duration);
			Destroy(gameObject);
		}
	}
}
