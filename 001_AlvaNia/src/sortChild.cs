/*
 * Lays the children out as a grid every frame, in edit mode too, overwriting their local
 * positions. Each line holds row children along x, spaced by distance, and each new line moves one
 * distance along z.
 */
using UnityEngine;

[ExecuteInEditMode]
public class sortChild : MonoBehaviour {


    public float distance = 2;
    public int row = 10;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        Transform parentTr = gameObject.transform;

        var len = parentTr.childCount;
        Vector3 vec = new Vector3(0,0,0);
        for (var i = 0;i < len;i++)
        {
            Transform childTr = parentTr.GetChild(i);

            // Example with distance 2 and row 10: child 0 goes to (2,0,2), child 9 to (20,0,2) and
            // child 10 to (2,0,4). row must be positive, because integer modulo by zero throws.
            if (i % row == 0)
            {
                vec.z += distance;
                vec.x = 0;
            }
            if(childTr)
            {
                vec.x += distance;
                childTr.localPosition = vec;
            }
        }
    }
}
