// The game's switchable obstacles of a map, built from its obstacle file (format: JOBS 8).
using System;
using System.Collections.Generic;

namespace AlvaNia.Scene {
    public class MapObstacle {
        /// <summary>
        /// Obstacles by id.
        /// </summary>
        public Dictionary<int, ObstacleInfo> infos = new Dictionary<int, ObstacleInfo>();

        public MapObstacle Init(Grid grid, byte[] data) {
            throw new NotImplementedException("JOBS 8: obstacle file format (map)");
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
