/*
 * Shows the song picker popup. On Start it shows a no-internet or no-service panel, based on
 * NoInternet and NoAppleMusic, logs analytics, and starts polling network state every 5 seconds to
 * grey out m_AppleMusicButton when offline. If the list is available, it resolves a country code
 * through GameMusicData.CheckMusicStatus and only then builds song rows filtered by that code. A
 * row calls PrepareSongItem when tapped, but it is shown as selected only once
 * songIsPreparedToPlaySignal reports success. That same success swaps the close button to an OK
 * sprite with an effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TabTale;
using ZenmeNia;
using Game;

public class GameMusicPopupView : CocoGenericPopupBase
{
    [SerializeField]
    private string m_DefaultSongDataAssetPath = "songs/apple_music_default_song_list";

    [SerializeField]
    private GameObject m_SongItemPrefab;

    [SerializeField]
    private GridLayoutGroup m_SongGrid;

    private int m_SongCount;

	[SerializeField]
	private CocoUINormalButton m_AppleMusicButton;

	[SerializeField]
	private Material m_AppleMusicGrayMaterial;

    /// <summary>
    /// These lists start empty and are filled from the button's children on the first
    /// SetAppleMusicButtonEnable call; an empty list is what marks that first call.
    /// </summary>
    private List<Image> AppleMusicButtonImages = new List<Image>();

    private List<Text> appleMusicButtonTexts = new List<Text>();

    [Inject]
    public NetworkCheck networkCheck { get; set; }

    [Inject]
    public MusicManager musicManager{ get; set; }

    [Inject]
    public MusicSongIsPreparedToPlaySignal songIsPreparedToPlaySignal { get; set; }

	#region API

    [SerializeField]
    private GameObject m_NoInternetGo;

    [SerializeField]
    private GameObject m_NoAppleMusicGo;

    [SerializeField]
    private GameObject musicItemPanel;

    /// <summary>
    /// InitStatus and InitCountrySongList read this flag in Start, so NoInternet and NoAppleMusic
    /// must be set before Start runs to take effect.
    /// </summary>
    private bool m_NoInternet;

    public bool NoInternet { get { return m_NoInternet; }
        set { m_NoInternet = value; }
    }

    private bool m_NoAppleMusic;

    public bool NoAppleMusic { get { return m_NoAppleMusic; }
        set { m_NoAppleMusic = value; }
    }

    public bool ListIsAvailable
    {
        get { return !NoInternet && !NoAppleMusic; }
    }
    #endregion

    #region 播放按钮

    /// <summary>
    /// Holds the last applied enable state, so repeated polls with the same network result skip the
    /// material and click updates.
    /// </summary>
    private bool AppleMusicButtonEnable;

    protected override void Start()
	{
		base.Start ();

        InitStatus();

        // InitStatus runs first and hides musicItemPanel; InitCountrySongList shows the panel
        // again only when the list is available.
        InitCountrySongList();
	}


    protected override void AddListeners()
    {
        base.AddListeners();

        songIsPreparedToPlaySignal.AddListener(OnSongIsPreparedToPlay);
    }

    protected override void RemoveListeners()
    {
        // The listener is removed before the base teardown, in reverse of AddListeners.
        songIsPreparedToPlaySignal.RemoveListener(OnSongIsPreparedToPlay);

        base.RemoveListeners();
    }


    #endregion
    protected override void OnButtonClickWithButtonId(CocoUIButtonID buttonID)
    {
        base.OnButtonClickWithButtonId(buttonID);
        if (buttonID == CocoUIButtonID.Popup_Close)
        {
            ClosePopup();
        }
    }

    #region init

    private void InitSongList()
    {
        // A bundled default list is loaded from Resources only when no song list is loaded yet; if
        // the asset is missing, the existing (empty) list is used.
        if (!GameMusicData.Instance.HasSongList)
        {
            var songListAsset = Resources.Load<TextAsset>(m_DefaultSongDataAssetPath);
            if (songListAsset != null)
            {
                GameMusicData.Instance.InitSongList(songListAsset.text);
            }
        }

        var countryCode = GameMusicData.Instance.CountryCode;
        var list = GameMusicData.Instance.SongList;
        foreach (var songInfo in list)
        {
            if (songInfo.isAvaliableInCountry(countryCode))
            {
                AddSongItem(songInfo);
            }
        }
        // After all rows are added, the grid is moved to local y -1000.
        m_SongGrid.transform.SetLocal_Y(-1000);
    }

    private void AddSongItem(GameMusicSongData songData)
    {
        RectTransform songGridTransform = m_SongGrid.transform as RectTransform;

        GameObject songItemObject = GameObject.Instantiate(m_SongItemPrefab);
        GameMusicSongItem songItem = songItemObject.GetComponent<GameMusicSongItem>();
        songItem.SongData = songData;
        songItem.ParentPopupView = this;
        songItem.transform.SetParent(songGridTransform, false);

        m_SongCount++;
        // The grid is sized as a single column: with cellSize.y 100, spacing.y 10 and 3 songs, the
        // height is (100 + 10) * 3 = 330.
        songGridTransform.SetHeight((m_SongGrid.cellSize.y + m_SongGrid.spacing.y) * (m_SongCount)); 
    } 

    #region 根据现状，检查能否可用

    private void InitStatus()
    {
        m_NoInternetGo.SetActive(false);
        m_NoAppleMusicGo.SetActive(false);
        musicItemPanel.SetActive(false);

        if (!ListIsAvailable)
        {
            if (NoInternet)
            {
                m_NoInternetGo.SetActive(true);
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("Status", "offline");
                CocoFlurry.LogEvent("UM_Song_PopUp_Open", parameters);
            }
            else
            {
                m_NoAppleMusicGo.SetActive(true);
            }

            // This offline event is logged for both the no-internet and the no-service case; the
            // popup-open event with status offline is logged only for no internet.
            CocoFlurry.LogEvent("UM_Song_list_offline");
        }
        else
        {
            CocoFlurry.LogEvent("UM_Song_list_online");
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("Status", "online");
            CocoFlurry.LogEvent("UM_Song_PopUp_Open", parameters);
        }

		// The poll starts whether or not the list is available, and it stops only when Unity stops
		// the component's coroutines.
		StartCoroutine(CheckAppleMusicButtonEnable());
	}

	private IEnumerator CheckAppleMusicButtonEnable(){
		while (true) {
			// The first call runs at once, then again every 5 seconds.
			SetAppleMusicButtonEnable (networkCheck.HasInternetConnection ());
			yield return new WaitForSeconds (5f);
		}
	}

	private void SetAppleMusicButtonEnable(bool pEnable){
        // The first call always applies the state, even when pEnable equals the default false;
        // later calls return early if the state has not changed.
        if (AppleMusicButtonImages.Count == 0)
        {
            AppleMusicButtonImages = new List<Image>(m_AppleMusicButton.GetComponentsInChildren<Image>());
            appleMusicButtonTexts = new List<Text>(m_AppleMusicButton.GetComponentsInChildren<Text>());
        }
        else
        {
            if (AppleMusicButtonEnable == pEnable)
            {
                return;
            }
        }
        m_AppleMusicButton.handleClick = pEnable;
        m_AppleMusicButton.pressScale.Used = pEnable;
        AppleMusicButtonEnable = pEnable;
		if (pEnable) {
            // Setting the material to null puts the graphic back on its default UI material,
            // removing the grey look.
            AppleMusicButtonImages.ForEach(img => { img.material = null; });
            appleMusicButtonTexts.ForEach(text => { text.material = null; });
		} else {
            AppleMusicButtonImages.ForEach(img => { img.material = m_AppleMusicGrayMaterial; });
            appleMusicButtonTexts.ForEach(text => { text.material = m_AppleMusicGrayMaterial; });
		}
	}
    #endregion
    private void InitCountrySongList()
    {
        if (!ListIsAvailable)
            return;

        musicItemPanel.SetActive(true);

        // The last two callbacks store the returned code only if it is non-empty, and build the
        // song list only when success is reported, so a failed check leaves the panel shown but
        // empty.
        StartCoroutine(GameMusicData.Instance.CheckMusicStatus(
            GameMusicStatusFlags.AppleMusicCountryCode,
            musicManager.MusicGetTheCountryCode, r => { return !string.IsNullOrEmpty(r); },
            "US", string.Empty,
            (code) => { if (!string.IsNullOrEmpty(code)) GameMusicData.Instance.CountryCode = code; },
            (success) => { if(success)InitSongList(); }
            ));
    }

    #endregion

    #region select song

    private GameMusicSongItem m_CurrSongItem;

    /// <summary>
    /// The previous row is deselected at once, but the new row stays unselected until
    /// OnSongIsPreparedToPlay reports success.
    /// </summary>
    public void PrepareSongItem(GameMusicSongItem songItem)
    {
        if (m_CurrSongItem != null)
        {
            m_CurrSongItem.IsSelected = false;
        }
        m_CurrSongItem = songItem;
    }

    private void SelectCurrSongItem()
    {
        if (m_CurrSongItem != null)
        {
            m_CurrSongItem.IsSelected = true;
        }
    }

    #endregion

    #region close button

    [SerializeField]
    private GameObject closeButtonGo;

    [SerializeField]
    private Sprite closeButtonOkSprite;

    [SerializeField]
    private GameObject closeButtonOkEffect;

    private bool buttonIsOK;

    /// <summary>
    /// On failure nothing changes, so after a failed prepare no row shows as selected.
    /// </summary>
    private void OnSongIsPreparedToPlay(bool success){
        if (success)
        {
            SelectCurrSongItem();
            SwitchCloseButtonToOK();
        }
    }

    private void SwitchCloseButtonToOK()
    {
        // buttonIsOK makes the swap one-shot; later successful songs only change the selected row.
        if (buttonIsOK)
            return;

        buttonIsOK = true;
        // Any running tween on the button is cancelled first, so the shrink does not fight an
        // earlier scale tween.
        LeanTween.cancel(closeButtonGo);
        // The button shrinks to zero over 0.3 s, the sprite is swapped and the effect spawned
        // while it is invisible, and then it springs back to full size over 1 s.
        LeanTween.scale(closeButtonGo, Vector3.zero, 0.3f).onComplete = () =>
        {
            var img = closeButtonGo.GetComponentInChildren<Image>();
            img.sprite = closeButtonOkSprite;

            CocoAudio.PlaySound(CocoAudioID.Button_Click_07);
            var effectGo = GameObject.Instantiate(closeButtonOkEffect);
            effectGo.layer = closeButtonGo.layer;
            effectGo.transform.localScale = Vector3.one;
            effectGo.transform.position = closeButtonGo.transform.position;

            LeanTween.scale(closeButtonGo, Vector3.one, 1.0f).setEase(LeanTweenType.easeOutElastic);
        };
    }
    #endregion
}
