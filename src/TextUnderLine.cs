/*
 * Fills a stretched underscore Text so that it sits just below a localized label and is about as
 * wide as the label.
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;

public class TextUnderLine : MonoBehaviour
{
	[SerializeField]
	private Text originText;
	[SerializeField]
	private Text underlineText;

	void Awake()
	{
		// This replaces the serialized originText with the Text on this object. If there is none,
		// CreateLink does nothing.
		originText = this.GetComponent<Text>();
	}

	void Start(){
		CreateLink ();
	}

	public void CreateLink(){
		if (originText == null) {
			return;
		}
		originText.text = GameLocalization.Get ("txt_skip");
		RectTransform boxRectTransform = underlineText.rectTransform;
		// Zero offsets with anchors at 0 and 1 stretch the underline over its parent, and it is
		// then moved down 8 units.
		boxRectTransform.anchoredPosition3D = Vector3.zero;
		boxRectTransform.offsetMax = Vector2.zero;
		boxRectTransform.offsetMin = Vector2.zero;
		boxRectTransform.anchorMax = Vector2.one;
		boxRectTransform.anchorMin = Vector2.zero;
		boxRectTransform.localPosition = new Vector3 (0, -8, 0);
		//Test width
		underlineText.text = "_";
		float oneLineWidth = underlineText.preferredWidth;
		float originWidth = originText.preferredWidth;
		// For a label 90 wide and an underscore 10 wide, count is 9. The loop starts at 1 because
		// one underscore is already set.
		int count = (int)Mathf.Round (originWidth / oneLineWidth); 
		for (int i = 1; i < count; i++) {
			underlineText.text += "_";
		}
	}
}
