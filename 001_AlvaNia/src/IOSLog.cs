/*
 * Inherits every BaseLog default unchanged and adds no platform calls.
 */
using UnityEngine;

public class IOSLog :BaseLog {
}
