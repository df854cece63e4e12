/*
 * Scene debugging aid that keeps one persistent MapDebug object and draws map data in the editor's
 * gizmo pass. Static DrawLine and DrawGrid store a path, a grid and its obstacle set on that
 * object. OnDrawGizmos then draws walkable cells coloured by area, obstacle cells, the nodes in
 * paths2 and the path as red segments, each placed at terrain height. Grid points are
 * two-dimensional and become world positions with components swapped, x going to z and y to x. An
 * on-screen control, shown while flt is set and an obstacle set exists, toggles an obstacle by
 * typed id.
 */
using UnityEngine;
using System.Collections.Generic;
public class MapDebug : MonoBehaviour
{
    /// <summary>
    /// Cached singleton; Unity's null check on it also catches a destroyed component.
    /// </summary>
    private static MapDebug _tester;
    public static bool flt = true;
    public static bool showObstacle=true;

    public AlvaNia.Scene.Grid grid;
    public AlvaNia.Scene.MapObstacle obstacle;
    /// <summary>
    /// Last state sent by the toggle button; one flag shared by all ids.
    /// </summary>
    bool open;
    public List<Vector3> paths = new List<Vector3>();
    public List<AlvaNia.Scene.GridNode> paths2 = new List<AlvaNia.Scene.GridNode>();
    /// <summary>
    /// Colours indexed by a node's areaid.
    /// </summary>
    Color[] _areaColorList = {new Color(0, 0, 0.5f, 0.5f), Color.blue, Color.green, Color.cyan, Color.yellow, Color.white, Color.magenta, Color.black}; 
	void Start ()
    {
       
    }
    /// <summary>
    /// Looks up an object named MapDebug, adds the component if missing or creates the object, and
    /// marks it to survive scene loads.
    /// </summary>
    public static MapDebug tester
    {
        get
        {
            if (!_tester)
            {
                GameObject go = GameObject.Find("MapDebug");
                if (go)
                {
                    _tester = go.GetComponent<MapDebug>();
                }
                if (!_tester)
                {
                    _tester = new GameObject("MapDebug").AddComponent<MapDebug>();
                }
                DontDestroyOnLoad(_tester.gameObject);
            }
            return _tester;
        }
    }

    /// <summary>
    /// Converts 2D points to terrain positions, e.g. point (3, 7) is sampled at world (7, 0, 3),
    /// then stores them as the drawn path.
    /// </summary>
    public static void DrawLine(List<Vector2> paths)
    {
        if(paths==null)
        {
            return;
        }
        List<Vector3> tmppath=new List<Vector3>();
        for (int i = 0; i < paths.Count; i++)
        {
           Vector2 v = paths[i];
           tmppath.Add(AlvaNia.Scene.MapTerrain.SampleTerrainPosition(new Vector3(v.y, 0, v.x)));
        }
        DrawLine(tmppath);
    }


    public static void DrawLine(List<Vector3> paths)
    {
        if(paths == null)
        {
            return;
        }
        // Stores the caller's list itself, so later changes to it appear in the drawing.
        tester.paths = paths;
    }

    public static void DrawGrid(AlvaNia.Scene.Grid grid,AlvaNia.Scene.MapObstacle _obstacle)
    {
        if (grid == null)
        {
            return;
        }
        // The obstacle set may be null, in which case obstacle cells and the GUI control are not
        // shown.
        tester.grid = grid;
        tester.obstacle =_obstacle ;
    }

    public void OnDrawGizmos()
    {
		float z = 0.8f;
		float show = 0.8f;

        // Each walkable cell is a 0.8 box on the terrain; area ids past the colour table keep
        // whatever colour was set last.
        if(grid != null)
        {
            int w = grid.gridWidth;
            int h = grid.gridHeight;
            
            for(int i = 0; i < w; i++)
            {
                for(int j = 0; j < h; j++)
                {

                    AlvaNia.Scene.GridNode node = grid.getNodeBy(i, j);
                    if(node == null || !node.walkable)
                    {
                        continue;
                    }
                    Vector2 v = node.point;
                    if(node.areaid < _areaColorList.Length)
                    {
                        Gizmos.color = _areaColorList[node.areaid];
                    }
                    Gizmos.DrawCube(AlvaNia.Scene.MapTerrain.SampleTerrainPosition(new Vector3(v.y, 0, v.x)), new Vector3(show, show, z));
                }
            }
        }
        if(showObstacle && obstacle != null)
        {
    
            foreach (AlvaNia.Scene.ObstacleInfo info in obstacle.infos.Values)
            {
             
                // A new random reddish colour is chosen per obstacle on every gizmo repaint, so
                // colours change between frames.
                Gizmos.color = new Color(Random.Range(0f, 1f),  Random.Range(0, .5f), Random.Range(0, .5f), .6f);
                foreach (AlvaNia.Scene.GridNode node in info.obstacles)
                {
                    Vector2 v = node.point;
                    Gizmos.DrawCube(AlvaNia.Scene.MapTerrain.SampleTerrainPosition(new Vector3(v.y, 0, v.x)), new Vector3(show, show, z));
                }
            }
        }
        if (paths2!=null)
        {
           
            // Walkable nodes draw yellow and blocked ones green.
            for (int i = 0; i < paths2.Count; i++)
            {
                AlvaNia.Scene.GridNode node= paths2[i];
                Vector2 v = paths2[i].point;
                Gizmos.color = Color.yellow;
                if (node.walkable)
                {
                    Gizmos.DrawCube(AlvaNia.Scene.MapTerrain.SampleTerrainPosition(new Vector3(v.y, 0, v.x)), new Vector3(show, show, z));
                }
                else
                {
                    Gizmos.color = Color.green;
                    Gizmos.DrawCube(AlvaNia.Scene.MapTerrain.SampleTerrainPosition(new Vector3(v.y, 0, v.x)), new Vector3(show, show, z));
                }
            }
        }

        if (paths!=null)
        {
          
            Gizmos.color = Color.red;
            // Starts at 1 so each step joins the previous point to the current one; the first
            // point gets no sphere and a path with fewer than two points draws nothing. Each
            // Debug.DrawLine segment lasts 0.2 seconds.
            for (int i = 1; i < paths.Count; i++)
            {
				Debug.DrawLine(paths[i-1], paths[i], Gizmos.color,0.2f);
				Gizmos.DrawSphere(paths[i],0.1f);
            }
        }

        
    }
    private int id = 1;
    void OnGUI()
    {
        if (!flt)
        {
            return;
        }
        // Places the controls one eighth across the screen, e.g. 160 pixels on a 1280-wide screen,
        // with the first row 30 pixels down.
        int x = Screen.width >> 3;
        int y = 0;
        int width = 100;
        int height = 30;
        if (obstacle!=null)
        {
            GUI.Label(new Rect(x, y += height, width, height), "id=");
            int parsedId;
            // Text that does not parse as an integer leaves the previous id.
            if (int.TryParse(GUI.TextField(new Rect(x+20, y, width, height), id+ ""), out parsedId))
                id = parsedId;
            // The button flips the shared flag and sends that state for the current id; the labels
            // read close obstacle and open obstacle.
            if (GUI.Button(new Rect(x + width + 25, y, width, height), open ? "关障碍" : "开障碍"))
            {
                open = !open;
                 obstacle.ChangeObstacleState(id, open);
            }
        }
    }

}
