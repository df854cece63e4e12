// The game's switchable obstacles of a map, built from its obstacle file: UTF-8 text, one line per
// obstacle, "id row,col row,col ..." naming the grid cells it covers. Init leaves the cells as the terrain
// file gives them; ChangeObstacleState then opens (blocks) or closes (frees) them.
using System;
using System.Collections.Generic;

namespace AlvaNia.Scene {
    public class MapObstacle {
        /// <summary>
        /// Obstacles by id.
        /// </summary>
        public Dictionary<int, ObstacleInfo> infos = new Dictionary<int, ObstacleInfo>();

        public MapObstacle Init(Grid grid, byte[] data) {
            foreach (string line in Grid.ReadLines(data)) {
                string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                ObstacleInfo info = new ObstacleInfo();
                for (int i = 1; i < parts.Length; i++) {
                    string[] cell = parts[i].Split(',');
                    GridNode node = grid.getNodeBy(int.Parse(cell[0]), int.Parse(cell[1]));
                    if (node != null) {
                        info.obstacles.Add(node);
                    }
                }
                infos[int.Parse(parts[0])] = info;
            }
            return this;
        }

        /// <summary>
        /// An open obstacle blocks its cells; a closed one lets them be walked. Unknown ids are ignored.
        /// </summary>
        public void ChangeObstacleState(int id, bool open) {
            ObstacleInfo info;
            if (infos.TryGetValue(id, out info)) {
                foreach (GridNode node in info.obstacles) {
                    node.walkable = !open;
                }
            }
        }

        public void Clear() {
            infos.Clear();
        }
    }

    /// <summary>
    /// One obstacle: the grid cells it covers.
    /// </summary>
    public class ObstacleInfo {
        public List<GridNode> obstacles = new List<GridNode>();
    }
}
