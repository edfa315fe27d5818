/*
 * Runs scene transitions through one persistent loader. Load starts a coroutine that opens the
 * curtain animation and loads an empty scene, waiting for EmptyScene to set the shared flag. It
 * then loads the target scene and closes the animation. Once the animator reaches Stop, the loader
 * hides itself, tells the global controller the load has ended, and invokes the callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Com.Obdalio.View.SceneView {
    public class LoadScene : BaseView {
        private static LoadScene _instance;
        static string EMPTY_SCENE = "Empty";

        public static bool IsLoadCompleteEmptyScene = false;

        [SerializeField] private Image _background;
        [SerializeField] private Animator _animator;

        private AsyncOperation _async;

        /// <summary>
        /// Does nothing, and never invokes the callback, when no loader has awoken yet or the
        /// target is already the active scene.
        /// </summary>
        public static void Load(string nameScene, TypeLoad type, Action onLoadComplete = null) {
            if (_instance != null) {
                if (SceneManager.GetActiveScene().name != nameScene) {
                    _instance.gameObject.SetActive(true);
                    _instance.StartCoroutine(_instance.ThreadLoad(nameScene, onLoadComplete));
                }
            }
        }

        /// <summary>
        /// The first instance persists across scenes, and later copies destroy themselves. The
        /// loader starts hidden until Load activates it.
        /// </summary>
        private void Awake() {
            if (_instance == null) {
                _instance = this;
                DontDestroyOnLoad(this);
            } else {
                Destroy(this.gameObject);
                return;
            }

            gameObject.SetActive(false);
            _background.gameObject.SetActive(true);
        }

        IEnumerator WaitLoadEmptyScene() {
            while (!IsLoadCompleteEmptyScene)
                yield return null;
        }

        /// <summary>
        /// Ends when LoadALevel allows activation at 0.9 progress, not when the scene is fully
        /// loaded.
        /// </summary>
        IEnumerator WaitLoadScene() {
            while (!_async.allowSceneActivation)
                yield return null;
        }

        IEnumerator ThreadLoad(string nameScene, Action onLoadComplete = null) {

            GlobalManager.controller.StartLoadScene();

            float delayTime = 0.5f;

            _animator.SetBool("Open", true);
            yield return new WaitForSeconds(delayTime);
            // Cleared first, so the wait below blocks until the new empty scene's Start sets it
            // again.
            IsLoadCompleteEmptyScene = false;
            StartCoroutine(LoadALevel(EMPTY_SCENE));
            yield return StartCoroutine(WaitLoadEmptyScene());

            StartCoroutine(LoadALevel(nameScene));
            yield return StartCoroutine(WaitLoadScene());
            
            yield return new WaitForSeconds(0.75f);
            _animator.SetBool("Open", false);
            yield return new WaitUntil(() => _animator.GetCurrentAnimatorStateInfo(0).IsName("Stop"));
            gameObject.SetActive(false);

            GlobalManager.controller.EndLoadScene();

            onLoadComplete?.Invoke();
        }


        /// <summary>
        /// Overwrites the shared _async, so WaitLoadScene watches the most recent load.
        /// </summary>
        IEnumerator LoadALevel(string levelName) {
            _async = SceneManager.LoadSceneAsync(levelName);
            _async.allowSceneActivation = false;

            while (!_async.isDone) {
                yield return null;
                if (_async.progress >= 0.9f && !_async.allowSceneActivation) {
                    _async.allowSceneActivation = true;
                }
            }
        }
    }
}
