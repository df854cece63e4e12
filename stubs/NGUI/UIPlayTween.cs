// Stand-in for NGUI's UIPlayTween: plays tweens on an event; here the class alone.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
}
