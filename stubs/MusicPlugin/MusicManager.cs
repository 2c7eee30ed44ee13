// Stand-in for the device music plug-in (the player's own songs and Apple Music; not the plug-in).
using UnityEngine;

/// <summary>A song picked from the device library or Apple Music.</summary>
public class MusicSongInfo
{
    public string songTitle = string.Empty;
    public bool IsSongFromAppleMusic;
}

/// <summary>Plays one picked song: keeps the song, the play and loop state, and prints what it plays.</summary>
public class MusicManager
{
    bool m_Playing;
    bool m_Loop;
    MusicSongInfo m_Song;

    public bool MusicIsPlaying()
    {
        return m_Playing;
    }

    public void MusicPlayBySongInfo(MusicSongInfo info)
    {
        m_Song = info;
        MusicPlay();
    }

    public void MusicPlay()
    {
        if (m_Song == null)
            return;
        m_Playing = true;
        Debug.Log("[music] play " + m_Song.songTitle + (m_Loop ? " (loop)" : ""));
    }

    public void MusicPause()
    {
        m_Playing = false;
        Debug.Log("[music] pause");
    }

    public void MusicSetLoop(bool loop)
    {
        m_Loop = loop;
    }
}
