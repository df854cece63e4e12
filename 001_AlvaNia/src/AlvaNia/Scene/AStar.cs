/*
 * Finds a walkable route on a Grid between two positions with A* and turns it into a short list of
 * waypoints. FindPath maps both positions to grid nodes and returns just the end point when
 * _grid.isBalkPath reports the straight line clear; otherwise it runs _SearchPath. _SearchPath
 * keeps the open list sorted by f through _AddNode and tracks cells in _closeSet. _GetPath then
 * walks parent links back from the end, dropping cells that lie on one straight run, and
 * _OptimizationPath drops more corners with line checks. InitGrid must run before FindPath, and
 * the open list, close set and start and end nodes are shared by each search.
 */
namespace AlvaNia.Scene
{
  using System;
  using System.Collections.Generic;
  using UnityEngine;

  public class AStar
  {
    /// <summary>
    /// Upper limit on node expansions in _SearchPath; reaching it makes the search return null.
    /// </summary>
    private const int COST_MAXVALUE = 50000;
    private AStarNode _endNode;
    /// <summary>
    /// Per-cell search state: 0 untouched, 99 queued, 1 expanded. It is indexed by column then row
    /// and zeroed or rebuilt at the start of each search.
    /// </summary>
    private byte[,] _closeSet;
    /// <summary>
    /// Kept in ascending order of f, so index 0 is the next node to expand.
    /// </summary>
    private List<AStarNode> _openList = new List<AStarNode>();
    private AStarNode _startNode;
    private Grid _grid;
    private int _gridHeight;
    private int _gridWidth;
    /// <summary>
    /// Eight neighbours of three ints each: row offset, column offset and step cost. Diagonal steps
    /// cost 14 and straight ones 10, about ten times the step length.
    /// </summary>
    private static int[] NEARBY = new int[] { 
        -1, -1, 14, 0, -1, 10, 1, -1, 14, 1, 
        0, 10, 1, 1, 14, 0, 1, 10, -1, 1, 14, -1, 
        0, 10
     };

    public AStar(Grid grid = null)
    {
      if (grid != null)
      {
        this.InitGrid(grid);
      }
    }

    /// <summary>
    /// Inserts the node so the list stays sorted by f. A node equal to the first goes in front of
    /// it, and one equal to the last goes just before it; otherwise a binary search narrows [index,
    /// count). Example: f values 10, 20, 30 and a new f of 25: middle 1 (20) moves index to 2,
    /// middle 2 (30) moves count to 2, and the node goes in at 2.
    /// </summary>
    private void _AddNode(AStarNode node)
    {
      float f = node.f;
      if (this._openList.Count == 0)
      {
        this._openList.Add(node);
      }
      else
      {
        float otherF = this._openList[0].f;
        int index = 0;
        int count = this._openList.Count;
        if (f <= otherF)
        {
          this._openList.Insert(0, node);
        }
        else
        {
          otherF = this._openList[count - 1].f;
          if (f > otherF)
          {
            this._openList.Insert(count, node);
          }
          else if (f == otherF)
          {
            this._openList.Insert(count - 1, node);
          }
          else
          {
            while (true)
            {
              if (index == count)
              {
                otherF = this._openList[index].f;
                if (f > otherF)
                {
                  this._openList.Insert(index + 1, node);
                }
                else
                {
                  this._openList.Insert(index, node);
                }
                break;
              }
              int middle = index + ((count - index) / 2);
              otherF = this._openList[middle].f;
              if (f < otherF)
              {
                count = middle;
              }
              else if (f > otherF)
              {
                index = middle + 1;
              }
              else
              {
                this._openList.Insert(middle, node);
                break;
              }
            }
          }
        }
      }
    }

    public static double GetTimeStamp()
    {
      return ((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds * 1000.0);
    }

    /// <summary>
    /// Drops the old close set, so the next search allocates one that matches this grid's size.
    /// </summary>
    public void InitGrid(Grid grid)
    {
      this._grid = grid;
      this._gridHeight = this._grid.gridHeight;
      this._gridWidth = this._grid.gridWidth;
      this._closeSet = null;
    }

    public void Destroy()
    {
      this._closeSet = null;
      this._openList.Clear();
      this._openList = null;
    }

    /// <summary>
    /// Returns the waypoints without the start and ending at the end point. It returns null when
    /// either node is not walkable, when both map to the same node, or when the search fails. The
    /// caller picks the axis order of the arguments.
    /// </summary>
    public List<Vector2> FindPath(float startX, float startY, float endX, float endY)
    {
      List<Vector2> list = null;

      // 起始位置障碍
      bool steady = false;
      this._startNode = new AStarNode(this._grid.getAbleNodeBy(startX, startY, ref steady));

      // 终点位置障碍
      this._endNode = new AStarNode(this._grid.getAbleNodeBy(endX, endY, ref steady));

      // 可寻路，且起终点不重合
      if (this._startNode.node.walkable && this._endNode.node.walkable && this._startNode.node != this._endNode.node) {
        // 这里还不错，终点变到了走的点上
        Vector2 endPoint = !steady ? new Vector2(endX, endY) : new Vector2(this._endNode.node.x, this._endNode.node.y);
        if (!this._grid.isBalkPath(startX, startY, endPoint.x, endPoint.y))
        {
          list = new List<Vector2>();
          list.Add(endPoint);
        }
        else
        {
          List<GridNode> path = this._SearchPath();
          if (path != null)
          {
            // The optimized list begins with the start cell's point, so that point is removed and
            // the exact end point is appended in place of the end cell.
            list = this._OptimizationPath(path);
            list.RemoveAt(0);
            list.Add(endPoint);
          }
          // A search can stop with nodes still queued, and clearing them here keeps them out of
          // the next search.
          this._openList.Clear();
        }
      }
      this._startNode = null;
      this._endNode = null;
      return list;
    }

    /// <summary>
    /// path runs from the cell before the end (index 0) to the start (last index). From the current
    /// anchor the loop tests the node two steps ahead; if that line is blocked, the node in between
    /// becomes the anchor and a waypoint. Example with four nodes: if path[3] to path[1] is clear
    /// but path[3] to path[0] is blocked, the result is path[3], path[1], path[0].
    /// </summary>
    private List<Vector2> _OptimizationPath(List<GridNode> path)
    {
      List<Vector2> list = new List<Vector2>();
      int lastIndex = path.Count - 1;
      int index = lastIndex;
      GridNode startNode = path[index];
      list.Add(startNode.point);
      for (index -= 2; index >= 0; )
      {
        GridNode endNode = path[index];
        if (this._grid.isBalkPath(startNode, endNode))
        {
          startNode = path[index + 1];
          list.Add(startNode.point);
        }
        index--;

        if (index < 0)
        {
          list.Add(endNode.point);
        }
      }
      // A two-node path never enters the loop: its end node is the one waypoint.
      if (lastIndex == 1)
      {
        list.Add(path[0].point);
      }
      return list;
    }

    /// <summary>
    /// Zeroes the existing array, and allocates a new one only after InitGrid has cleared it.
    /// </summary>
    private void _ResetCloseSet()
    {
      if (this._closeSet != null)
      {
        for (int i = 0; i < this._gridHeight; i++)
        {
          for (int j = 0; j < this._gridWidth; j++)
          {
            this._closeSet[i, j] = 0;
          }
        }
      }
      else
      {
        this._closeSet = new byte[this._gridHeight, this._gridWidth];
      }
    }

    private List<GridNode> _SearchPath()
    {
      this._ResetCloseSet();
      int expanded = 0;
      this._openList.Add(this._startNode);
      // Running out of queued nodes or reaching COST_MAXVALUE expansions ends the loop with null.
      for (; (this._openList.Count > 0) && (expanded < COST_MAXVALUE); expanded++)
      {
        AStarNode bestNode = this._openList[0];
        this._openList.RemoveAt(0);
        this._closeSet[bestNode.node.col, bestNode.node.row] = 1;
        // The test compares GridNodes, because the end cell reached here is a new AStarNode and
        // not _endNode itself.
        if (bestNode.node != this._endNode.node)
        {
          // 从9宫格居中开始顺时针方向检查可通过与否
          for (int sortIndex = 0; sortIndex < 8; sortIndex++)
          {
            GridNode node = this._grid.getNodeBy(bestNode.node.row + NEARBY[sortIndex * 3], bestNode.node.col + NEARBY[(sortIndex * 3) + 1]);
            if (((node != null) && node.walkable) && (this._closeSet[node.col, node.row] == 0))
            {
              AStarNode nearNode = new AStarNode(node);
              // When balkRound returns true for this cell with argument 1, the step costs 10 more.
              bool isNear = this._grid.balkRound(node.row, node.col, 1);
              
              float gCost = NEARBY[(sortIndex * 3) + 2] + bestNode.g + (isNear ? 10 : 0);
              // h is the Manhattan distance in cells, while g grows by 10 or 14 per step. Example:
              // a straight step from g 20 onto a flagged cell 3 rows and 4 columns from the end
              // gives g 40 and f 47.
              float hCost = (Mathf.Abs(node.row - this._endNode.node.row) + Mathf.Abs(node.col - this._endNode.node.col));
              
              nearNode.g = gCost;
              nearNode.f = gCost + hCost;
              nearNode.parent = bestNode;
              this._AddNode(nearNode);
              // 99 marks a cell as open, so it will not be added again. Its cost is never
              // lowered later even if a cheaper route shows up.
              this._closeSet[node.col, node.row] = 99;
            }
          }
        }
        else
        {
          // Copying the parent lets _GetPath start its walk from _endNode.
          this._endNode.parent = bestNode.parent;
          return this._GetPath();
        }
      }
      return null;
    }

    /// <summary>
    /// Walks parent links back to _startNode, found by reference because that same object was
    /// queued first. A run with a constant row and column step collapses to its far end: cells
    /// (5,5), (4,4), (3,3), (2,5) keep (5,5) and (3,3). The list ends with the start node, and that
    /// is its only entry when the end's parent is the start.
    /// </summary>
    private List<GridNode> _GetPath()
    {
      List<GridNode> list = new List<GridNode>();
      AStarNode node = this._endNode.parent;
      while (node != this._startNode)
      {
        list.Add(node.node);
        AStarNode leftNode = node.parent;
        if (this._startNode == leftNode)
        {
          break;
        }

        int dRow = leftNode.node.row - node.node.row;
        int dCol = leftNode.node.col - node.node.col;
        int index = 1;
        do
        {
          index++;
          AStarNode fartherNode = leftNode.parent;

          // 在同一直线上就约减点。
          if (fartherNode.node.row == (node.node.row + (dRow * index)) && fartherNode.node.col == (node.node.col + (dCol * index)))
          {
            leftNode = fartherNode;
          }
          else
          {
            break;
          }
        }
        while (leftNode != this._startNode);
        node = leftNode;
      }
      list.Add(this._startNode.node);
      return list;
    }

    private void _RemoveNode(AStarNode node)
    {
      float f = node.f;
      int index = 0;
      int count = this._openList.Count;
      while (true)
      {
        int middle = index + ((count - index) / 2);
        AStarNode middleNode = this._openList[middle];
        float middleF = middleNode.f;
        if (f < middleF)
        {
          count = middle;
        }
        else if (f > middleF)
        {
          index = middle + 1;
        }
        else
        {
          for (int i = middle; i < count; i++)
          {
            if (node == this._openList[i])
            {
              this._openList.RemoveAt(i);
              return;
            }
          }
          for (int j = middle - 1; j >= 0; j--)
          {
            if (node == this._openList[j])
            {
              this._openList.RemoveAt(j);
              return;
            }
          }

          break;
        }
      }
    }
  }

  /// <summary>
  /// Search record for one grid cell: g is the cost from the start, f adds the heuristic, and
  /// parent points back toward the start.
  /// </summary>
  public class AStarNode
  {
    public float g;
    public float f;
    public GridNode node;
    public AStarNode parent;

    public AStarNode(GridNode node)
    {
      this.node = node;
    }
  }


}
