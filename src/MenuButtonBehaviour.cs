/*
 * Colors a Button's child Text from the button's ColorBlock on pointer enter, exit, down and up,
 * and whenever interactable changes. Each color is the text's color at Start, times the state
 * color, times colorMultiplier. On pointer down over an interactable button, it plays a click
 * through an FMOD emitter and an AudioSource looked up by name, using whichever of the two exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent (typeof (Button))]
public class MenuButtonBehaviour : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler {
	private Text txt;
	private Color baseColor;
	private Button btn;
	/// <summary>
	/// Holds the previous frame's interactable value, so Update recolors only on the frame it
	/// changes.
	/// </summary>
	private bool interactableDelay;
	FMODUnity.StudioEventEmitter fxEmitter;
	AudioSource fxAudioSource;

	// Use this for initialization
	void Start () {
		// A Text child is required: without one txt is null, and the next line and every handler
		// would throw.
		txt = GetComponentInChildren<Text> ();
		baseColor = txt.color;
		btn = gameObject.GetComponent<Button> ();
		interactableDelay = btn.interactable;

		GameObject fxEmitterGameObject = GameObject.Find ("FX - Menu Buttons");
		if (fxEmitterGameObject != null) {
			fxEmitter = fxEmitterGameObject.GetComponent<FMODUnity.StudioEventEmitter> ();
		}
		GameObject fxAudioSourceGameObject = GameObject.Find ("FX - Menu Buttons - Audio Source");
		if (fxAudioSourceGameObject != null) {
			fxAudioSource = fxAudioSourceGameObject.GetComponent<AudioSource> ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (btn.interactable != interactableDelay) {
			if (btn.interactable) {
				// For example, with white base text, a normal color of (1,1,1,1) and a multiplier
				// of 1, the text keeps its color; a disabled color with alpha 0.5 halves its
				// opacity.
				txt.color = baseColor * btn.colors.normalColor * btn.colors.colorMultiplier;
			} else {
				txt.color = baseColor * btn.colors.disabledColor * btn.colors.colorMultiplier;
			}
		}
		interactableDelay = btn.interactable;
	}

	public void OnPointerEnter(PointerEventData eventData) {
		if (btn.interactable) {
			txt.color = baseColor * btn.colors.highlightedColor * btn.colors.colorMultiplier;
		} else {
			txt.color = baseColor * btn.colors.disabledColor * btn.colors.colorMultiplier;
		}
	}

	public void OnPointerDown(PointerEventData eventData) {
		if (btn.interactable) {
			txt.color = baseColor * btn.colors.pressedColor * btn.colors.colorMultiplier;

			if (fxEmitter != null) {
				fxEmitter.SetTimelinePosition (0);
				fxEmitter.Play ();
			}

			if (fxAudioSource != null) {
				// Calling Stop before Play restarts the click from the beginning on rapid presses.
				fxAudioSource.Stop ();
				fxAudioSource.Play();
			}
		} else {
			txt.color = baseColor * btn.colors.disabledColor * btn.colors.colorMultiplier;
		}
	}

	public void OnPointerUp(PointerEventData eventData) {
		if (btn.interactable) {
			txt.color = baseColor * btn.colors.highlightedColor * btn.colors.colorMultiplier;
		} else {
			txt.color = baseColor * btn.colors.disabledColor * btn.colors.colorMultiplier;
		}
	}

	public void OnPointerExit(PointerEventData eventData) {
		if (btn.interactable) {
			txt.color = baseColor * btn.colors.normalColor * btn.colors.colorMultiplier;
		} else {
			txt.color = baseColor * btn.colors.disabledColor * btn.colors.colorMultiplier;
		}
	}

	public void FabricToStartMenuLoop1() { 
	}

	public void FabricToStartMenuLoop2() { 
	}

	public void FabricButtonPlay() { 
	}

	public void FabricStopMainMenuMusic() {
	}

	private void FabricStopMainMenuMusicNow() {
		// Posts StopSound to Fabric's "Music" event right away.
		Fabric.EventManager.Instance.PostEvent ("Music", Fabric.EventAction.StopSound, null, null);
	}

}
