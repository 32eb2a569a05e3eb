using System;
using System.Collections.Generic;
using System.Linq;
using EvriVo.Manager.GameBoard;
using Microsoft.Xna.Framework;

namespace EvriVo.Manager.Gameboard
{
    /// <summary>
    /// Builds random levels: a full gravity map with every closed gravity loop broken, a random
    /// face subset and a time limit.
    /// </summary>
    public class GravityMapGenerator
    {
        private Random _rnd;
        private List<string> _faces;
        private int _minFaces;
        private int _maxFaces;
        private int _cols;
        private int _rows;

        public GravityMapGenerator(List<string> faces, int minFaces, int maxFaces, int col, int row)
        {
            _rnd = new Random();
            _faces = faces;
            _minFaces = minFaces;
            _maxFaces = maxFaces;
            _cols = col;
            _rows = row;

            // PickFaces draws distinct indices, and at most maxFaces - 1 of them. This check keeps
            // that below the list size, so its retry loop can always finish.
            if (_maxFaces > faces.Count)
                throw new Exception("Max number of tiles can not be more than the number of tiles.");
        }

        public LevelDetails CreateLevel()
        {
            return new LevelDetails
            {
                GravityMap = CreateGravityMap(),
                Faces = PickFaces(),
                TimeLimit = _rnd.Next(70, 201)
            };
        }

        /// <summary>
        /// Random.Next excludes its upper bound: minFaces 4 and maxFaces 7 give 4, 5 or 6 faces.
        /// minFaces greater than maxFaces throws.
        /// </summary>
        private string[] PickFaces()
        {
            //how many faces are we going to use
            int faceNum = _rnd.Next(_minFaces, _maxFaces);
            //faceList holds the index or indicies that we have chosen to use this game
            List<int> faceList = new List<int>();
            //continue to add faces until we have the number we want
            for (int i = 0; i < faceNum; i++)
            {
                //set index to a number that we know is out of range
                int index = -1;
                //choose indicies while we don't have anything or the number in index is already in our list
                while (index == -1 || faceList.Contains(index))
                    index = _rnd.Next(0, _faces.Count);
                //when we are out of the loop we either start our loop with a new random number (face) or we found a face we aren't using
                faceList.Add(index);
            }

            return faceList.Select(e => _faces[e]).ToArray();
        }

        /// <summary>
        /// The map is indexed [col][row], and its size must match _cols and _rows, because
        /// GetNextTile bounds-checks against those.
        /// </summary>
        private IGravityMap CreateGravityMap()
        {
            //the diamond is two dim array of GravityDirections: left, right, up or down.
            GravityDirection[][] gravityDiag = new GravityDirection[_cols][];

            //init for first dim
            for (int col = 0; col < gravityDiag.Length; col++)
                gravityDiag[col] = new GravityDirection[_rows];

            //set random gravity at all points in the diamond
            for (int col = 0; col < gravityDiag.Length; col++)
                for (int row = 0; row < gravityDiag[col].Length; row++)
                    switch (_rnd.Next(0, 4))
                    {
                        case 0:
                            gravityDiag[col][row] = GravityDirection.UP;
                            break;
                        case 1:
                            gravityDiag[col][row] = GravityDirection.RIGHT;
                            break;
                        case 2:
                            gravityDiag[col][row] = GravityDirection.DOWN;
                            break;
                        case 3:
                            gravityDiag[col][row] = GravityDirection.LEFT;
                            break;
                    }

            //check that we don't have any infinte loops
            CheckForInfinite(gravityDiag);

            //return the gravitymap
            return new GravityMapFullMap(gravityDiag);
        }

        /// <summary>
        /// Each loop found sets one cell to NONE, and NONE is never changed back, so the repeated
        /// full scans eventually find no loop and stop.
        /// </summary>
        protected void CheckForInfinite(GravityDirection[][] map)
        {
            //we are still finding infintes, so loop until no more
            //having to check all each time because of cascade
            bool stillMorePossibleInfinites = true;
            while (stillMorePossibleInfinites)
            {
                //set is to false because we dont know if our changes broke them all or ignored them, so we try agian
                stillMorePossibleInfinites = false;
                //go through row/cols and find any that haven't changed
                for (int col = 0; col < map.Length; col++)
                    for (int row = 0; row < map[col].Length; row++)
                        //if an infinte is found we need to check all the cells again after so we set to true
                        if (IsInfinite(map, col, row))
                            stillMorePossibleInfinites = true;
            }
        }

        /// <summary>
        /// Walks the path from (col, row), changing the map in place. The path is deterministic, so
        /// reaching an already visited cell always means a cycle.
        /// </summary>
        protected bool IsInfinite(GravityDirection[][] map, int col, int row)
        {
            bool isInfinite = false;

            Vector2? nextNode = GetNextTile(map, col, row);
            Vector2? curNode = new Vector2(col, row);
            List<Vector2?> checkedNodes = new List<Vector2?> { curNode };

            while (nextNode.HasValue)
            {
                //if we are back where we started then we have an infinte loop
                if (checkedNodes.Contains(nextNode))
                {
                    // This cuts the cycle at the cell before the revisit, and the walk stops there.
                    map[(int)curNode.Value.X][(int)curNode.Value.Y] = GravityDirection.NONE;
                    isInfinite = true;
                    break;
                }
                // Go again
                curNode = nextNode;
                checkedNodes.Add(curNode);
                nextNode = GetNextTile(map, (int)nextNode.Value.X, (int)nextNode.Value.Y);
            }
            return isInfinite;
        }

        //this returns the next tile (and pos) in the path of the ball
        protected Vector2? GetNextTile(GravityDirection[][] map, int col, int row)
        {
            // Returns null for NONE or for a step off the board. DOWN increases the row and RIGHT
            // increases the column.
            int nRow = row;
            int nCol = col;

            switch (map[col][row])
            {
                case GravityDirection.NONE:
                    return null;
                case GravityDirection.DOWN:
                    nRow = row + 1;
                    break;
                case GravityDirection.UP:
                    nRow -= 1;
                    break;
                case GravityDirection.LEFT:
                    nCol -= 1;
                    break;
                case GravityDirection.RIGHT:
                    nCol += 1;
                    break;
            }

            // If we are off the map
            if (nCol < 0 || nCol >= _cols)
                return null;
            // If we are off the map
            else if (nRow < 0 || nRow >= _rows)
                return null;
            return new Vector2(nCol, nRow);
        }
    }
}
