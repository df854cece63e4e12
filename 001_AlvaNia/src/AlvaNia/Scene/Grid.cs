// The game's walk grid of a map, built from the terrain and area-id files (format: JOBS 8).
using System;
using UnityEngine;

namespace AlvaNia.Scene {
    /// <summary>
    /// Queries take map coordinates (x along world z, y along world x), as MapTerrain passes them.
    /// row runs from 0 to gridWidth - 1 and col from 0 to gridHeight - 1.
    /// </summary>
    public class Grid {
        private GridNode[,] _nodes = new GridNode[0, 0];

        public Grid(byte[] terrainData, byte[] areaIdData) {
            throw new NotImplementedException("JOBS 8: terrain and area-id file format (map)");
        }

        public int gridWidth {
            get { return _nodes.GetLength(0); }
        }

        public int gridHeight {
            get { return _nodes.GetLength(1); }
        }

        /// <summary>
        /// null outside the grid.
        /// </summary>
        public GridNode getNodeBy(int row, int col) {
            if (row < 0 || col < 0 || row >= gridWidth || col >= gridHeight) {
                return null;
            }
            return _nodes[row, col];
        }

        /// <summary>
        /// The cell under a point; null outside the grid.
        /// </summary>
        public GridNode getNode(float x, float y) {
            throw new NotImplementedException("JOBS 8: cell of a map point (map)");
        }

        /// <summary>
        /// The cell under a point, or the nearest walkable one; steady tells whether it moved.
        /// </summary>
        public GridNode getAbleNodeBy(float x, float y, ref bool steady) {
            throw new NotImplementedException("JOBS 8: nearest walkable cell (map)");
        }

        public bool IsWalkable(float x, float y) {
            GridNode node = getNode(x, y);
            return node != null && node.walkable;
        }

        /// <summary>
        /// 0 outside the grid.
        /// </summary>
        public int GetPointAreaId(float x, float y) {
            GridNode node = getNode(x, y);
            return node != null ? node.areaid : 0;
        }

        public bool CheckInTerrain(Vector3 pt) {
            return getNode(pt.z, pt.x) != null;
        }

        /// <summary>
        /// true when a cell within n steps of (row, col) is blocked; cells off the grid do not count.
        /// </summary>
        public bool balkRound(int row, int col, int n) {
            for (int r = row - n; r <= row + n; r++) {
                for (int c = col - n; c <= col + n; c++) {
                    GridNode node = getNodeBy(r, c);
                    if (node != null && !node.walkable) {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool CanWalkRound(int row, int col) {
            throw new NotImplementedException("JOBS 8: walk-round test (map)");
        }

        /// <summary>
        /// true when the straight line between two points crosses a blocked cell or leaves the grid.
        /// </summary>
        public bool isBalkPath(float startX, float startY, float endX, float endY) {
            GridNode start = getNode(startX, startY);
            GridNode end = getNode(endX, endY);
            return start == null || end == null || isBalkPath(start, end);
        }

        /// <summary>
        /// true when a cell on the straight line from start to end (both included) is blocked.
        /// </summary>
        public bool isBalkPath(GridNode start, GridNode end) {
            int dRow = end.row - start.row;
            int dCol = end.col - start.col;
            int steps = Math.Max(Math.Abs(dRow), Math.Abs(dCol));
            for (int i = 0; i <= steps; i++) {
                float t = steps == 0 ? 0f : (float)i / steps;
                GridNode node = getNodeBy(Mathf.RoundToInt(start.row + dRow * t), Mathf.RoundToInt(start.col + dCol * t));
                if (node == null || !node.walkable) {
                    return true;
                }
            }
            return false;
        }

        public Vector3 GetOffsetEnable(Vector3 pt, int angle, float speed) {
            throw new NotImplementedException("JOBS 8: offset along a walkable direction (map)");
        }

        public int GetCanMoveAngel(float x, float y, int angle, float speed) {
            throw new NotImplementedException("JOBS 8: nearest walkable angle (map)");
        }

        public Vector3 GetWalkPoint(Vector3 spt, float angle, float dis) {
            throw new NotImplementedException("JOBS 8: walkable point at a distance (map)");
        }
    }
}
