// The game's safety areas of a map, built from its safety-area file: UTF-8 text, one line per area,
// "minX minZ maxX maxZ", a rectangle in world units (edges included).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace AlvaNia.Scene {
    public class MapSafetyArea {
        private List<Rect> _areas = new List<Rect>();

        public MapSafetyArea Init(byte[] data) {
            foreach (string line in Grid.ReadLines(data)) {
                string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                float minX = float.Parse(parts[0], CultureInfo.InvariantCulture);
                float minZ = float.Parse(parts[1], CultureInfo.InvariantCulture);
                _areas.Add(Rect.MinMaxRect(minX, minZ, float.Parse(parts[2], CultureInfo.InvariantCulture), float.Parse(parts[3], CultureInfo.InvariantCulture)));
            }
            return this;
        }

        public bool IsInSafetyArea(Vector3 pt) {
            foreach (Rect area in _areas) {
                if (pt.x >= area.xMin && pt.x <= area.xMax && pt.z >= area.yMin && pt.z <= area.yMax) {
                    return true;
                }
            }
            return false;
        }

        public void Clear() {
            _areas.Clear();
        }
    }
}
