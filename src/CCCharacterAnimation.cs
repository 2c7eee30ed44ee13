using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// Plays a role's clips on its Animator. A clip that does not loop ends after its length (from the
/// animator controller); then the rest of a PlayList follows, else, with auto-switch on, the next
/// clip its scene animation data gives.
/// </summary>
public class CCCharacterAnimation : MonoBehaviour
{
    public Action<CCAnimationData> m_OnPlayAnimation;
    public Action<CCAnimationData> m_OnFinishAnimation;

    readonly Queue<CCAnimationData> m_List = new Queue<CCAnimationData>();
    Animator m_Animator;
    bool m_AutoSwitch;
    bool m_CrossEnable = true;
    bool m_SoundEnable = true;
    bool m_Ended;
    float m_EndTime;

    public CCAnimationData CurrAnimData { get; private set; }
    public ISceneAnimationData SceneAnimData { get; private set; }

    public Animator animator
    {
        get
        {
            if (m_Animator == null)
                m_Animator = gameObject.GetOrAddComponent<Animator>();
            return m_Animator;
        }
    }

    public void SetAnimatorController(string controllerName)
    {
        animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animator/" + controllerName);
    }

    public void SetAnimationData(ISceneAnimationData data)
    {
        SceneAnimData = data;
    }

    /// <summary>With it on, a clip that ends (and any that ended while it was off) moves on to the next scene clip.</summary>
    public void SetAutoSwithEnable(bool enable)
    {
        m_AutoSwitch = enable;
    }

    public void SetCrossEnable(bool enable)
    {
        m_CrossEnable = enable;
    }

    public void SetSoundEnable(bool enable)
    {
        m_SoundEnable = enable;
    }

    /// <summary>Plays a state by name, once.</summary>
    public void Play(string animName)
    {
        Play(new CCAnimationData(animName, string.Empty, WrapMode.Once));
    }

    public void Play(CCAnimationData data)
    {
        m_List.Clear();
        Begin(data);
    }

    /// <summary>Plays the clips one after another.</summary>
    public void PlayList(List<CCAnimationData> list)
    {
        m_List.Clear();
        for (int i = 1; i < list.Count; i++)
            m_List.Enqueue(list[i]);
        Begin(list[0]);
    }

    /// <summary>Plays the state once; the coroutine ends when the clip ends or another one starts.</summary>
    public Coroutine StartPlay(string animName)
    {
        Play(animName);
        return StartCoroutine(WaitEnd(CurrAnimData));
    }

    IEnumerator WaitEnd(CCAnimationData data)
    {
        while (CurrAnimData == data && !m_Ended)
            yield return null;
    }

    /// <summary>Plays the next clip of the scene animation data now.</summary>
    public void SwitchAnimation()
    {
        if (SceneAnimData != null)
            Play(SceneAnimData.GetNextAnimData());
    }

    /// <summary>The clip's length in the animator controller; a clip it does not list is one second.</summary>
    public float GetAnimatinClipLength(CCAnimationData data)
    {
        RuntimeAnimatorController controller = animator.runtimeAnimatorController;
        if (controller != null)
            foreach (AnimationClip clip in controller.animationClips)
                if (clip != null && clip.name == data.AnimName)
                    return clip.length;
        return 1f;
    }

    void Begin(CCAnimationData data)
    {
        CurrAnimData = data;
        m_Ended = false;
        m_EndTime = Time.time + GetAnimatinClipLength(data);
        if (m_CrossEnable)
            animator.CrossFade(data.AnimName, 0.2f);
        else
            animator.Play(data.AnimName, 0, 0f);
        if (m_SoundEnable && !string.IsNullOrEmpty(data.VoicePath))
            CocoAudio.PlaySound(data.VoicePath);
        if (m_OnPlayAnimation != null)
            m_OnPlayAnimation(data);
    }

    void Update()
    {
        CCAnimationData data = CurrAnimData;
        if (data == null || data.mWrapMode == WrapMode.Loop || Time.time < m_EndTime)
            return;
        if (!m_Ended)
        {
            m_Ended = true;
            if (m_OnFinishAnimation != null)
                m_OnFinishAnimation(data);
            if (CurrAnimData != data)
                return;
        }
        if (m_List.Count > 0)
            Begin(m_List.Dequeue());
        else if (m_AutoSwitch)
            SwitchAnimation();
    }
}
