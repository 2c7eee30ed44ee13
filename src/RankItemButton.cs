using UnityEngine;
using UnityEngine.UI;
using LitJson;
using ZenmeNia;
using Game;

/// <summary>
/// Rank界面中的个人信息Item按钮
/// </summary>
public class RankItemButton : CocoUINormalButton
{
	public Image flagImage;
	public Image bgImage;
	
	public Image rankIcon;
	public Text rankText;
	
	public Image headIcon;
	public Text nameText;
	public Text scoreText;
	
	public GameObject videoNew;
	
	private RecordVideoData m_ItemData;
	private GameVideoData m_SelfVideoData;
	private int videoDataIndex;
	
	private int m_Index;
	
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

	public RecordVideoData ItemData
	{
		get
		{
			return m_ItemData;
		}
	}
	
	[Inject]
	public GameVideoRecordModel recordModel{get;set;}
	
	[Inject]
	public GameRecordManage recordManage{get;set;}
	/// <summary>
	/// Playing a video clears its new marker and writes the change back. Other players' videos go
	/// to their RankVideoList slot, the player's own to MyNewestVideo, so the marker stays off
	/// after a reload. A row whose video data read as null has nothing to play or mark.
	/// </summary>
	protected override void OnClick ()
	{
		base.OnClick ();
		if (m_SelfVideoData == null)
			return;
		recordManage.ShowVideo (m_SelfVideoData, m_ItemData.showName, true);
		m_SelfVideoData.m_NewVideo = false;
		videoNew.SetActive (m_SelfVideoData.m_NewVideo);
		if (!m_ItemData.isMy)
			{
					// An empty serialisation result is not stored.
					var _neweststr = JsonMapper.ToJson (m_SelfVideoData);
					if (!string.IsNullOrEmpty (_neweststr)) {
							recordModel.UpDateRankVideo (_neweststr, videoDataIndex);
					}
			} else
			{
					var _str = JsonMapper.ToJson (m_SelfVideoData);
					if (!string.IsNullOrEmpty (_str)) {
							recordModel.MyNewestVideo = _str;
					}
			}
	}
	
	public void Init()
	{
		
	}
	
	/// <summary>
	/// Index must be set before this call, because SetNumber reads it.
	/// </summary>
	public void SetData(RecordVideoData data)
	{
		m_ItemData = data;
		
		nameText.text = m_ItemData.showName;
		scoreText.text = m_ItemData.fansNum.ToString();
		videoDataIndex = m_ItemData.videoDataIndex;
		SetNumber();
		
		if(data.isMy)
		{
			CocoSprite.SetSprite(bgImage, "bg_setect_line_focus", false);
			//因为进入界面之后我们的视频数据有可能已经过期，所以需要更新一次
			m_SelfVideoData = JsonMapper.ToObject<GameVideoData>(recordModel.MyNewestVideo);
			
			// The head icon keeps what it shows: the map scene's manager, which set the player's
			// small avatar here, is not in the files.
			CocoSprite.SetSprite(flagImage, CountryJsonData.Instance.GetRecordCountryIcon(), false);
		}
		else
		{
			CocoSprite.SetSprite(headIcon, m_ItemData.avatarImage, true);
			// Other players' data is read from RankVideoList at the index carried by the item, so
			// that index must be in range.
			m_SelfVideoData = JsonMapper.ToObject<GameVideoData>(recordModel.RankVideoList[videoDataIndex]);
			CocoSprite.SetSprite(flagImage, m_SelfVideoData.countryFlagImage, false);
		}
		
		// Null video data hides the new marker instead of failing.
		if (m_SelfVideoData!=null) 
		{
			 videoNew.SetActive (m_SelfVideoData.m_NewVideo);	 
		}
		else
		{
			videoNew.SetActive(false);
		}
	}
	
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
