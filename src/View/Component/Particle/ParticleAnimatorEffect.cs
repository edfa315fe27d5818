using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.Component.Particle
{
	/// <summary>
	/// Placeholder of the particle effect: a copy made of the scene's template (Instantiate) shows
	/// its label for Duration seconds, then goes away; the template itself shows nothing.
	/// </summary>
	public class ParticleAnimatorEffect : MonoBehaviour
	{
		public Text Label;
		public float Duration = 2f;

		private bool _isCopy;

		private void Awake()
		{
			Label.text = string.Empty;
		}

		private void Start()
		{
			_isCopy = transform.parent != null && transform.parent.GetComponentInChildren<ParticleAnimatorEffect>(true) != this;
			if (_isCopy) {
				StartCoroutine(Play());
			}
		}

		private IEnumerator Play()
		{
			Label.text = "RAMI !";
			yield return new WaitForSeconds(Duration);
			Destroy(gameObject);
		}
	}
}
