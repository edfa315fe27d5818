/*
 * Sets LoadScene's shared flag once the empty scene's object starts.
 */
using UnityEngine;

namespace Com.Obdalio.View.SceneView {
    public class EmptyScene : MonoBehaviour {
        private void Start() {
            LoadScene.IsLoadCompleteEmptyScene = true;
        }
    }
}
