namespace TabTale
{
    /// <summary>The sound service views inject; the game plays its sounds through CocoAudio.</summary>
    public class SoundManager
    {
    }
}
