// The rules the jobs rest on: line finding, the swap's exclusion of the partner's cell, drops
// over holes.
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class RulesTests
    {
        static int Run(int x, int y, int type, out bool isMagic)
        {
            isMagic = false;
            return GameController.action.Process(x, y, new Vector2(-1, -1), type, ref isMagic).Count;
        }

        [Fact]
        public void ProcessCountsRunsOfTwoNeighboursAndFlagsAnLOrT()
        {
            using Game game = new Game();
            game.Play(1);
            // Level 1's row 2 is 1 2 5 1 4 4: one neighbour alone makes no run, two do.
            Assert.Equal(0, Run(2, 2, 1, out bool magic));
            Assert.Equal(2, Run(3, 2, 4, out magic));
            J(1, 2).SetType(5, Valuables.JewelPower.NOPOWER);
            J(3, 2).SetType(5, Valuables.JewelPower.NOPOWER);
            Assert.Equal(2, Run(2, 2, 5, out magic));
            Assert.False(magic);
            J(2, 3).SetType(5, Valuables.JewelPower.NOPOWER);
            J(2, 4).SetType(5, Valuables.JewelPower.NOPOWER);
            Assert.Equal(4, Run(2, 2, 5, out magic));
            Assert.True(magic);
        }

        [Fact]
        public void SwapDoesNotCountTheMovingJewelsOldCell()
        {
            using Game game = new Game();
            game.Play(1);
            // Row 0 becomes 2 1 5 5 1 5: moving the 5 at (3,0) right meets one 5, not two.
            J(5, 0).SetType(5, Valuables.JewelPower.NOPOWER);
            game.Run("swap 3 0 4 0", "wait 0.5");
            Assert.Equal("2 1 5 5 1 5", game.Board()[5]);
            Assert.Equal(0, GameController.action.Score);
        }

        [Fact]
        public void DropFallsPastHolesAndNewJewelsFillTheTop()
        {
            using Game game = new Game();
            game.Unlock(4);
            game.Play(4);
            // Column 1 of level 4 has cells at rows 0, 1, 2, 5 and 6.
            Jewel[] column = { J(1, 2), J(1, 5), J(1, 6) };
            J(1, 1).JewelDestroy(10, false, false);
            GribManager.manager.DropAllJewel();
            GribManager.manager.SpawnNewJewel();
            game.Run("wait 0.5");
            Assert.Equal(column, new[] { J(1, 1), J(1, 2), J(1, 5) });
            Assert.Null(J(1, 3));
            Assert.Null(J(1, 4));
            Assert.NotNull(J(1, 6));
            Assert.Equal(new Vector3(0.59f, 5 * 0.59f, 0), J(1, 5).transform.localPosition);
            Assert.DoesNotContain(game.Board(), row => row.Contains('_'));
        }
    }
}
