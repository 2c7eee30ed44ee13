/*
 * Displays one country row of a ranking list. SetData copies a CountryData's score, name and flag
 * into the row's UI, picks the highlighted background for the player's own country, and then calls
 * SetNumber to show the rank. Because the rank comes from Index, a caller sets Index before
 * calling SetData. RefreshCountry later redraws only the name and flag.
 */
using UnityEngine;
using LitJson;
using ZenmeNia;
using Game;
using UnityEngine.UI;

/// <summary>
/// Rank界面中的国家Item按钮
/// </summary>
public class CountryItemButtton : CocoUINormalButton
{
	public Image m_FlagImage;
	
	public Text m_CountryText;
	public Text m_ScoreText;
	
	public Image rankIcon;
	public Text rankText;
	

	public Image m_Bg;
	public Text m_UpScore;
	
	[SerializeField]
    private Sprite commonSpr;
	[SerializeField]
    private Sprite focusSpr;
	
	/// <summary>
	/// Held by reference, so RefreshCountry shows any name or flag change made to this same object
	/// since SetData.
	/// </summary>
	private CountryData m_CountryData;
	
	private int m_Index;
	
	public CountryData CountryData
	{
		get
		{
			return m_CountryData;
		}
	}
	
	public int Index
    {
        get
        {
            return m_Index;
        }
        set
        {
            m_Index = value;
        }
    }
	
	[Inject]
	public GameVideoRecordModel recordModel{get;set;}
	
	[Inject]
	public GameRecordStateModel stateModel{get;set;}
	
	public void SetData(CountryData data)
	{
		m_CountryData = new CountryData();
		m_CountryData = data;
		
		m_ScoreText.text = m_CountryData.score.ToString();
		m_CountryText.text = m_CountryData.countryName;
		CocoSprite.SetSprite(m_FlagImage, m_CountryData.countrySimpleName, false);
		
		if(m_CountryData.isMy)
		{
			m_Bg.sprite = focusSpr;
		}
		else
		{
			m_Bg.sprite = commonSpr;
		}
		
		SetNumber();
	}
	
	public void RefreshCountry()
	{
		m_CountryText.text = m_CountryData.countryName;
		CocoSprite.SetSprite(m_FlagImage, m_CountryData.countrySimpleName, false);
	}

	/// <summary>
	/// Ranks 1 to 3 show a medal sprite and hide the text. Any other value, including 0 or a
	/// negative, shows the number itself: Index 7 shows "7".
	/// </summary>
	public void SetNumber()
	{
		if(m_Index == 1)
		{
			rankIcon.gameObject.SetActive(true);
			CocoSprite.SetSprite(rankIcon, "ico_top1", true);
			rankText.gameObject.SetActive(false);
		}
		else if(m_Index == 2)
		{
			rankIcon.gameObject.SetActive(true);
			CocoSprite.SetSprite(rankIcon, "ico_top2", true);
			rankText.gameObject.SetActive(false);
		}
		else if(m_Index == 3)
		{
			rankIcon.gameObject.SetActive(true);
			CocoSprite.SetSprite(rankIcon, "ico_top3", true);
			rankText.gameObject.SetActive(false);
		}
		else
		{
			rankIcon.gameObject.SetActive(false);
			rankText.gameObject.SetActive(true);
			rankText.text = m_Index.ToString();
		}
	}
}
