using Game;

namespace ZenmeNia
{
    public interface ICocoAudioData
    {
        void InitAudioDatas();

        /// <summary>
        /// Takes Game.CocoAudioID, not the ZenmeNia.Fake enum of the same name.
        /// </summary>
        string GetAudioName(CocoAudioID audioId);
    }
}
