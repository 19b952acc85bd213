/*
 * Tests DPopManager's rules and Encryption directly, with no player or scene. Boards are built
 * with GameTest.Items, so rows read top first and y 0 is the bottom row. The assembly attribute
 * turns off parallel runs for the whole test assembly. The GameTest classes rely on this because
 * they share static state such as MgtCore, the console and environment variables.
 */
using System.Collections.Generic;
using System.Linq;

using Love.Base;
using Love.Pop;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
    private static DPopManager Board(params string[] rows)
    {
        var manager = new DPopManager();
        // Five colours, level 1, score 0 and an empty skill, sized from the rows.
        manager.Init(rows[0].Length, rows.Length, 5, 1, 0, 0f, GameTest.Items(rows));
        return manager;
    }

    private static int ColorAt(DPopManager manager, int x, int y)
    {
        return manager.ItemList.Single((each) => each.X == x && each.Y == y).Color;
    }

    [Fact]
    public void TapClearsTheGroupFoundByCoordinatesThenHeartsFallAndColumnsCloseUp()
    {
        // The three 0s at (0,0), (0,1) and (1,0) form one group. Tapping (1,0) with a new DPopItem
        // finds that group by its coordinates.
        var manager = Board(
            "1..",
            "0.2",
            "003");
        var falling = manager.ItemList.Single((each) => each.Color == 1);

        manager.Action(new DPopItem { X = 1, Y = 0 });

        Assert.Equal(3, manager.ClearedItemList.Count);
        Assert.All(manager.ClearedItemList, (each) => Assert.Equal(0, each.Color));
        // Three hearts score 5 × 3² = 45.
        Assert.Equal(45, manager.ClearScore);
        Assert.Equal(45, manager.Score);
        Assert.Equal(3, manager.ItemList.Count);
        // The 1 falls from (0,2) to (0,0) as the same object. Column 1 is left empty, so column
        // 2's hearts shift left into it, which makes three moves.
        Assert.Same(falling, manager.ItemList.Single((each) => each.X == 0 && each.Y == 0));
        Assert.Equal(3, ColorAt(manager, 1, 0));
        Assert.Equal(2, ColorAt(manager, 1, 1));
        Assert.Equal(3, manager.MoveItemList.Count);
        Assert.True(manager.SpecialProgress > 0f);

        // (0,0) is now a lone heart, so the tap clears nothing and the cleared and moved lists
        // come back empty.
        manager.Action(new DPopItem { X = 0, Y = 0 });

        Assert.Empty(manager.ClearedItemList);
        Assert.Empty(manager.MoveItemList);
        Assert.Equal(45, manager.Score);
        Assert.Equal(3, manager.ItemList.Count);
    }

    [Fact]
    public void IsEndAndTheHintFollowTheGroupsLeft()
    {
        // No two neighbours share a colour, so no group is left.
        Assert.True(Board("01", "10").IsEnd);
        Assert.Empty(Board("01", "10").GetCanClear());

        var manager = Board("01", "11");
        Assert.False(manager.IsEnd);
        // The three 1s form the only group.
        Assert.Equal(3, manager.GetCanClear().Count);
    }

    [Fact]
    public void EndGivesABonusBelowTenHeartsAndNoneFromTen()
    {
        // Nine hearts left give 2000 − 20 × 9² = 380, and that bonus is the whole score, which
        // stays under the target.
        var nine = Board("012340123");
        nine.End();
        Assert.Equal(2000 - 20 * 81, nine.Bonus);
        Assert.Equal(nine.Bonus, nine.Score);

        // At ten hearts the formula reaches 2000 − 20 × 10² = 0, so no bonus is given.
        var ten = Board("0123401234");
        ten.End();
        Assert.Equal(0, ten.Bonus);
        Assert.False(ten.IsLevelUp);
        Assert.True(nine.Score < nine.TargetScore);
    }

    [Fact]
    public void InitKeepsTheScoreUnlessOneIsGiven()
    {
        var manager = Board("00", "12");
        // Clearing the two 0s scores 20. The level-2 Init below keeps that score and the skill
        // because none is passed.
        manager.Action(new DPopItem { X = 0, Y = 1 });
        float progress = manager.SpecialProgress;

        manager.Init(9, 9, 5, 2);
        Assert.Equal(20, manager.Score);
        Assert.Equal(progress, manager.SpecialProgress);
        Assert.Equal(2, manager.Level);
        Assert.Equal(81, manager.ItemList.Count);
        Assert.All(manager.ItemList, (each) => Assert.InRange(each.Color, 0, 4));

        manager.Init(9, 9, 5, 2, 500, 0.5f);
        Assert.Equal(500, manager.Score);
        Assert.Equal(0.5f, manager.SpecialProgress);
    }

    [Fact]
    public void SpecialRecoloursToANeighbourAndEmptiesTheSkill()
    {
        var manager = Board("01");
        // Re-initialised with a progress of 1, the skill is full.
        manager.Init(2, 1, 5, 1, 0, 1f, manager.ItemList);
        Assert.True(manager.IsSpecial);

        manager.Special();

        Assert.Single(manager.SpecialItemList);
        // One heart took its neighbour's colour.
        Assert.Equal(ColorAt(manager, 0, 0), ColorAt(manager, 1, 0));
        Assert.Equal(0f, manager.SpecialProgress);
    }

    [Fact]
    public void EncryptionRoundTripsAndKeepsZero()
    {
        // The key is static and set here, so the results don't depend on earlier tests. Both int
        // extremes must round-trip.
        Encryption.IntKey = 3;
        foreach (int n in new[] { 0, 1, 10, 9999, -5, int.MaxValue, int.MinValue })
        {
            Assert.Equal(n, Encryption.IntOut(Encryption.IntIn(n)));
        }
        Assert.Equal(0, Encryption.IntIn(0));
        Assert.NotEqual(10, Encryption.IntIn(10));
    }
}
