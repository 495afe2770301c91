/*
 * Maps a language Dropdown's selected index to a GameManagerBehaviour.Language, for
 * StartMenuPanelItemBehaviour.SetLanguage to read; the Start and Update methods do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Dropdown))]
public class LanguageDropdownBehaviour : MonoBehaviour {

	void Start() {
	
	}

	void Update() {
	
	}

	/// <summary>
	/// The entry at each position must match the dropdown option at that index, for example choice
	/// 2 gives kChineseTraditional.
	/// </summary>
	public static GameManagerBehaviour.Language[] languageDropdownChoiceToLanguage
		= new GameManagerBehaviour.Language[] {
			GameManagerBehaviour.Language.kEnglish,
			GameManagerBehaviour.Language.kChineseSimplified,
			GameManagerBehaviour.Language.kChineseTraditional,
			GameManagerBehaviour.Language.kGerman,
			GameManagerBehaviour.Language.kSpanish,
			GameManagerBehaviour.Language.kFrench,
			GameManagerBehaviour.Language.kPortugueseBrazilian,
			GameManagerBehaviour.Language.kRussian
		};
}
