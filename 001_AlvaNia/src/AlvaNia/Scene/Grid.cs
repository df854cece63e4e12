// The game's walk grid of a map, built from the terrain and area-id files.
//
// The map's files are UTF-8 text under Resources/Terrains, read through Resourcer.GetBytes:
// - <map> (terrain): the first line is the cell size in world units; then one line per row, one character
//   per column: '1' a walkable cell, anything else a blocked one. Row r covers world z from r * size to
//   (r + 1) * size, column c world x from c * size to (c + 1) * size; the grid starts at the world origin.
// - <map>_areaid: one line per row, the area id of each column separated by blanks (missing ids are 0).
// - <map>_obstacle: one line per obstacle, "id row,col row,col ..." (see MapObstacle).
// - <map>_safety: one line per safe area, "minX minZ maxX maxZ" in world units (see MapSafetyArea).
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace AlvaNia.Scene {
    /// <summary>
    /// Queries take map coordinates (x along world z, y along world x), as MapTerrain passes them.
    /// row runs from 0 to gridWidth - 1 and col from 0 to gridHeight - 1.
    /// </summary>
    public class Grid {
        private GridNode[,] _nodes = new GridNode[0, 0];
        private float _cellSize = 1f;

        public Grid(byte[] terrainData, byte[] areaIdData) {
            string[] rows = ReadLines(terrainData);
            _cellSize = float.Parse(rows[0], CultureInfo.InvariantCulture);
            int cols = 0;
            for (int r = 1; r < rows.Length; r++) {
                cols = Math.Max(cols, rows[r].Length);
            }
            string[] areas = areaIdData != null ? ReadLines(areaIdData) : new string[0];
            _nodes = new GridNode[rows.Length - 1, cols];
            for (int row = 0; row < gridWidth; row++) {
                string[] ids = row < areas.Length ? areas[row].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
                for (int col = 0; col < cols; col++) {
                    GridNode node = new GridNode();
                    node.row = row;
                    node.col = col;
                    node.x = (row + 0.5f) * _cellSize;
                    node.y = (col + 0.5f) * _cellSize;
                    node.walkable = col < rows[row + 1].Length && rows[row + 1][col] == '1';
                    node.areaid = col < ids.Length ? int.Parse(ids[col]) : 0;
                    _nodes[row, col] = node;
                }
            }
        }

        /// <summary>
        /// The non-empty lines of a text file.
        /// </summary>
        public static string[] ReadLines(byte[] data) {
            return Encoding.UTF8.GetString(data).TrimStart('\uFEFF').Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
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
            if (x < 0 || y < 0) {
                return null;
            }
            return getNodeBy((int)(x / _cellSize), (int)(y / _cellSize));
        }

        /// <summary>
        /// The cell under a point, or the nearest walkable one; steady tells whether it moved.
        /// </summary>
        public GridNode getAbleNodeBy(float x, float y, ref bool steady) {
            int row = Mathf.Clamp((int)Mathf.Floor(x / _cellSize), 0, gridWidth - 1);
            int col = Mathf.Clamp((int)Mathf.Floor(y / _cellSize), 0, gridHeight - 1);
            GridNode node = _nodes[row, col];
            if (node.walkable && node == getNode(x, y)) {
                return node;
            }
            // The nearest walkable cell of the first ring around the point's cell that has one.
            for (int n = node.walkable ? 0 : 1; n < Math.Max(gridWidth, gridHeight); n++) {
                GridNode best = null;
                float bestDis = float.MaxValue;
                for (int r = row - n; r <= row + n; r++) {
                    for (int c = col - n; c <= col + n; c++) {
                        GridNode cell = getNodeBy(r, c);
                        if (cell == null || !cell.walkable || (Math.Abs(r - row) != n && Math.Abs(c - col) != n)) {
                            continue;
                        }
                        float dis = (cell.x - x) * (cell.x - x) + (cell.y - y) * (cell.y - y);
                        if (dis < bestDis) {
                            best = cell;
                            bestDis = dis;
                        }
                    }
                }
                if (best != null) {
                    steady = true;
                    return best;
                }
            }
            return node;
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

        /// <summary>
        /// true when the cell and the eight around it are all on the grid and walkable.
        /// </summary>
        public bool CanWalkRound(int row, int col) {
            for (int r = row - 1; r <= row + 1; r++) {
                for (int c = col - 1; c <= col + 1; c++) {
                    GridNode node = getNodeBy(r, c);
                    if (node == null || !node.walkable) {
                        return false;
                    }
                }
            }
            return true;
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
            int row = start.row;
            int col = start.col;
            // A grid walk along the line between the cell centres: each step goes into the cell whose border the
            // line crosses first, or diagonally where it passes a corner, which only touches the cells beside it.
            while (true) {
                GridNode node = getNodeBy(row, col);
                if (node == null || !node.walkable) {
                    return true;
                }
                if (row == end.row && col == end.col) {
                    return false;
                }
                // The share of the line at which it crosses the current cell's next row border and next column border.
                float tRow = dRow == 0 ? float.MaxValue : (row - start.row + 0.5f * Math.Sign(dRow)) / dRow;
                float tCol = dCol == 0 ? float.MaxValue : (col - start.col + 0.5f * Math.Sign(dCol)) / dCol;
                if (tRow <= tCol) {
                    row += Math.Sign(dRow);
                }
                if (tCol <= tRow) {
                    col += Math.Sign(dCol);
                }
            }
        }

        /// <summary>
        /// The part of a step of length speed at angle (degrees about world y, 0 along world z) from a world
        /// point that the cells allow.
        /// </summary>
        public Vector3 GetOffsetEnable(Vector3 pt, int angle, float speed) {
            Vector3 offset = GetWalkPoint(pt, angle, speed) - pt;
            offset.y = 0;
            return offset;
        }

        /// <summary>
        /// The angle nearest to angle, in steps of 15 degrees either way, along which a step of length speed from
        /// a map point stays on walkable cells; -1 when there is none.
        /// </summary>
        public int GetCanMoveAngel(float x, float y, int angle, float speed) {
            for (int turn = 0; turn <= 180; turn += 15) {
                for (int side = 1; side >= -1; side -= 2) {
                    int a = ((angle + side * turn) % 360 + 360) % 360;
                    float rad = a * Mathf.Deg2Rad;
                    if (!isBalkPath(x, y, x + Mathf.Cos(rad) * speed, y + Mathf.Sin(rad) * speed)) {
                        return a;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Walks from a world point at angle (degrees about world y, 0 along world z) for dis, in steps of half a
        /// cell, and returns the last point on a walkable cell (the start when the first step is blocked).
        /// </summary>
        public Vector3 GetWalkPoint(Vector3 spt, float angle, float dis) {
            float rad = angle * Mathf.Deg2Rad;
            Vector3 dir = new Vector3(Mathf.Sin(rad), 0, Mathf.Cos(rad));
            Vector3 last = spt;
            float step = _cellSize / 2;
            for (float d = Math.Min(step, dis); d > 0; d = d >= dis ? 0 : Math.Min(d + step, dis)) {
                Vector3 pt = spt + dir * d;
                if (!IsWalkable(pt.z, pt.x)) {
                    break;
                }
                last = pt;
            }
            return last;
        }
    }
}
