// The game's UI event component that UIUtil looks up by name.
using UnityEngine;

public class LuaUIEventListener : MonoBehaviour
{
}
