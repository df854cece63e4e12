// The game's marker component that Resourcer adds to skill effects.
using UnityEngine;

public class EffectNodeControl : MonoBehaviour
{
}
