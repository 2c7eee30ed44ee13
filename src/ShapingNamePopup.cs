/*
 * A rename popup for the current role. Start shows the stored name, and Update clears the field on
 * focus and toggles a disabled-save overlay for blank input. Save, or Back with non-blank input,
 * writes m_Text's text to globalData, saves it and dispatches shapingNameChangeSignal.
 */
using UnityEngine;
using Game;
using UnityEngine.UI;
using ZenmeNia;

public class ShapingNamePopup : CocoGenericPopupBase {
	
	[SerializeField]
	Text m_Text;
	[SerializeField]
	InputField m_InputField;
	[SerializeField]
	GameObject disableSaveBtn;
	[Inject]
	public ShapingNameChangeSignal shapingNameChangeSignal { get; set; }
	[Inject]
	public GameGlobalData globalData {get;set;}
	
	private bool initName = false;
	
	protected override void Start ()
	{
		base.Start ();

		m_Text.text = globalData.curRoleInfos.name;
		m_InputField.text = globalData.curRoleInfos.name;
	}
	
	protected override void OnButtonClickWithButtonId(CocoUIButtonID pButtonID)
	{
		switch (pButtonID) {
		case CocoUIButtonID.Popup_Save:
			
			// The first-time flow event fires only when the name actually changed before that flow
			// finished.
			string tempName = m_Text.text;
			
			if (globalData.curRoleInfos.name != tempName) {
				if (globalData.FirstTimeFlowFinished == false) {
					CocoFlurry.LogEvent("FirstTimeFlow_18_1_Inserted_Name");
				}
			}

			globalData.curRoleInfos.name = tempName;
			globalData.SaveRoleInfos();
			this.shapingNameChangeSignal.Dispatch(tempName);
			
			CloseBtnClick ();
			break;
		default:
			base.OnButtonClickWithButtonId(pButtonID);
			break;
		}
	}
	
	void Update ()
	{
		if (m_InputField.isFocused) {
			m_ScaleParent.transform.localPosition = new Vector3 (0, 70f, 0);
			// initName limits the clearing to once per focus; losing focus resets it, so focusing
			// again clears the field again.
			if (!initName)
			{
				m_Text.text = string.Empty;
				m_InputField.text = string.Empty;
				initName = true;
			}
		} else {
			m_ScaleParent.transform.localPosition = Vector3.zero;
			initName = false;
		}
		
		// The overlay shows when either text is empty or only whitespace, for example "  ".
		disableSaveBtn.SetActive (m_Text.text.Trim () == string.Empty || m_InputField.text.Trim () == string.Empty
		                          || string.IsNullOrEmpty (m_Text.text) || string.IsNullOrEmpty (m_InputField.text));
	}

	protected override bool OnBackButtonPress()
	{
		// With blank input the stored name is kept and dispatched again. Otherwise the typed name
		// is saved as on Save, but without the first-time flow event.
		if (disableSaveBtn.activeSelf) {
			shapingNameChangeSignal.Dispatch(globalData.curRoleInfos.name);
		}else{			
			string tempName = m_Text.text;
			globalData.curRoleInfos.name = tempName;
			globalData.SaveRoleInfos();
			this.shapingNameChangeSignal.Dispatch(tempName);
		}
		return base.OnBackButtonPress();
	}
}
