using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EduUtils.Visual;

/// <summary>
/// Builds a game's objects in code, as its scene would hold them: all under an inactive root that the
/// host activates once every field is set; prefabs under a holder that is never activated. Art is
/// blank: objects are named and placed apart, and clickable ones carry a BoxCollider2D.
/// </summary>
public class Scene
{
    public readonly GameObject root = new GameObject("scene");
    public readonly GameObject prefabs = new GameObject("prefabs");

    public Scene()
    {
        root.SetActive(false);
        prefabs.SetActive(false);
        Add("camera", 0, 0).AddComponent<Camera>();
    }

    public GameObject Add(string name, float x, float y, GameObject parent = null)
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, 0);
        g.transform.SetParent((parent ?? root).transform);
        return g;
    }

    public T Add<T>(string name, float x, float y, GameObject parent = null) where T : Component
    {
        return Add(name, x, y, parent).AddComponent<T>();
    }

    public GameObject Button(string name, float x, float y, GameObject parent = null)
    {
        GameObject g = Add(name, x, y, parent);
        g.AddComponent<BoxCollider2D>();
        return g;
    }

    /// <summary>
    /// An object showing one of its looks, each a child at the same place.
    /// </summary>
    public ObjectSequence Sequence(string name, float x, float y, IEnumerable<string> looks, GameObject parent = null)
    {
        GameObject g = Button(name, x, y, parent);
        ObjectSequence sequence = g.AddComponent<ObjectSequence>();
        sequence.children = looks.Select(look => Add(look, x, y, g)).ToArray();
        return sequence;
    }

    public GameObject Prefab(string name)
    {
        return Add(name, 0, 0, prefabs);
    }

    /// <summary>
    /// A prefab effect: a particle system that plays once when its copy appears.
    /// </summary>
    public GameObject Effect(string name)
    {
        GameObject g = Prefab(name);
        g.AddComponent<ParticleSystem>();
        g.AddComponent<ParticleSystemCleaner>();
        return g;
    }

    public static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    public static AudioClip[] Clips(IEnumerable<string> names)
    {
        return names.Select(Clip).ToArray();
    }
}
