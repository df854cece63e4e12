// The game's map cell: its place in the grid, its centre in map coordinates (x along world z, y along world x), and what can stand on it.
using UnityEngine;

namespace AlvaNia.Scene {
    public class GridNode {
        public int row;
        public int col;
        public float x;
        public float y;
        public bool walkable;
        public int areaid;

        public Vector2 point {
            get { return new Vector2(x, y); }
        }
    }
}
