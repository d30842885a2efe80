/*
 * Shows a chosen number of flower or balloon elements and switches the background between two
 * sprites.
 */
using EduUtils.GameUtil;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;

public class PuzzleFrame : MonoBehaviour
{
    public ObjectSequence[] flowers, baloons;
    public GameObject[] backgroundSprites;

    [ReadOnly]
    public List<ObjectSequence> activeElements;

    /// <summary>
    /// Type 0 selects flowers, any other value balloons; the first count elements are shown, so
    /// count must not exceed the array length. Difficulty 0 gives each a semi-random picture, other
    /// values give all the color index.
    /// </summary>
    public void showElements(int type, int count, int difficulty, int color = 0)
    {
        foreach (ObjectSequence obj in flowers)
        {
            obj.gameObject.SetActive(false);
        }
        foreach (ObjectSequence obj in baloons)
        {
            obj.gameObject.SetActive(false);
        }
        activeElements = new List<ObjectSequence>();

        ObjectSequence[] array;
        if (type == 0)
        {
            array = flowers;
        }
        else
        {
            array = baloons;
        }

        if (difficulty == 0)
        {
            Randomizer rgen = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(1, array[0].children.Length);

            for (int i = 0; i < count; i++)
            {
                activeElements.Add(array[i]);
                array[i].gameObject.SetActive(true);
                // The Randomizer's lower bound is 1, so one is subtracted to get a zero-based
                // index.
                array[i].CurrentChildIndex = (uint)(rgen.getRandom() - 1);
            }
        }else
        {
            for (int i = 0; i < count; i++)
            {
                activeElements.Add(array[i]);
                array[i].gameObject.SetActive(true);
                array[i].CurrentChildIndex = (uint)(color);
            }
        }
        Debug.Log(activeElements.Count + " ActiveElement Count");
    }

    /// <summary>
    /// Status 1 shows the second sprite; any other value restores the first.
    /// </summary>
    public void setHighlight(int status)
    {
        if (status == 1)
        {
            backgroundSprites[0].SetActive(false);
            backgroundSprites[1].SetActive(true);
        }
        else
        {
            backgroundSprites[1].SetActive(false);
            backgroundSprites[0].SetActive(true);
        }
    }

}
