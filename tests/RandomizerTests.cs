/*
 * Checks a Randomizer that draws each number of a range, or each index of an array, once before
 * repeating; with the third argument false, an empty pool throws until its rule is reset, and each
 * draw becomes the rule's last block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EduUtils.GameUtil;
using Xunit;

public class RandomizerTests
{
    [Fact]
    public void DrawsEveryNumberOnceThenStartsOver()
    {
        Randomizer r = new Randomizer(1, 5);
        List<int> draws = Enumerable.Range(0, 10).Select(_ => r.getRandom()).ToList();
        // Sorting the first five draws shows each of 1 to 5 came once before the pool refilled at
        // the sixth draw.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, draws.Take(5).OrderBy(n => n));
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, draws.Skip(5).OrderBy(n => n));
        // An array of three zeros yields its indices 0, 1 and 2, not its elements.
        Randomizer items = new Randomizer(new int[3]);
        Assert.Equal(new[] { 0, 1, 2 }, Enumerable.Range(0, 3).Select(_ => items.getRandom()).OrderBy(n => n));
    }

    [Fact]
    public void WithoutAutoResetTheCallerRefills()
    {
        Randomizer r = new Randomizer(1, 3, false);
        r.getRandom();
        r.getRandom();
        Assert.Equal(1, r.randomRule.getNumbersLeft());
        r.getRandom();
        Assert.False(r.randomRule.hasNumbersLeft());
        Assert.Throws<InvalidOperationException>(() => r.getRandom());
        r.randomRule.Reset();
        Assert.Equal(3, r.randomRule.getNumbersLeft());
        int drawn = r.getRandom();
        Assert.Equal(drawn, r.randomRule.getLastBlock());
    }

    [Fact]
    public void BlockedNumbersAreNotDrawnAndCountOnce()
    {
        Randomizer r = new Randomizer(1, 4, false);
        r.randomRule.addBlock(2);
        // Blocking 2 twice removes it only once, so 4 − 1 = 3 numbers stay.
        r.randomRule.addBlock(2);
        Assert.Equal(2, r.randomRule.getLastBlock());
        Assert.Equal(3, r.randomRule.getNumbersLeft());
        Assert.Equal(new[] { 1, 3, 4 }, Enumerable.Range(0, 3).Select(_ => r.getRandom()).OrderBy(n => n));
    }

    [Fact]
    public void GetRandomTrueResetsBeforeDrawing()
    {
        Randomizer r = new Randomizer(1, 2, false);
        r.getRandom();
        r.getRandom();
        // With both numbers drawn, resetting then drawing leaves 2 − 1 = 1.
        r.getRandom(true);
        Assert.Equal(1, r.randomRule.getNumbersLeft());
    }

    [Fact]
    public void SemiRandomNeverRepeatsTheLastDrawAndNeverRunsOut()
    {
        Randomizer r = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0, 2, false);
        List<int> draws = Enumerable.Range(0, 300).Select(_ => r.getRandom()).ToList();
        Assert.All(draws.Zip(draws.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
        // Three hundred draws reach 0 and 2, so both bounds are drawn.
        Assert.Equal(new[] { 0, 1, 2 }, draws.Distinct().OrderBy(n => n));
    }
}
