// The game's safety areas of a map, built from its safety-area file (format: JOBS 8).
using System;
using UnityEngine;

namespace AlvaNia.Scene {
    public class MapSafetyArea {
        public MapSafetyArea Init(byte[] data) {
            throw new NotImplementedException("JOBS 8: safety-area file format (map)");
        }

        public bool IsInSafetyArea(Vector3 pt) {
            throw new NotImplementedException("JOBS 8: safety-area test (map)");
        }

        /// <summary>
        /// Nothing is held until the format lands.
        /// </summary>
        public void Clear() {
        }
    }
}
