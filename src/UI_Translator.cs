/*
 * Replaces the attached Text with the translation of key, unless that translation is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Translator : MonoBehaviour {
	public string key;

	public void Start () {
		if (!string.IsNullOrEmpty (key)) {
			string translated = TranslationsManager.Translate (key);
			if (!string.IsNullOrEmpty (translated)) {
				GetComponent<Text> ().text = translated;
			}
		}
	}
}
