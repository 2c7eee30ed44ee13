using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GestureTests
{
    private readonly List<DragGesture> m_Drags = new List<DragGesture>();
    private readonly List<TapGesture> m_Taps = new List<TapGesture>();
    private readonly List<PinchGesture> m_Pinches = new List<PinchGesture>();

    // Runs one frame with the mouse at (x, y), button down or up.
    private static void Mouse(float x, float y, bool down)
    {
        Input.SetMouse(new Vector3(x, y, 0f), down);
        EngineLoop.Frame();
    }

    private static void Touches(float gap, TouchPhase phase)
    {
        Input.SetTouches(new[]
        {
            new Touch { fingerId = 0, position = new Vector2(512f - gap / 2f, 384f), phase = phase },
            new Touch { fingerId = 1, position = new Vector2(512f + gap / 2f, 384f), phase = phase },
        });
        EngineLoop.Frame();
    }

    private void Record(System.Action body)
    {
        EngineLoop.Reset();
        EngineLoop.Frame();
        System.Action<DragGesture> drag = m_Drags.Add;
        System.Action<TapGesture> tap = m_Taps.Add;
        System.Action<PinchGesture> pinch = m_Pinches.Add;
        FingerGestures.OnDrag += drag;
        FingerGestures.OnTap += tap;
        FingerGestures.OnPinch += pinch;
        try
        {
            body();
        }
        finally
        {
            FingerGestures.OnDrag -= drag;
            FingerGestures.OnTap -= tap;
            FingerGestures.OnPinch -= pinch;
        }
    }

    [Fact]
    public void ShortPressBelowThresholdIsTapAndLongerMoveIsDragWithDeltas()
    {
        Record(() =>
        {
            // 3 px is under the 5 px threshold: a tap where the finger was lifted, no drag.
            Mouse(100f, 100f, true);
            Mouse(103f, 100f, true);
            Mouse(103f, 100f, false);
        });
        Assert.Empty(m_Drags);
        Assert.Single(m_Taps);
        Assert.Equal(new Vector2(103f, 100f), m_Taps[0].Position);

        m_Taps.Clear();
        Record(() =>
        {
            Mouse(100f, 100f, true);
            Mouse(110f, 100f, true);
            Mouse(130f, 105f, true);
            Mouse(130f, 105f, true);
            Mouse(130f, 105f, false);
        });
        Assert.Empty(m_Taps);
        Assert.Equal(3, m_Drags.Count);
        Assert.Equal(ContinuousGesturePhase.Started, m_Drags[0].Phase);
        Assert.Equal(new Vector2(10f, 0f), m_Drags[0].DeltaMove);
        Assert.Equal(ContinuousGesturePhase.Updated, m_Drags[1].Phase);
        Assert.Equal(new Vector2(20f, 5f), m_Drags[1].DeltaMove);
        Assert.Equal(new Vector2(130f, 105f), m_Drags[1].Position);
        Assert.Equal(ContinuousGesturePhase.Finished, m_Drags[2].Phase);
        Assert.Equal(new Vector2(30f, 5f), m_Drags[2].TotalMove);

        // Held still past the tap time: released without a tap.
        m_Drags.Clear();
        Record(() =>
        {
            Mouse(100f, 100f, true);
            EngineLoop.RunSeconds(FingerGestures.TapMaxDuration + 0.1f);
            Mouse(100f, 100f, false);
        });
        Assert.Empty(m_Taps);
        Assert.Empty(m_Drags);
    }

    [Fact]
    public void PinchDeltaIsTheChangeOfFingerDistance()
    {
        Record(() =>
        {
            Touches(200f, TouchPhase.Began);
            Touches(203f, TouchPhase.Moved);   // under the threshold
            Touches(220f, TouchPhase.Moved);
            Touches(250f, TouchPhase.Moved);
            Touches(240f, TouchPhase.Moved);
            Touches(240f, TouchPhase.Ended);
        });
        Assert.Equal(4, m_Pinches.Count);
        Assert.Equal(ContinuousGesturePhase.Started, m_Pinches[0].Phase);
        Assert.Equal(20f, m_Pinches[0].Delta, 3);
        Assert.Equal(30f, m_Pinches[1].Delta, 3);
        Assert.Equal(-10f, m_Pinches[2].Delta, 3);
        Assert.Equal(ContinuousGesturePhase.Finished, m_Pinches[3].Phase);
        // Two fingers are neither a one-finger drag nor a tap.
        Assert.Empty(m_Drags);
        Assert.Empty(m_Taps);
    }

    [Fact]
    public void ColliderHitAtScreenPointGivesTextureCoordinate()
    {
        EngineLoop.Reset();
        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.tag = "MainCamera";
        Camera camera = cameraObject.AddComponent<Camera>();
        cameraObject.transform.position = new Vector3(0f, 1f, -10f);
        // A placeholder prefab's collider: the unit quad in its local XY plane, here scaled 2x.
        GameObject quad = Object.Instantiate(Resources.Load<GameObject>("test/no_such_prefab"));
        quad.transform.position = new Vector3(0f, 1f, 0f);
        quad.transform.localScale = new Vector3(2f, 2f, 1f);
        Collider collider = quad.GetComponent<MeshCollider>();

        // Local (0.25, -0.25) of the quad is texture coordinate (0.75, 0.25).
        Vector3 screen = camera.WorldToScreenPoint(quad.transform.TransformPoint(new Vector3(0.25f, -0.25f, 0f)));
        RaycastHit hit = CCCollider.GetColliderHit(collider, screen);
        Assert.Same(collider, hit.collider);
        Assert.Equal(0.75f, hit.textureCoord.x, 3);
        Assert.Equal(0.25f, hit.textureCoord.y, 3);

        // By default the finger's (mouse) position is tested.
        Input.SetMouse(screen, true);
        Assert.True(CCCollider.IsTouchCollider(camera, collider));
        Input.SetMouse(new Vector3(5f, 5f, 0f), true);
        Assert.False(CCCollider.IsTouchCollider(camera, collider));
        Assert.False(CCCollider.GetHitEnable(collider, new Vector3(5f, 5f, 0f)));
    }
}
