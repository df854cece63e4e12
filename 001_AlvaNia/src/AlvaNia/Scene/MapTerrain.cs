/*
 * Holds the current map's walk grid and answers grid queries for Unity world positions.
 * InitTerrain builds the Grid from the terrain bytes and the area-id bytes of SceneManager's
 * current map scene id. It hands the grid to the shared AStar and drops any obstacle and
 * safety-area data, so InitObstacle and InitSafetyArea must follow it. Each grid query passes
 * world z first and x second, and FindPath returns the waypoints as text. SampleTerrainPosition
 * snaps positions onto colliders above or below them by raycast.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.Utilities;

namespace AlvaNia.Scene {
    public class MapTerrain {
        /// <summary>
        /// Suffixes added to the current map scene id to name the extra data files under Terrains.
        /// </summary>
        public const string OBSTACLE_FLG = "_obstacle";
        public const string SAFETYAREA_FLG = "_safety";
        public const string AREAID_FLG = "_areaid";

        private static MapTerrain _instance = new MapTerrain();
        private AStar astar = new AStar();
        private Grid _grid;
        private MapObstacle _obstacle;
        private MapSafetyArea _safetyArea;

        private static Vector3 direction = new Vector3(0, -1f, 0);
        /// <summary>
        /// Scratch origin that every SampleTerrainPosition call reuses.
        /// </summary>
        private static Vector3 hitOrigin;

        public static MapTerrain GetInstance() {
            return _instance;
        }

        public MapTerrain() {

        }

        /// <summary>
        /// Writes each waypoint as x,0,z in hundredths, rounded and joined by commas; the
        /// waypoint's y holds world x and its x holds world z. Example: x 1.234 and y 5.6 give
        /// "560,0,123". An empty string means no path.
        /// </summary>
        public string FindPath(Vector3 sPt, Vector3 tPt) {
            List<Vector2> path = astar.FindPath(sPt.z, sPt.x, tPt.z, tPt.x);
            string ret = string.Empty;
            if (path != null) {
                for (int i = 0; i < path.Count; i++) {
                    if (i < path.Count - 1) {
                        ret += Mathf.RoundToInt(path[i].y * 100) + ",0," + Mathf.RoundToInt(path[i].x * 100) + ",";
                    } else {
                        ret += Mathf.RoundToInt(path[i].y * 100) + ",0," + Mathf.RoundToInt(path[i].x * 100);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Like CheckInTerrain and GetWalkPoint, this uses _grid without a check, so it needs
        /// InitTerrain first.
        /// </summary>
        public Vector3 GetOffsetEnable(Vector3 pt, int angle, float speed) {
            return _grid.GetOffsetEnable(pt, angle, speed);
        }

        public int GetCanMoveAngel(Vector3 pt, int angle, float speed) {
            return _grid.GetCanMoveAngel(pt.z, pt.x, angle, speed);
        }

        public Grid grid {
            get { return _grid; }
        }

        public void InitTerrain(string terrainFile) {
            byte[] data = Resourcer.GetBytes("Terrains", terrainFile);
            // The area-id file is named from SceneManager's current map scene id, so that id must
            // be set before this call.
            byte[] data2 = Resourcer.GetBytes("Terrains", SceneManager.GetIns().curMapSceneId + AREAID_FLG);
            _grid = new Grid(data, data2);
            astar.InitGrid(_grid);

            if (_obstacle != null) {
                _obstacle.Clear();
                _obstacle = null;
            }

            if (_safetyArea != null) {
                _safetyArea.Clear();
                _safetyArea = null;
            }
        }

        public void InitObstacle() {
            byte[] data = Resourcer.GetBytes("Terrains", SceneManager.GetIns().curMapSceneId + OBSTACLE_FLG);
            if (data == null) {
                return;
            }

            if (_obstacle != null) {
                _obstacle.Clear();
                _obstacle = null;
            }

            // The obstacles are built on the current grid, so this must run after InitTerrain.
            _obstacle = (new MapObstacle()).Init(_grid, data);
        }

        public bool InitSafetyArea() {
            // 安全区数据
            byte[] data = Resourcer.GetBytes("Terrains", SceneManager.GetIns().curMapSceneId + SAFETYAREA_FLG);
            // When the map has no safety data, this returns false and leaves any existing safety
            // area in place.
            if (data == null) {
                return false;
            }

            if (_safetyArea != null) {
                _safetyArea.Clear();
                _safetyArea = null;
            }

            _safetyArea = (new MapSafetyArea()).Init(data);
            return true;
        }

        public void ChangeObstacleState(int id, bool open) {
            if (_obstacle != null) {
                _obstacle.ChangeObstacleState(id, open);
            }
        }

        public bool IsWalkable(Vector3 pt) {
            if (_grid != null) {
                return _grid.IsWalkable(pt.z, pt.x);
            } else {
                return false;
            }
        }

        public bool IsWalkRound(Vector3 pt) {
            if (_grid != null) {
                GridNode node = _grid.getNode(pt.z, pt.x);
                return node != null && _grid.CanWalkRound(node.row, node.col);
            } else {
                return false;
            }
        }

        /// <summary>
        /// True only when both points fall in the same walkable cell; no route is searched.
        /// </summary>
        public bool CanWalkTo(Vector3 src, Vector3 to) {
            if (_grid != null) {
                GridNode srcNode = _grid.getNode(src.z, src.x);
                GridNode toNode = _grid.getNode(to.z, to.x);
                return srcNode != null && srcNode.walkable && srcNode == toNode;
            } else {
                return false;
            }
        }

        public bool IsInSafetyArea(Vector3 pt) {
            if (_safetyArea != null) {
                return _safetyArea.IsInSafetyArea(pt);
            } else {
                return false;
            }
        }

        public int GetPointAreaId(Vector3 pt) {
            if (_grid != null) {
                return _grid.GetPointAreaId(pt.z, pt.x);
            } else {
                // Without a loaded grid, every point reports area 0.
                return 0;
            }
        }

        public bool CheckInTerrain(Vector3 pt) {
            return _grid.CheckInTerrain(pt);
        }

        public Vector3 GetWalkPoint(Vector3 spt, float angle, float dis) {
            return SampleTerrainPosition(_grid.GetWalkPoint(spt, angle, dis));
        }

        // Sampling terrain position
        public static Vector3 SampleTerrainPosition(Vector3 pt) {
            // The ray starts 100 units above pt and reaches 200 units down against
            // AssetConst.PHY_LAYER, so it finds surfaces within 100 units either side. With no
            // hit, pt comes back unchanged.
            hitOrigin = pt;
            hitOrigin.y += 100;
            RaycastHit hit;

            Physics.Raycast(hitOrigin, direction, out hit, 200, AssetConst.PHY_LAYER);
            if (hit.collider != null) {
                return hit.point;
            }
            return pt;
        }

        /// <summary>
        /// These overloads skip null or destroyed targets, and the ones without pt snap the
        /// object's current position.
        /// </summary>
        public static void SampleTerrainPositionAndSetPos(Component co, Vector3 pt) {
            if (co) {
                co.transform.position = SampleTerrainPosition(pt);
            }
        }
        public static void SampleTerrainPositionAndSetPos(GameObject go, Vector3 pt) {
            if (go) {
                go.transform.position = SampleTerrainPosition(pt);
            }
        }
        public static void SampleTerrainPositionAndSetPos(Component co) {
            if (co) {
                co.transform.position = SampleTerrainPosition(co.transform.position);
            }
        }
        public static void SampleTerrainPositionAndSetPos(GameObject go) {
            if (go) {
                go.transform.position = SampleTerrainPosition(go.transform.position);
            }
        }
    }
}
