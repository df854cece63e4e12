/*
 * Empty MonoBehaviour component with only a parameterless constructor.
 */
using UnityEngine;

public class DramEvent : MonoBehaviour
{
    public DramEvent()
    {

    }
}
