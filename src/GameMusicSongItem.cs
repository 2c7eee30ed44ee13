using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TabTale;
using ZenmeNia;
using Game;

public class GameMusicSongItem : GameView , IPointerClickHandler
{
    [Inject]
    public MusicManager musicManager { get; set; }

    private GameMusicSongData m_SongData;

    [SerializeField]
    private Text m_SongTitle;

    [SerializeField]
    private Text m_SongArtist;

    [SerializeField]
    private RawImage m_SongArtwork;

    [SerializeField]
    private GameObject m_SelectGo;

    private WWW m_ArtworkWWW;

    private bool m_IsPlaying;

    [Inject]
    public MusicSuccessPlaySignal successPlaySignal { get; set; }

    #region define

    private Color selectColor = new Color(0.5568628f, 0.30588236f, 0.003921569f);

    public GameMusicSongData SongData
    {
        get
        {
            return m_SongData;
        }
        set
        {
            m_SongData = value;
            // Assigning null stores it but leaves the previous title, artist and artwork on
            // screen.
            if(m_SongData != null)
            {
                InitBySongData();
            }
        }
    }

    private void InitBySongData()
    {
        m_SongTitle.text = SongData.trackName;
        m_SongArtist.text = SongData.artist;

        StartCoroutine(LoadArtwork());
    }

    private IEnumerator LoadArtwork()
    {
        // Only the file name is kept: an artwork value of "art/cover1.jpg" loads the Resources
        // path "songs/cover1".
        string artworkPath = System.IO.Path.GetFileNameWithoutExtension(m_SongData.artwork);

        Texture2D artworkTexture = Resources.Load<Texture2D>("songs/" + artworkPath);
        if(artworkTexture != null)
        {
            m_SongArtwork.texture = artworkTexture;
        }

        // The load is synchronous; the coroutine only yields once after the texture is already
        // set.
        yield return null;
    }

    public GameMusicPopupView ParentPopupView { get; set; }

    public bool IsSelected
    {
        get
        {
            return m_SelectGo.activeSelf;
        }
        set
        {
            m_SelectGo.SetActive(value);
            // Selection and playing state are tied, so a newly selected row shows the pause sprite
            // and a deselected row shows play.
            if (value)
            {
                m_SongTitle.color = selectColor;
                m_SongArtist.color = selectColor;
            }
            else
            {
                m_SongTitle.color = Color.white;
                m_SongArtist.color = Color.white;
            }
            //切换时，应该是播放状态
            IsPlaying = value;
        }
    }

    [SerializeField]
    private Image m_PlayStatusImage;

    [SerializeField]
    private Sprite m_PlayStatusSprite;

    [SerializeField]
    private Sprite m_PauseStatusSprite;

    public bool IsPlaying
    {
        get
        {
            return m_IsPlaying;
        }
        set
        {
            m_IsPlaying = value;
            // The sprite shows the action a tap would take: pause while playing, play while
            // paused.
            m_PlayStatusImage.sprite = m_IsPlaying ? m_PauseStatusSprite : m_PlayStatusSprite;
        }
    }
    #endregion



    #region API
    [Inject]
    public ContestData contestData { get; set; }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (!IsSelected)
        {
            PreparePlay();
        }
        else
        {
            // Only the selected row reaches this branch, so pause and play act on the song this
            // row started.
            if(IsPlaying)
            {
                IsPlaying = false;
                musicManager.MusicPause();
            }
            else
            {
                IsPlaying = true;
                musicManager.MusicPlay();
            }
        }
    }

    private void PreparePlay()
    {
        var songInfo = SongData.ToSongInfo(GameMusicData.Instance.CountryCode);

        // If no song info exists for the current country code, the tap does nothing: no event, no
        // selection and no URL.
        if (songInfo == null)
            return;

        if (GameMusicData.Instance.ContainAuthorizationStatusFlag(GameMusicStatusFlags.AppleMusicSubscription))
        {
            // The popup remembers this row before playback starts and marks it selected when the
            // prepared signal reports success.
            ParentPopupView.PrepareSongItem(this);

            CocoFlurry.LogEvent("UM_Clicked_Song_Subscriber");

            musicManager.MusicSetLoop(true);
            musicManager.MusicPlayBySongInfo(songInfo);

            // The chosen song is recorded in contestData for use after the popup closes.
            contestData.havePickedSong = true;
            contestData.pickedSongInfo = songInfo;

            CocoAudio.StopBgMusic();//停止背景音乐播放  

            successPlaySignal.Dispatch();
        }
        else
        {
            CocoFlurry.LogEvent("UM_Clicked_Song_NonSubscriber");

            Application.OpenURL("music://");
        }
    }
    #endregion
}
