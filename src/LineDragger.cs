/*
 * Drawing, movement and scoring share path and its index nextPoint. While the round is neither
 * moving nor done, Update records mouse points into path and copies them to the LineRenderer.
 * After Play, Update hands each frame to move, which walks the animal along path. Touched good
 * items are hidden and reported through HitGood, and finish raises LevelDone and stops all further
 * updates.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Visual;

/// <summary>
/// One line-drawing round: a drag that starts on the animal draws its path; Play moves it along the
/// path, taking the good items it touches; a bad item, or the path's end with good items left,
/// ends the round badly.
/// </summary>
public class LineDragger : MonoBehaviour
{
    public ObjectSequence animal;
    public GameObject[] goodItems;
    public GameObject[] badItems;
    public float speed = 2;

    public event UnityAction<bool> LevelDone;
    public event UnityAction<bool> HitGood;

    List<Vector3> path = new List<Vector3>();
    int nextPoint;
    bool dragging, moving, done;

    public void Play()
    {
        // A click on the animal without dragging leaves only the start point, so Play does nothing
        // until a line is drawn.
        moving = !done && nextPoint < path.Count;
    }

    public void Pause()
    {
        moving = false;
    }

    void Update()
    {
        if (done)
        {
            return;
        }
        if (moving)
        {
            move();
            return;
        }
        Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetMouseButtonDown(0) && Physics2D.OverlapPointAll(point).Any(c => c.gameObject == animal.gameObject))
        {
            dragging = true;
            path = new List<Vector3> { animal.transform.position };
            nextPoint = 1;
        }
        else if (dragging && Input.GetMouseButton(0))
        {
            path.Add(new Vector3(point.x, point.y, 0));
        }
        dragging = dragging && Input.GetMouseButton(0);
        LineRenderer line = GetComponent<LineRenderer>();
        line.positionCount = path.Count;
        for (int i = 0; i < path.Count; i++)
        {
            line.SetPosition(i, path[i]);
        }
    }

    void move()
    {
        float step = speed * Time.deltaTime;
        // With speed 2 and a 0.05 s frame, step is 0.1. A point 0.04 away is reached, and the
        // animal goes 0.06 further toward the next point.
        while (step > 0 && nextPoint < path.Count)
        {
            Vector3 position = animal.transform.position;
            float distance = Vector3.Distance(position, path[nextPoint]);
            if (distance <= step)
            {
                animal.transform.position = path[nextPoint++];
                step -= distance;
            }
            else
            {
                animal.transform.position = position + (path[nextPoint] - position) * (step / distance);
                step = 0;
            }
        }
        Collider2D body = animal.GetComponent<Collider2D>();
        foreach (GameObject item in goodItems.Where(g => g.activeSelf && body.IsTouching(g.GetComponent<Collider2D>())))
        {
            item.SetActive(false);
            HitGood?.Invoke(true);
        }
        // Bad items are not filtered by activeSelf, and a bad touch wins over reaching the end in
        // the same frame.
        if (badItems.Any(g => body.IsTouching(g.GetComponent<Collider2D>())))
        {
            HitGood?.Invoke(false);
            finish(false);
        }
        else if (nextPoint >= path.Count)
        {
            // With no good items at all, All gives true, so reaching the end is a good finish.
            finish(goodItems.All(g => !g.activeSelf));
        }
    }

    void finish(bool good)
    {
        done = true;
        moving = false;
        LevelDone?.Invoke(good);
    }
}
