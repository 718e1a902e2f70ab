/*
 * Swaps the Image sprite on this object for a translated one, chosen by the current language code,
 * once at Start. Each supported code has its own sprite slot. When that slot is empty, or the code
 * has no case, the sprite found at Start stays in place, so the untranslated image is the
 * fallback.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeImagesScript : MonoBehaviour {

	public Sprite translatedSprite_en;
	public Sprite translatedSprite_de;
	public Sprite translatedSprite_es;
	public Sprite translatedSprite_fr;
	public Sprite translatedSprite_it;
	public Sprite translatedSprite_ja;
	public Sprite translatedSprite_ko;
	public Sprite translatedSprite_nl;
	public Sprite translatedSprite_ru;
	public Sprite translatedSprite_zh;

	/// <summary>
	/// Captured from the Image at Start; only the default branch writes it back, which leaves the
	/// image as it was.
	/// </summary>
	Sprite defaultSprite;

	void Start () {

		defaultSprite = gameObject.GetComponent<Image>().sprite;

		switch (LanguageController.Instance.GetLanguage()) {

		case "ru":
			if(translatedSprite_ru != null){
				gameObject.GetComponent<Image>().sprite = translatedSprite_ru;	
			}
			break;

		case "en":
			if(translatedSprite_en != null){
				gameObject.GetComponent<Image>().sprite = translatedSprite_en;	
			}
			break;

		case "fr":
			if(translatedSprite_fr != null){
				gameObject.GetComponent<Image>().sprite = translatedSprite_fr;	
			}
			break;

		case "de":
			if(translatedSprite_de != null){
				gameObject.GetComponent<Image>().sprite = translatedSprite_de;	
			}
			break;

		case "it":
			if(translatedSprite_it != null){
				gameObject.GetComponent<Image>().sprite = translatedSprite_it;	
			}
			break;

		case "ja":
			if(translatedSprite_ja != null){
				gameObject.GetComponent<Image>().sprite = translatedSprite_ja;	
			}
			break;

		case "ko":
			if(translatedSprite_ko != null){
				gameObject.GetComponent<Image>().sprite = translatedSprite_ko;	
			}
			break;

		case "es":
			if(translatedSprite_es != null){
				gameObject.GetComponent<Image>().sprite = translatedSprite_es;	
			}
			break;

		case "nl":
			if(translatedSprite_nl != null){
				gameObject.GetComponent<Image>().sprite = translatedSprite_nl;
			}
			break;

		// Both Chinese codes share the single zh sprite slot.
		case "zh-CHT":
		case "zh-CHS":
			if(translatedSprite_zh != null){
				gameObject.GetComponent<Image>().sprite = translatedSprite_zh;	
			}
			break;

		// Any code without a case restores the sprite read at the top of Start.
		default:
			gameObject.GetComponent<Image>().sprite = defaultSprite;
			break;
		}
	}
}
