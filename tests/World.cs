using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// A bare world for the parts' tests: a camera, and frames run with the mouse where a test puts it.
/// </summary>
public static class World
{
    public static void New()
    {
        Engine.Reset();
        new GameObject("camera").AddComponent<Camera>();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step(Host.FrameTime);
        }
    }

    public static GameObject Box(string name, float x, float y)
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, 0);
        g.AddComponent<BoxCollider2D>();
        return g;
    }

    /// <summary>
    /// An object with an ObjectSequence of no looks and a collider.
    /// </summary>
    public static ObjectSequence Sequence(string name, float x, float y)
    {
        GameObject g = Box(name, x, y);
        g.SetActive(false);
        ObjectSequence sequence = g.AddComponent<ObjectSequence>();
        sequence.children = new GameObject[0];
        g.SetActive(true);
        return sequence;
    }

    public static void Mouse(float x, float y, bool pressed)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.SetMouseButton(0, pressed);
        Frames(1);
    }
}
