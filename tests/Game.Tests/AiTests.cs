/*
 * Tests the AI parts without a game scene: a behaviour tree loaded from the AI/recorder resource,
 * and the A* path finder on a small grid. Record and Fail build action nodes that log their name
 * to the static list ran; the tree test clears that list first so names from earlier runs do not
 * count.
 */
using System.Collections.Generic;
using Syrivel.BeTree;
using Syrivel.plugins;
using Xunit;

namespace Game.Tests
{
    public class AiTests
    {
        private static readonly List<string> ran = new List<string>();

        public static BtNode Record(string name)
        {
            return new ActionNode((bt, args) => { ran.Add(name); return BtState.Suceess; });
        }

        public static BtNode Fail(string name)
        {
            return new ActionNode((bt, args) => { ran.Add(name); return BtState.Failure; });
        }

        [Fact]
        public void BehaviourTreeFromXmlRunsItsNodesInOrder()
        {
            GameRun.Reset();
            ran.Clear();
            BehaviorTree tree = new BehaviorTree("AI/recorder");
            tree.Execute();

            Assert.Equal(new[] { "look", "attack", "move", "rest" }, ran);
        }

        [Fact]
        public void AStarFindsAPathAroundABlockedNode()
        {
            MapGrid grid = new MapGrid(3, 3);
            grid.SetStartNode(0, 1);
            grid.SetEndNode(2, 1);
            grid.SetWalkable(1, 1, false);
            PathAStar astar = new PathAStar();

            Assert.True(astar.FindPath(grid));
            List<GridNode> path = astar.path;
            Assert.Equal(grid.startNode, path[0]);
            Assert.Equal(grid.endNode, path[path.Count - 1]);
            Assert.DoesNotContain(grid.GetNode(1, 1), path);
            // Start and end sit mid-edge on opposite sides with the centre blocked, so the path
            // goes round through a side row, for example (0,1), (0,0), (1,0), (2,0), (2,1). That
            // is five nodes; a diagonal step past the centre would have given three.
            Assert.Equal(5, path.Count);
        }
    }
}
