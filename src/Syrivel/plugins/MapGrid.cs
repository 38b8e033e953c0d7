/*
 * Rectangular grid of GridNode cells indexed [column, row], each created up front with its own
 * coordinates, plus a start cell and an end cell chosen by coordinate. GetNode returns null for
 * coordinates outside the grid, while the setters index the array directly and throw on such
 * coordinates.
 */
namespace Syrivel.plugins
{
    public class MapGrid
    {
        private GridNode _startNode;
        private GridNode _endNode;
        private GridNode[,] _nodes;
        private int _numCols;
        private int _numRows;

        public MapGrid(int numCols, int numRows)
        {
            _numCols = numCols;
            _numRows = numRows;

            // Every cell is created in the loop below, so in-range lookups never give null; for
            // example, a 3 by 2 grid has cells (0,0) through (2,1).
            _nodes = new GridNode[_numCols, _numRows];

            for (int i = 0; i < _numCols; i++)
            {
                for (int j = 0; j < _numRows; j++)
                {
                    _nodes[i, j] = new GridNode(i, j);
                }
            }
        }

        public GridNode GetNode(int x, int y)
        {
            // An out-of-range index raises IndexOutOfRangeException, which is turned into null, so
            // looking up a neighbour past the edge yields null.
            try
            {
                return _nodes[x, y];
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Stores a reference to the existing cell, so later changes to that cell are visible
        /// through endNode.
        /// </summary>
        public void SetEndNode(int x, int y)
        {
            _endNode = _nodes[x, y];
        }

        public void SetStartNode(int x, int y)
        {
            _startNode = _nodes[x, y];
        }

        public void SetWalkable(int x, int y, bool value)
        {
            _nodes[x, y].walkable = value;
        }

        public GridNode startNode
        {
            get { return _startNode; }
        }

        public GridNode endNode
        {
            get { return _endNode; }
        }

        public int numCols
        {
            get { return _numCols; }
        }

        public int numRows
        {
            get { return _numRows; }
        }
    }
}
