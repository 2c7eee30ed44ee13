/*
 * Spawns falling roses as children of this object. ShowRoseEffectEvent starts a loop that creates
 * a rose every 0.1 to 0.5 s, and each rose follows a random spline from above down to the ground
 * in front. HideRoseEffect stops new roses, and OnUnRegister removes every rose still parented
 * here.
 */
using Game;
using System;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;

namespace Game
{
    public class ShowDropRoseView : GameView {

        public GameObject rosePrefab;

        private Coroutine m_RoseEffectCortine;

        protected override void OnUnRegister()
        {
            transform.RemoveAllChildren();
            base.OnUnRegister();
        }

        public void ShowRoseEffectEvent()
        {
            // A running loop is not started twice; HideRoseEffect clears the handle so that the
            // next call starts the loop again.
            if (m_RoseEffectCortine != null)
            {
                return;
            }
            m_RoseEffectCortine = StartCoroutine(StartPlayRoseEffect());
        }

        public void HideRoseEffect()
        {
            if (m_RoseEffectCortine != null)
                StopCoroutine(m_RoseEffectCortine);
            m_RoseEffectCortine = null;
        }

        IEnumerator StartPlayRoseEffect()
        {
            // time starts at 0, so the first rose appears on the first frame. After that, the next
            // rose is due a random 0.1 to 0.5 s later, checked once per frame.
            float time = 0;
            while (true)
            {
                if (time < Time.time)
                {
                    time = Time.time + UnityEngine.Random.Range(0.1f, 0.5f);
                    CreateRose();
                }
                yield return new WaitForEndOfFrame();
            }
        }

        private void CreateRose()
        {
            GameObject rose = GameObject.Instantiate(rosePrefab);
            rose.transform.SetParent(transform);
            rose.transform.localPosition = Vector3.right * UnityEngine.Random.Range(-1f, 1f);
            rose.transform.LookAt(Vector3.up * UnityEngine.Random.Range(1f, 1.8f));
            rose.transform.localEulerAngles += Vector3.up * UnityEngine.Random.Range(0f, 180f);


            Vector3 start = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0.2f, 1f), UnityEngine.Random.Range(-0.2f, 0f));
            Vector3 end = new Vector3(UnityEngine.Random.Range(-1.2f, 1.2f), 0f, UnityEngine.Random.Range(-4f, -6));

            // Worked example: start (0.5, 0.6, -0.1) and end (-1, 0, -5) give middle points (1.05,
            // h, -1.53) and (0.45, h, -3.57), with h between 1.5 and 2.2.
            List<Vector3> vecList = new List<Vector3>() { start };
            float height = UnityEngine.Random.Range(1.5f, 2.2f);
            vecList.Add(new Vector3((start.x - end.x) * 0.7f, height, (start.z + end.z) * 0.3f));
            vecList.Add(new Vector3((start.x - end.x) * 0.3f, height, (start.z + end.z) * 0.7f));
            vecList.Add(end);
            // end is added twice because the spline treats its first and last points as control
            // points; the duplicate lets the rose actually reach end.
            vecList.Add(end);
            if (vecList.Count < 4)
            {
                return;
            }

            // Each flight takes a random 1 to 2 s.
            LeanTween.moveSplineLocal(rose, vecList.ToArray(), UnityEngine.Random.Range(1f, 2f));
        }
    }
}
