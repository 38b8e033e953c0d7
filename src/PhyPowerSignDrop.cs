/*
 * A stamina pickup that does nothing until Show arms it. It then checks every frame whether any
 * valid character with iSMirroring false stands inside its rect. The first match calls Hide, which
 * plays the pickup sound, passes this drop to any OnPickUpEvent listeners and destroys the object.
 */
using UnityEngine;

public class PhyPowerSignDrop:RectSize {
		public SoundData pickUpSound;
		public int count;
		public System.Action<PhyPowerSignDrop> OnPickUpEvent;
		private bool _isActive;
		private BaseCharactor temp;

		private void Update () {
				if (_isActive) {
						for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++) {
								temp = GameScriptManager.instance.allChasList [i];
								if (CharactorUtil.IsValid (temp) && InRectSize (temp.transform.position)) {
										if (!temp.iSMirroring) {
												Hide ();
												break;
										}
								}
						}
				}
		}

		public void Show () {
				_isActive = true;
		}

		public void Hide () {
				_isActive = false;
				GlobalSoundManager.instance.PlaySound (pickUpSound);
				if (OnPickUpEvent != null) {
						OnPickUpEvent.Invoke (this);
				}
				Destroy (this.gameObject);
		}
}
