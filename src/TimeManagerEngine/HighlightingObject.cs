	/*
	 * Gives a map object a pulsing highlight. Start adds a child sprite from ObjectsHighlighter's
	 * atlas, matched by the object's sprite name and kept fully transparent, then registers the
	 * component with the highlighter. Highlight runs a coroutine that fades that overlay in and
	 * out. ShouldBeHighlighted asks GameLogicManager whether the object has an available,
	 * reachable and affordable action.
	 */
	using UnityEngine;
	using System.Collections;

	namespace TimeManagerEngine {
		public class HighlightingObject : MonoBehaviour {
			const float HIGHLIGHT_DURATION = 0.6f;
			const int HIGHLIGHT_TIMES = 3;
			const float HIGHLIGHT_INTERVAL_BETWEEN_TIMES = 0.0f;
			tk2dSprite highlightSprite;
			bool highlightingNow;
			BaseObject currentBaseObj;
			ObjectsHighlighter objHighlihter;

			void Start() {
				tk2dSprite basicSprite = GetComponent<tk2dSprite>();

				// A component on a hidden object removes itself; when the highlighter or a
				// matching sprite is missing, it stays but is never registered and creates no
				// overlay.
				if(!GetComponent<Renderer>().enabled) {
					Destroy(this);
					return;
				}

				objHighlihter = FindObjectOfType<ObjectsHighlighter>();

				if(objHighlihter == null) {
					return;
				}

				int highlightSpriteId = objHighlihter.HighlightingAtlas.GetSpriteIdByName(basicSprite.CurrentSprite.name);

				if(highlightSpriteId == -1) {
					return; //no sprite with such name to highlight
				}
				currentBaseObj = GetComponent<BaseMapObject>();
				objHighlihter.RegisterHighlightingObject(this);
				Transform highlightElem = new GameObject("highlightElement").transform;
				highlightElem.parent = transform;
				highlightElem.localPosition = Vector3.zero;
				highlightElem.localRotation = Quaternion.identity;

				highlightSprite = highlightElem.gameObject.AddComponent<tk2dSprite>();
				highlightSprite.Collection = objHighlihter.HighlightingAtlas;
				highlightSprite.spriteId = highlightSpriteId;
				Color spriteColor = highlightSprite.color;
				spriteColor.a = 0f;
				highlightSprite.color = spriteColor;
				highlightingNow = false;
			}


			public void Highlight() {
				// The flag blocks overlapping pulses, and an inactive object is skipped because
				// Unity cannot start a coroutine on it.
				if(highlightingNow) {
					return;
				}
				if(!gameObject.activeInHierarchy) {
					return;
				}
				StartCoroutine(HighlightCoroutine());
			}


			IEnumerator HighlightCoroutine() {
				highlightingNow = true;
				float timePast;
				Color highlightSpriteColor = highlightSprite.color;

				// Each of the three cycles fades alpha up, then down, over 0.6 seconds each way
				// (at 0.3 s alpha is 0.5), so one call lasts about 3.6 seconds; alpha is then set
				// to 0 because the last frame leaves it slightly above zero.
				for(int i = 0; i < HIGHLIGHT_TIMES; i++) {
					timePast = 0f;
					while(timePast < HIGHLIGHT_DURATION) {
						highlightSpriteColor.a = timePast / HIGHLIGHT_DURATION;
						highlightSprite.color = highlightSpriteColor;
						timePast += Time.deltaTime;
						yield return null;
					}

					timePast = 0f;
					while(timePast < HIGHLIGHT_DURATION) {
						highlightSpriteColor.a = 1f - timePast / HIGHLIGHT_DURATION;
						highlightSprite.color = highlightSpriteColor;
						timePast += Time.deltaTime;
						yield return null;
					}

					highlightSpriteColor.a = 0f;
					highlightSprite.color = highlightSpriteColor;
					yield return new WaitForSeconds(HIGHLIGHT_INTERVAL_BETWEEN_TIMES);
				}

				highlightingNow = false;
			}

			public bool ShouldBeHighlighted() {
				if(!currentBaseObj.GetComponent<Collider>().enabled) {
					return false;
				}

				ActionType action = GameLogicManager.I.GetAvailableAction(currentBaseObj, ignoreCurrentAction: true);
				if(action == ActionType.Act_None) {
					return false;
				}

				if(!GameLogicManager.I.PathExists(action, currentBaseObj)) {
					return false;
				}

				return GameLogicManager.I.CheckIfActionCanBeDone(action, currentBaseObj);
			}
		}
	}
