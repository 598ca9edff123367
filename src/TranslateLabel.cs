/*
 * At Awake, treats the label's current text as a localization term and replaces it with its
 * translation, using tk2dTextMesh if present and TextMeshPro otherwise.
 */
using UnityEngine;
using I2.Loc;
public class TranslateLabel : MonoBehaviour {


	private tk2dTextMesh label;
	private TMPro.TextMeshPro labelTMP;
	string tagText;	
	
	
	void Awake()
	{
		label = GetComponent<tk2dTextMesh>();
		labelTMP = GetComponent<TMPro.TextMeshPro>();
		if(label){
			tagText = label.text;
			label.text = LocalizationManager.GetTermTranslation(tagText);
		}
		else{
			tagText = labelTMP.text;
			labelTMP.text = LocalizationManager.GetTermTranslation(tagText);	
		}
	}
}
