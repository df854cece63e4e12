/*
 * Empty MonoBehaviour component with only a parameterless constructor.
 */
using UnityEngine;

public class DramTimeLine : MonoBehaviour
{
    public DramTimeLine()
    {

    }
}
