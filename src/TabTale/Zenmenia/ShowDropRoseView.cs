/*
 * Spawns roses as children at random intervals and flies each one along a random spline that arcs
 * up and lands at a random point. ShowRoseEffectEvent starts a single spawning coroutine and
 * HideRoseEffect stops it. Roses already flying keep going, and OnUnRegister removes all children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TabTale.Zenmenia
{
    public class ShowDropRoseView : GameView
    {
        public GameObject rosePrefab;

        private Coroutine roseEffectCortine;

        public float factor = 100f;

        private List<List<Vector3>> recordVecs;

        protected override void OnRegister()
        {
            base.OnRegister();
            // Created on register, so CreateRose needs OnRegister to have run; every path is added
            // to this list.
            recordVecs = new List<List<Vector3>>();
        }

        protected override void OnUnRegister()
        {
            transform.RemoveAllChildren();
            base.OnUnRegister();
        }

        public void ShowRoseEffectEvent()
        {
            // A second call while spawning does nothing, so only one spawner runs.
            if (roseEffectCortine != null) return;
            roseEffectCortine = StartCoroutine(StartPlayRoseEffect());
        }

        public void HideRoseEffect()
        {
            if (roseEffectCortine != null)
            {
                StopCoroutine(roseEffectCortine);
            }
            // Cleared so that a later ShowRoseEffectEvent can start spawning again.
            roseEffectCortine = null;
        }

        private IEnumerator StartPlayRoseEffect()
        {
            float time = 0;
            while (true)
            {
                // time starts at 0, so the first rose appears on the first pass. Each next rose
                // waits a random 0.1 to 0.5 s, checked once per frame.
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
            var rose = GameObject.Instantiate(rosePrefab);
            rose.transform.SetParent(transform);
            rose.transform.localPosition = Vector3.right * UnityEngine.Random.Range(-1f, 1f);
            // Faces a world point 1 to 1.8 above the origin, then turns by a random yaw of up to
            // 180 degrees.
            rose.transform.LookAt(Vector3.up * UnityEngine.Random.Range(1f, 1.8f));
            rose.transform.localEulerAngles += Vector3.up * Random.Range(0, 180f);
            var start = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0.2f, 1), UnityEngine.Random.Range(-0.2f, 0f));
            // The end lies at y 0 with z between -6 and -4, and both middle points sit at one
            // shared random height of 1.5 to 2.2.
            var end = new Vector3(Random.Range(-1.2f, 1.2f), 0, Random.Range(-4f, -6f));
            var pathVecs = new List<Vector3>();
            pathVecs.Add(start);
            var midHigh = Random.Range(1.5f, 2.2f);
            pathVecs.Add(new Vector3((start.x - end.x) * 0.7f, midHigh, (start.z + end.z) * 0.3f));
            pathVecs.Add(new Vector3((start.x - end.x) * 0.3f, midHigh, (start.z + end.z) * 0.7f));
            pathVecs.Add(end);
            // The end is added twice because LeanTween's spline treats its first and last points
            // as control points; repeating it lets the rose reach the end.
            pathVecs.Add(end);
            if (pathVecs.Count < 4) return;
            recordVecs.Add(pathVecs);
            // The flight lasts a random 1 to 2 s along the points, in the parent's local space.
            LeanTween.moveSplineLocal(rose, pathVecs.ToArray(), Random.Range(1f, 2f));
        }
    }
}
