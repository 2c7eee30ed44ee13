/*
 * Wraps the ParticleSystem on the same GameObject as a shower: ShowerStart and ShowerEnd play and
 * stop it, and every collision of its particles with another object is turned into one
 * axis-aligned box that encloses all of that object's hit points, which is then passed to
 * OnShowerCollision. ShowerIsRunning asks whether particles are still alive, so it can stay true
 * for a moment after ShowerEnd.
 */
using System;
using UnityEngine;

public class CocoMakeupShowerhead : MonoBehaviour
{
    public Action<Bounds> OnShowerCollision;

    ParticleSystem m_WaterParticle;
    ParticleSystem WaterParticle { get { if (m_WaterParticle == null) m_WaterParticle = GetComponent<ParticleSystem>(); return m_WaterParticle; } }
    public bool ShowerIsRunning { get { return WaterParticle.IsAlive(); } }

    public void ShowerStart()
    {
        WaterParticle.Play();
    }

    public void ShowerEnd()
    {
        WaterParticle.Stop();
    }

    private ParticleCollisionEvent[] mCollisionEvents = new ParticleCollisionEvent[16];

    private void OnParticleCollision(GameObject pOther)
    {
        int pLen = WaterParticle.GetSafeCollisionEventSize();
        // The event buffer only ever grows, to the size Unity reports as safe, so later collisions
        // reuse the larger array.
        if (mCollisionEvents.Length < pLen) mCollisionEvents = new ParticleCollisionEvent[pLen];
        int pNum = WaterParticle.GetCollisionEvents(pOther, mCollisionEvents);

        Vector3 pNew = mCollisionEvents[0].intersection;
        Vector3 pMin = pNew;
        Vector3 pMax = pNew;
        for (int pi = 1; pi < pNum; pi++)
        {
            pNew = mCollisionEvents[pi].intersection;
            if (pNew.x < pMin.x) pMin.x = pNew.x; if (pNew.y < pMin.y) pMin.y = pNew.y; if (pNew.z < pMin.z) pMin.z = pNew.z;
            if (pNew.x > pMax.x) pMax.x = pNew.x; if (pNew.y > pMax.y) pMax.y = pNew.y; if (pNew.z > pMax.z) pMax.z = pNew.z;
        }

        Vector3 pCtr = (pMin + pMax) / 2f;
        // Bounds takes a center and a full size, so the size is the absolute per-axis span; for
        // hits at (0,0,0) and (2,4,0) the center is (1,2,0) and the size is (2,4,0).
        Vector3 pExn = pMin - pMax; pExn.x = Mathf.Abs(pExn.x); pExn.y = Mathf.Abs(pExn.y); pExn.z = Mathf.Abs(pExn.z);
        Bounds pRange = new Bounds(pCtr, pExn);
        if (OnShowerCollision != null) OnShowerCollision(pRange);
    }
}
