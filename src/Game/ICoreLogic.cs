/*
 * Contract for a core gameplay routine: it is launched with a parameter entity and staged, then
 * played as before, core and after IEnumerator sequences, with calls to stop its sound and destroy
 * itself.
 */
using System.Collections;
using System.Collections.Generic;


namespace Game
{
    public interface ICoreLogic
    {
        void Lanch(CoreParamEntity pParamEntity);

        void PlaceStage();

        IEnumerator PlayBefore();

        IEnumerator PlayCoreLogic(List<GameSkillsData> pData);

        IEnumerator PlayAfter();

        void StopCoreSound();

        void DestroySelf();
    }
}
