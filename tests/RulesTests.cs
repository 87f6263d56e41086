// The rules the game rests on: line finding, the swap's exclusion of the partner's cell, drops
// over holes, birds at the edge and over holes, and the tornados' turn.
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

        [Fact]
        public void BirdsCryAtTheBottomEdgeAndAboveAHoleThenEscape()
        {
            using Game game = new Game();
            game.Unlock(4);
            game.Play(4);
            // Level 4: (1,5) sits above a hole, (3,0) on the bottom row, (3,3) above a jewel.
            J(1, 5).SetBird(Valuables.Bird.Normal);
            J(3, 0).SetBird(Valuables.Bird.Normal);
            J(3, 3).SetBird(Valuables.Bird.Normal);
            Jewel overHole = J(1, 5);
            GribManager.manager.BirdMove();
            Assert.Equal((int)Valuables.Bird.Cry, J(1, 5).birdType);
            Assert.Equal((int)Valuables.Bird.Cry, J(3, 0).birdType);
            Assert.True(J(3, 2).HasBird() && !J(3, 3).HasBird());
            Assert.True(J(5, 5).HasBird() && !J(5, 6).HasBird());
            GribManager.manager.BirdMove();
            Assert.Equal((int)Valuables.Bird.EndLife, overHole.birdType);
            Assert.Null(J(1, 5));
            Assert.Null(J(3, 0));
            Assert.Contains("lives 1", game.Run("wait 1.5", "show"));
        }

        [Fact]
        public void TornadosTurnTheirFourOrEightPiecesOneCell()
        {
            using Game game = new Game();
            game.Unlock(6);
            game.Play(5);
            // The 't' at (3,5) turns the 2 x 2 it tops on the left.
            Jewel[] square = { J(3, 5), J(4, 5), J(4, 4), J(3, 4) };
            GameController.action.ExeAllTornado();
            Assert.Equal(square, new[] { J(4, 5), J(4, 4), J(3, 4), J(3, 5) });

            game.Restart();
            game.Play(6);
            // The 'T' at (1,7) turns the ring of the 3 x 3 it tops on the left.
            int[,] ring = { { 1, 7 }, { 2, 7 }, { 3, 7 }, { 3, 6 }, { 3, 5 }, { 2, 5 }, { 1, 5 }, { 1, 6 } };
            Jewel[] pieces = Enumerable.Range(0, 8).Select(i => J(ring[i, 0], ring[i, 1])).ToArray();
            GameController.action.ExeAllTornado();
            Assert.Equal(pieces, Enumerable.Range(0, 8).Select(i => J(ring[(i + 1) % 8, 0], ring[(i + 1) % 8, 1])));
        }
    }
}
