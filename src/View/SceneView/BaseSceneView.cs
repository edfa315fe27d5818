/*
 * Scene views call Init then AddEvent on Start, and RemoveEvent after base teardown.
 */
namespace Com.Obdalio.View.SceneView {
	public class BaseSceneView : BaseView {
		protected virtual void Start() {
			this.Init();
			this.AddEvent();
		}

		protected override void OnDestroy() {
			base.OnDestroy();
			this.RemoveEvent();
		}
	}
}
