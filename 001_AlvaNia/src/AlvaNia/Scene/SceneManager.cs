/*
 * Drives map changes over the game connection. InitGameScene registers the 0x0302 handler.
 * GotoScene stores the target map scene id and three callbacks, then sends 0x0301 with the id
 * under tsi and fid when given. On a successful 0x0302 reply the handler records tsi, runs the
 * before callback and calls InitScene. InitScene loads terrain for the stored map scene id and
 * starts SceneLoader with the after and progress callbacks.
 */
using UnityEngine;
using System;
using MsgPack;
using AlvaNia.Events;
using AlvaNia;

namespace AlvaNia.Scene {
    public class SceneManager {
        private static SceneManager _ins = new SceneManager();
        private string _curMapId = null;
        private string _curMapSceneId = null;
        private Action afterSceneChangeCallback = null;
        private Action beforeSceneChangeCallback = null;
        private Action<float> onSceneChangeProgress = null;

        public static SceneManager GetIns() {
            return _ins;
        }

        /// <summary>
        /// MapTerrain reads this to name its terrain files, so it must hold the target map before
        /// terrain loads.
        /// </summary>
        public string curMapSceneId {
            get { return _curMapSceneId; }
            set { _curMapSceneId = value; }
        }

        public SceneManager() {

        }

        public void InitGameScene() {
            // Needs to run before GotoScene so that the 0x0302 reply reaches Cmd0x0302Handler.
            TcpGameClientForLua.AddDataPacketListener(0x0302,
                new EventDispatcher.OnEventHandler(Cmd0x0302Handler));
        }

        public void GotoScene(string id, string fid, string map, Action beforeCallBack, Action callBack, Action<float> onProgress) {
            _curMapSceneId = map;
            afterSceneChangeCallback = callBack;
            beforeSceneChangeCallback = beforeCallBack;
            onSceneChangeProgress = onProgress;

            MessagePackObjectDictionary dic = new MessagePackObjectDictionary();
            // fid is sent only when it is neither null nor empty.
            if (fid != null && fid != string.Empty) {
                dic.Add("tsi", id);
                dic.Add("fid", fid);
            } else {
                dic.Add("tsi", id);
            }
            MessagePackObject result = new MessagePackObject(dic);
            Debug.Log ("------------------gogoscene");
            TcpGameClientForLua.SendMessage(0x0301, MsgPackSerializeHelp.Serialize<MessagePackObject>(result));
        }

        private void Cmd0x0301Handler(AlvaNia.Events.Event evt) {
            NetDataEvent nevt = (NetDataEvent)evt;
            TcpGameClientForLua.RemoveDataPacketListener(0x0301,
                new EventDispatcher.OnEventHandler(Cmd0x0301Handler));

            if (!nevt.isError) {
            }
        }

        private void Cmd0x0302Handler(AlvaNia.Events.Event evt) {
            NetDataEvent nevt = (NetDataEvent)evt;
            if (!nevt.isError) {
                // The reply's tsi becomes the current map id, while terrain still loads from the
                // map scene id that GotoScene stored.
                _curMapId = (string)nevt.body["tsi"];
                if (beforeSceneChangeCallback != null) {
                    beforeSceneChangeCallback.Invoke();
                }
                InitScene(_curMapId);
            }
        }

        /// <summary>
        /// Terrain loads before SceneLoader starts, and the callbacks are then cleared, so each set
        /// is handed over once per GotoScene.
        /// </summary>
        public void InitScene(string id) {
            MapTerrain.GetInstance().InitTerrain(_curMapSceneId);
            //开始加载场景
            SceneLoader.instance.GotoScene(_curMapSceneId, afterSceneChangeCallback, onSceneChangeProgress);

            afterSceneChangeCallback = null;
            beforeSceneChangeCallback = null;
            onSceneChangeProgress = null;
        }

        public void SetLightActive(bool active) {
            SceneLoader.instance.SetLightActive(active);
        }
    }
}
