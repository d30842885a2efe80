/*
 * Draws random whole numbers for games. A Randomizer holds a RandomizerRule set up with its range,
 * and getRandom asks the rule for the next number, optionally clearing its blocks first. The base
 * rule blocks each number it draws, while SemiRandom only avoids repeating the previous one.
 * Callers can also block numbers themselves through addBlock.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// Draws whole numbers from min to max without repeating one until every number was drawn or
    /// blocked; with autoReset the range then starts over, without it the caller refills.
    /// </summary>
    public class RandomizerRule
    {
        protected int min, max;
        protected bool autoReset;
        protected List<int> blocks = new List<int>();
        /// <summary>
        /// The number most recently drawn or blocked; Reset does not clear it.
        /// </summary>
        protected int lastBlock;

        internal void Init(int min, int max, bool autoReset)
        {
            this.min = min;
            this.max = max;
            this.autoReset = autoReset;
        }

        internal virtual int Draw()
        {
            if (!hasNumbersLeft())
            {
                if (!autoReset)
                {
                    throw new System.InvalidOperationException("No numbers left from " + min + " to " + max);
                }
                Reset();
            }
            // Candidates are the range minus the blocks; with 0 to 4 and 1 and 3 blocked, the draw
            // is among 0, 2 and 4.
            List<int> left = Enumerable.Range(min, max - min + 1).Where(n => !blocks.Contains(n)).ToList();
            int drawn = left[Random.Range(0, left.Count)];
            addBlock(drawn);
            return drawn;
        }

        public int getLastBlock()
        {
            return lastBlock;
        }

        public int getNumbersLeft()
        {
            // Range size minus block count; for example, 0 to 3 with two blocked leaves 2.
            return max - min + 1 - blocks.Count;
        }

        public bool hasNumbersLeft()
        {
            return getNumbersLeft() > 0;
        }

        public void addBlock(int number)
        {
            if (!blocks.Contains(number))
            {
                blocks.Add(number);
            }
            // Set even when the number was already blocked.
            lastBlock = number;
        }

        public void Reset()
        {
            blocks.Clear();
        }
    }

    public static class RandomizerRules
    {
        /// <summary>
        /// Any number of the range but the one drawn just before; it never runs out.
        /// </summary>
        public class SemiRandom : RandomizerRule
        {
            bool drawn;

            internal override int Draw()
            {
                // Excludes only lastBlock, and only after a first draw and when the range has more
                // than one number: from 1 to 3 after a 2, the draw is 1 or 3. A number blocked
                // through addBlock also becomes the one avoided next.
                List<int> left = Enumerable.Range(min, max - min + 1).Where(n => !drawn || n != lastBlock || min == max).ToList();
                lastBlock = left[Random.Range(0, left.Count)];
                drawn = true;
                return lastBlock;
            }
        }
    }

    public class Randomizer
    {
        public RandomizerRule randomRule;

        public Randomizer(int min, int max, bool autoReset = true)
        {
            randomRule = new RandomizerRule();
            randomRule.Init(min, max, autoReset);
        }

        /// <summary>
        /// Indexes into the array: 0 to Length - 1, with autoReset on.
        /// </summary>
        public Randomizer(System.Array items) : this(0, items.Length - 1)
        {
        }

        public int getRandom(bool reset = false)
        {
            if (reset)
            {
                randomRule.Reset();
            }
            return randomRule.Draw();
        }

        public static Randomizer CreateRandomizer<T>(int min, int max, bool autoReset = true) where T : RandomizerRule, new()
        {
            Randomizer randomizer = new Randomizer(min, max, autoReset);
            // The rule built by the constructor is replaced by a new T given the same range and
            // autoReset.
            randomizer.randomRule = new T();
            randomizer.randomRule.Init(min, max, autoReset);
            return randomizer;
        }
    }

    public static class GameObjectExtensions
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }
    }
}
