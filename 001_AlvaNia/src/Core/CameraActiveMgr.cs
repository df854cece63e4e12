/*
 * Keeps a static registry of scene objects and switches each on or off by whether its cached
 * bounding box lies inside one camera's view frustum. InitScene or SetCamera picks the camera
 * first. UpdateAll, or Update for one type, then recomputes the frustum planes and calls SetActive
 * on every enabled entry. Bounds are taken once at registration from a renderer, a box collider or
 * a unit cube, and for movable entries only the box centre follows the transform afterwards.
 * Destroyed objects are purged during updates and EnableType, and their records go back to the
 * object pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Core {
    public class CameraActiveMgr
    {
        /// <summary>
        /// Pooled record of one registered object; trf is filled only for movable entries and read
        /// only when canMove is set.
        /// </summary>
        private class ActiveInfo : IClear
        {
            internal Bounds bounds;
            internal bool enable;
            internal int type;
            internal bool canMove;
            internal GameObject go;
            internal Transform trf;

            public void Clear()
            {
                go = null;
                trf = null;
            }
        };
        /// <summary>
        /// _gos and _actives are parallel lists: index i of each describes the same object, so
        /// every removal must hit both at the same index. _gos serves the Contains duplicate check.
        /// </summary>
        private static List<GameObject> _gos = new List<GameObject>();
        private static List<ActiveInfo> _actives = new List<ActiveInfo>();
        private static Camera _cameraer;
        /// <summary>
        /// Frustum planes from the most recent UpdateAll or Update call; null until one of them
        /// runs, and stale after the camera moves until the next one.
        /// </summary>
        private static Plane[] planes;
        /// <summary>
        /// Cap on registered objects; AddActive refuses at this count, while AddActives only logs
        /// after adding.
        /// </summary>
        public static int maxActive = 512;
        /// <summary>
        /// Keeps an already chosen camera. Otherwise uses Camera.main, and failing that scans the
        /// found cameras from the end of the array and takes the first whose clear flags are
        /// Skybox; if none match the camera stays null.
        /// </summary>
        public static void InitScene()
        {
            if(_cameraer == null)
            {
                SetCamera(Camera.main);
            }
            if(_cameraer == null)
            {
                Camera[] cameras = GameObject.FindObjectsOfType<Camera>();
                for(int i = cameras.Length - 1; i >= 0; i--)
                {
                    if(cameras[i].clearFlags == CameraClearFlags.Skybox)
                    {
                        SetCamera(cameras[i]);
                        break;
                    }
                }
            }
        }
        public static void SetCamera(Camera c)
        {
            _cameraer = c;
        }

        /// <summary>
        /// Registers every object of a Lua array, walking from index Length down to 1 because Lua
        /// tables are 1-based. A duplicate stops the whole call with the earlier objects of the
        /// batch already registered. Going over maxActive is only logged after all have been added,
        /// so the cap does not limit this path.
        /// </summary>
        public static void AddActives(LuaInterface.LuaTable gs, int type, bool canMove)
        {
            List<ActiveInfo> actives = _actives;
            List<GameObject> gos = _gos;
            for(int i = gs.Length; i > 0; i--)
            {
                GameObject go = gs[i] as GameObject;
                if(gos.Contains(go))
                {
                    Debug.LogError(string.Format("AddActives Exists, go={0}", go));
                    return;
                }
                ActiveInfo info = GetActiveInfo(go, type, canMove);
                actives.Add(info);
                gos.Add(go);
            }
            if(gos.Count > maxActive)
            {
                Debug.LogError(string.Format("AddActives max,outprintGos={0}", outprintGos(gos)));
                return;
            }
        }
        /// <summary>
        /// Builds a summary of registered objects grouped by name for the overflow log, e.g. three
        /// objects named Tree and one named Rock give the entries Tree-3 and Rock-1, each followed
        /// by a comma.
        /// </summary>
        static string outprintGos(List<GameObject> gs)
        {
            Dictionary<string, int> dic = new Dictionary<string, int>();
            for(int i = gs.Count - 1; i >= 0; i--)
            {
                GameObject go = gs[i];
                int num = 0;
                // A destroyed object not yet purged has no name to read.
                string _name = go ? go.name : "null";
                if(dic.TryGetValue(_name, out num))
                {
                    dic[_name] = num + 1;
                }
                else
                {
                    dic.Add(_name, 1);
                }
            }
            StringBuilder sb = new StringBuilder();
            List<string> names = new List<string>(dic.Keys);
            for(int i = names.Count - 1; i >= 0; i--)
            {
                sb.Append(names[i]).Append('-').Append(dic[names[i]]).Append(',');
            }
            return sb.ToString();
        }

        /// <summary>
        /// Adds one object unless it is null or destroyed, already registered, or the registry
        /// already holds maxActive entries; with maxActive 512, the 513th call is refused and
        /// logged.
        /// </summary>
        public static void AddActive(GameObject go, int type, bool canMove)
        {
            if(!go)
            {
                return;
            }
            if(_gos.Contains(go))
            {
                Debug.LogError(string.Format("AddActive Exists, go={0}", go));
                return;
            }
            if(_gos.Count >= maxActive)
            {
                Debug.LogError(string.Format("AddActive max,outprintGos={0}", outprintGos(_gos)));
                return;
            }
            ActiveInfo info = GetActiveInfo(go, type, canMove);
            _actives.Add(info);
            _gos.Add(go);
        }
        /// <summary>
        /// Unregistered or destroyed objects leave the lists unchanged; a removed object keeps
        /// whatever active state it had.
        /// </summary>
        public static void RemoveActive(GameObject go)
        {
            if(!go)
            {
                return;
            }
            List<ActiveInfo> actives = _actives;
            for(int i = actives.Count - 1; i >= 0; i--)
            {
                var info = actives[i];
                if(info.go == go)
                {
                    actives.RemoveAt(i);
                    _gos.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Takes a record from the pool and fills it; entries start enabled, and the transform is
        /// cached only for movable objects so the updates can read their position.
        /// </summary>
        static ActiveInfo GetActiveInfo(GameObject go, int type, bool canMove)
        {
            ActiveInfo info = ObjectPool.GetInstance<ActiveInfo>();
            info.bounds = GetBounds(go);
            info.enable = true;
            info.type = type;
            info.canMove = canMove;
            if(canMove)
            {
                info.trf = go.transform;
            }
            info.go = go;
            return info;
        }
        /// <summary>
        /// Picks the box in this order: the object's own renderer, otherwise the first renderer
        /// among its children, accepted only when both centre and size differ from zero; then a
        /// BoxCollider; then a 1x1x1 cube at the object's position. A renderer box centred exactly
        /// at the world origin therefore falls through to the later cases.
        /// </summary>
        static Bounds GetBounds(GameObject go)
        {
            Bounds bounds;
            Renderer r = go.GetComponent<Renderer>();
            if(!r)
            {
                r = go.GetComponentInChildren<Renderer>();
            }
            if(r)
            {
                bounds = r.bounds;
                if(bounds.center != Vector3.zero && bounds.size != Vector3.zero)
                {
                    return bounds;
                }
            }
            BoxCollider collider = go.GetComponent<BoxCollider>();
            if(collider)
            {
                Transform trf = go.transform;
                // The collider centre is added unrotated and unscaled, while its size is scaled by
                // the lossy scale: size (1,2,1) at lossy scale (2,2,2) gives a box of (2,4,2).
                Vector3 center = trf.position + collider.center;
                Vector3 sz = collider.size;
                Vector3 scale = trf.lossyScale;
                sz.x *= scale.x;
                sz.y *= scale.y;
                sz.z *= scale.z;
                bounds = new Bounds(center, sz);
                return bounds;
            }
            bounds = new Bounds(go.transform.position, Vector3.one);
            return bounds;
        }

        /// <summary>
        /// Sets the enable flag and active state of every live entry of the given type. Disabled
        /// entries are skipped by UpdateAll and Update, so they keep the state set here until
        /// re-enabled.
        /// </summary>
        public static void EnableType(int type, bool val)
        {
            GameObject go;
            var actives = _actives;
            // Walking backwards keeps the indexes of entries not yet visited valid when an entry
            // is removed.
            for(int i = actives.Count - 1; i >= 0; i--)
            {
                var info = actives[i];
                if(info.type != type)
                {
                    continue;
                }
                go = info.go;
                if(go)
                {
                    info.enable = val;
                    go.SetActive(val);
                }
                else
                {
                    actives.RemoveAt(i);
                    _gos.RemoveAt(i);
                    ObjectPool.ReturnInstance<ActiveInfo>(info);
                }
            }
        }
        /// <summary>
        /// CalculateFrustumPlanes is given _cameraer as is, so a camera must be set first.
        /// Refreshes the shared planes, then activates each enabled live entry whose box touches
        /// the frustum and deactivates the rest.
        /// </summary>
        public static void UpdateAll()
        {
            planes = GeometryUtility.CalculateFrustumPlanes(_cameraer);
            bool visible;
            ActiveInfo info;
            GameObject go;
            var actives = _actives;
            for(int i = actives.Count - 1; i >= 0; i--)
            {
                info = actives[i];
                if(!info.enable)
                {
                    continue;
                }
                go = info.go;
                if(go)
                {
                    // Only the centre moves to the transform position and the size from
                    // registration is kept, so a box that started offset from the pivot becomes
                    // centred on it.
                    if(info.canMove)
                    {
                        info.bounds.center = info.trf.position;
                    }
                    visible = GeometryUtility.TestPlanesAABB(planes, info.bounds);
                    go.SetActive(visible);
                }
                else
                {
                    // Unity objects compare false once destroyed; such entries leave both lists
                    // and their record returns to the pool.
                    actives.RemoveAt(i);
                    _gos.RemoveAt(i);
                    ObjectPool.ReturnInstance<ActiveInfo>(info);
                }
            }
        }
        /// <summary>
        /// Same as UpdateAll but limited to enabled entries of one type; it still replaces the
        /// shared planes used by TestPlanesAABB.
        /// </summary>
        public static void Update(int type)
        {
            planes = GeometryUtility.CalculateFrustumPlanes(_cameraer);
            bool visible;
            ActiveInfo info;
            GameObject go;
            var actives = _actives;
            for(int i = actives.Count - 1; i >= 0; i--)
            {
                info = actives[i];
                if(!info.enable || info.type != type)
                {
                    continue;
                }
                go = info.go;
                if(go)
                {
                    if(info.canMove)
                    {
                        info.bounds.center = info.trf.position;
                    }
                    visible = GeometryUtility.TestPlanesAABB(planes, info.bounds);
                    go.SetActive(visible);
                }
                else
                {
                    actives.RemoveAt(i);
                    _gos.RemoveAt(i);
                    ObjectPool.ReturnInstance<ActiveInfo>(info);
                }
            }
        }

        /// <summary>
        /// 统一使用camera的frustum test TestObj
        /// in_frustum return<c>true</c> otherwise <c>false</c>
        /// </summary>
        public static bool TestPlanesAABB(GameObject go)
        {
            // Computes fresh bounds with GetBounds on every call rather than using a registered
            // record, and tests them against the planes of the last update; null or destroyed
            // objects count as not visible.
            if(!go)
            {
                return false;
            }
            var bounds = GetBounds(go);
            return GeometryUtility.TestPlanesAABB(planes, bounds);
        }
        /// <summary>
        /// Shared unit box reused by the position overload; its centre is overwritten on each call.
        /// </summary>
        static Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
        /// <summary>
        /// Treats a point as a 1x1x1 cube centred on it, tested against the last computed planes.
        /// </summary>
        public static bool TestPlanesAABB(Vector3 pos)
        {
            bounds.center = pos;
            return GeometryUtility.TestPlanesAABB(planes, bounds);
        }
        public static bool TestPlanesAABB(Bounds bounds)
        {
            return GeometryUtility.TestPlanesAABB(planes, bounds);
        }

        /// <summary>
        /// Returns every record to the pool and forgets the camera, so InitScene or SetCamera must
        /// run again before the next update.
        /// </summary>
        public static void Clear()
        {
            _cameraer = null;
            List<ActiveInfo> actives = _actives;
            for(int i = actives.Count - 1; i >= 0; i--)
            {
                ObjectPool.ReturnInstance<ActiveInfo>(actives[i]);
            }
            actives.Clear();
            _gos.Clear();
        }
    }
}
