/*
 * Static helpers for a Unity UI layer: they look up child components by name and by type-name
 * strings, load and recycle UI prefabs and textures through Resourcer, map world positions into UI
 * camera space, and change renderers, particle systems and the render order of effects.
 * String-based lookups compare each component's runtime type name. GetComponent(GameObject,
 * string) can also add a component when _crossType knows the name. The Component-parameter
 * overloads only forward to the GameObject ones. Effect ordering runs through a chain of
 * SetEffectOrder overloads, from widget to panel to material render queue. Resource recording
 * works only in the editor: RecordResource collects names and SaveRecordResource writes them out.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;
using I2.Loc;
using UnityEngine.UI;
using AsynPhalanx = LuaAsynPhalanx;


namespace Core.Utilities
{
    public class UIUtil
    {
        /// <summary>
        /// Maps type-name strings to types so GetComponent(GameObject, string) can add a missing
        /// component. A name that is not in this map is only looked up and is never added, so a new
        /// addable type must be registered here.
        /// </summary>
        static private IDictionary<string, Type> _crossType = new Dictionary<string, Type>(){
            {"UILabel",typeof(UILabel)},
            {"UISprite",typeof(UISprite)},
            {"UIButton",typeof(UIButton)},
            {"UIToggle",typeof(UIToggle)},
            {"UITexture",typeof(UITexture)},
            {"UIInput",typeof(UIInput)},
            {"UIScrollView",typeof(UIScrollView)},
            {"UISlider",typeof(UISlider)},
            {"UIScrollBar",typeof(UIScrollBar)},
            {"UIPlayTween",typeof(UIPlayTween)},
            {"UITable",typeof(UITable)},
            {"Text",typeof(Text)},
            {"Image",typeof(Image)},
            {"Button",typeof(Button)},
            {"Transform",typeof(Transform)},
            {"AsynPhalanx",typeof(AsynPhalanx)},
            {"LuaUIEventListener",typeof(LuaUIEventListener)},
            {"MyUICenterOnChild",typeof(MyUICenterOnChild)},
            {"BoxCollider",typeof(BoxCollider)},
            {"Avatar",typeof(Avatar)},
            {"UITextList", typeof(UITextList)},
        };

        static private string textureFormat = "Texture/{0}";
        /// <summary>
        /// Names gathered in the editor by RecordResource, kept in insertion order with duplicates
        /// skipped, and written out by SaveRecordResource.
        /// </summary>
        static private List<string> _recordResource = new List<string>();

        #region GameObject
        static public Component[] GetChildrenByName (Component parent, string component, string prefix, int minIndex, int maxIndex)
        {
            return GetChildrenByName(parent.gameObject, component, prefix, minIndex, maxIndex);
        }

        static public Component[] GetChildrenByName (Component parent, string component, string prefix, int minIndex, int maxIndex, bool deep)
        {
            return GetChildrenByName(parent.gameObject, component, prefix, minIndex, maxIndex, deep);
        }

        static public Component[] GetChildrenByName (Component parent, string component, params string[] names)
        {
            return GetChildrenByName(parent.gameObject, component, names);
        }

        static public Component[] GetChildrenByName (Component parent, string component, bool deep, params string[] names)
        {
            return GetChildrenByName(parent.gameObject, component, deep, names);
        }

        static public Transform GetChildByName (Component parent, string name)
        {
            return parent.transform.Find(name);
        }

        static public Component GetChildByName (Component parent, string component, string name)
        {
            return GetChildByName(parent.gameObject, component, name);
        }

        static public Component GetChildByName (Component parent, string component, string name, bool deep)
        {
            return GetChildByName(parent.gameObject, component, name, deep);
        }

        static public Component[] GetComponents (Component it, string component)
        {
            return GetComponents(it.gameObject, component);
        }

        static public Component[] GetComponentsInChildren (Component it, string component)
        {
            return GetComponentsInChildren(it.gameObject, component);
        }

        /// <summary>
        /// Builds the names prefix+index for each index from minIndex to maxIndex inclusive and
        /// looks each one up as a direct child path. For example, prefix "Item" with 1..3 gives
        /// "Item1", "Item2", "Item3". A reversed range logs an error and returns null.
        /// </summary>
        static public Component[] GetChildrenByName (GameObject go, string component, string prefix, int minIndex, int maxIndex)
        {
            if (minIndex > maxIndex) {
                Debug.LogError("[UIUtil - GetChildrenByName] minIndex is upper than maxIndex.");
                return null;
            }

            // One slot per index; for example, minIndex 2 and maxIndex 5 give a length of 4, and
            // index i goes to slot i-minIndex.
            string[] names = new string[maxIndex - minIndex + 1];
            for (int i = minIndex; i <= maxIndex; i++) {
                names[i - minIndex] = prefix + i.ToString();
            }
            return GetChildrenByName(go, component, names);
        }

        static public Component[] GetChildrenByName (GameObject go, string component, string prefix, int minIndex, int maxIndex, bool deep)
        {
            if (minIndex > maxIndex) {
                Debug.LogError("[UIUtil - GetChildrenByName] minIndex is upper than maxIndex.");
                return null;
            }

            string[] names = new string[maxIndex - minIndex + 1];
            for (int i = minIndex; i <= maxIndex; i++) {
                names[i - minIndex] = prefix + i.ToString();
            }
            return GetChildrenByName(go, component, deep, names);
        }

        /// <summary>
        /// The result is parallel to names. A slot is null when Transform.Find fails or the found
        /// child lacks the named component, so callers must check each entry.
        /// </summary>
        static public Component[] GetChildrenByName (GameObject go, string component, params string[] names)
        {
            Component[] children = new Component[names.Length];
            for (int i = 0; i < names.Length; i++) {
                children[i] = GetChildByName(go, component, names[i]);
            }
            return children;
        }

        /// <summary>
        /// With deep set, every component on go and its descendants, inactive ones included, is
        /// scanned. Unlike the shallow form, the result holds only matches, in hierarchy order
        /// rather than name order. It can hold several components for one name and none for
        /// another, so indexes do not line up with names.
        /// </summary>
        static public Component[] GetChildrenByName (GameObject go, string component, bool deep, params string[] names)
        {
            if (deep == false) {
                return GetChildrenByName(go, component, names);
            }
            Component[] comps = go.GetComponentsInChildren<Component>(true);

            return Array.FindAll(comps, delegate(Component it) {
                return Array.IndexOf(names, it.name) >= 0 && it.GetType().Name == component;
            });
        }

        static public Transform GetChildByName (GameObject go, string name)
        {
            return go.transform.Find(name);
        }

        /// <summary>
        /// name goes to Transform.Find, so a slash path such as "a/b" reaches a grandchild. Null is
        /// returned when either the child or the component is missing.
        /// </summary>
        static public Component GetChildByName (GameObject go, string component, string name)
        {
            Transform trans = go.transform.Find(name);
            if (trans != null) {
                return trans.GetComponent(component);
            }

            return null;
        }

        /// <summary>
        /// The deep search returns the first component, in GetComponentsInChildren order, whose
        /// runtime type name and object name both match. That order includes go itself and inactive
        /// objects. It returns null when nothing matches.
        /// </summary>
        static public Component GetChildByName (GameObject go, string component, string name, bool deep)
        {

            if (deep == false) {
                return GetChildByName(go, component, name);
            }
            Component[] comps = go.GetComponentsInChildren<Component>(true);
            return Array.Find(comps, delegate(Component it) {
                return it.GetType().Name == component && it.name == name;
            });
        }

        /// <summary>
        /// Matching uses Type.Name only, so the namespace is ignored and a subclass is not found
        /// under its base class name.
        /// </summary>
        static public Component[] GetComponents (GameObject go, string component)
        {
            Component[] comps = go.GetComponents<Component>();
            return Array.FindAll(comps, delegate(Component it) {
                return it.GetType().Name == component;
            });
        }

        static public Component[] GetComponentsInChildren (GameObject go, string component)
        {
            Component[] comps = go.GetComponentsInChildren<Component>(true);
            return Array.FindAll(comps, delegate(Component it) {
                return it.GetType().Name == component;
            });
        }

        static public Component GetChildInComponents (Component[] components, string name)
        {
            return Array.Find(components, delegate(Component it) {
                return it.name == name;
            });
        }

        /// <summary>
        /// Assigning parent keeps the child's world transform. The next lines then reset it so the
        /// child sits at the parent's origin with no rotation and unit scale.
        /// </summary>
        static public void AddChild (Transform parent, Transform child)
        {
            child.parent = parent;
            child.localPosition = Vector3.zero;
            child.localRotation = Quaternion.identity;
            child.localScale = Vector3.one;
        }

        /// <summary>
        /// Same as the other AddChild, but the child is placed at the given local integer
        /// coordinates instead of the origin.
        /// </summary>
        static public void AddChild (Transform parent, Transform child, int x, int y, int z)
        {
            child.parent = parent;
            child.localPosition = new Vector3(x, y, z);
            child.localRotation = Quaternion.identity;
            child.localScale = Vector3.one;
        }
        #endregion

        #region Effect
        /// <summary>
        /// Does nothing outside the editor. A name is recorded only when tag is null or contains
        /// "GUI", "Effect" or "Sound". A tagged name is stored as "tag/name", so tag "Effect/UI"
        /// with name "Hit" becomes "Effect/UI/Hit".
        /// </summary>
        static public void RecordResource(string tag, string name)
        {
            if(Application.isEditor)
            {
                if(tag == null || tag.Contains("GUI") || tag.Contains("Effect") || tag.Contains("Sound"))
                {
                    if(tag != null)
                    {
                        name = tag + "/" + name;
                    }
                    if (!_recordResource.Contains(name))
                    {
                        _recordResource.Add(name);
                    }
                }
            }
        }

        /// <summary>
        /// Each entry is preceded by a newline, so the written text starts with an empty line.
        /// Outside the editor nothing is written.
        /// </summary>
        static public void SaveRecordResource()
        {
            if (Application.isEditor)
            {
                StringBuilder resourcesList = new StringBuilder();
                for (int i = 0; i < _recordResource.Count; ++i)
                {
                    resourcesList.Append("\n" + _recordResource[i]);
                }
                FileTool.WriteAllText("c:\\splitResource.txt", resourcesList.ToString());
            }
        }
        #endregion


        #region UI

        /// <summary>
        /// Loads from the "GUI" category and parents the result under the current scene's 2D UI
        /// layer.
        /// </summary>
        static public GameObject GetUIGameObject(string name)
        {
            return Resourcer.Get("GUI", name, Scene.instance.uiLayer2D);
        }

        static public GameObject GetUIGameObject(string name, Transform parent)
        {
            return Resourcer.Get("GUI", name, parent == null ? null : parent);
        }

        static public Texture2D GetTexture(string name)
        {
            string path = GetTexturePath(name);
            Texture2D tex = Resourcer.GetTexture(path) as Texture2D;

            return tex;
        }

        static public void RecycleTexture(string name)
        {
            Resourcer.Recycle(GetTexturePath(name));
        }

        /// <summary>
        /// GetTexture and RecycleTexture both build their path here. A texture recycled under the
        /// same current language therefore maps to the same folder it was loaded from, "TextureTH/"
        /// for Thai and "Texture/" otherwise.
        /// </summary>
        static private string GetTexturePath(string name)
        {
            if (LocalizationManager.CurrentLanguage.Equals("Thai"))
            {
                return "TextureTH/" + name;
            }
            return "Texture/" + name;

        }

        /// <summary>
        /// Guarantees the returned object carries a LuaPanel, adding one when the prefab lacks it.
        /// Returns null when Resourcer gives nothing back.
        /// </summary>
        static public LuaPanel GetUI(string name)
        {
            GameObject go = GetUIGameObject(name);
            if (go != null)
            {
                LuaPanel panel = go.GetComponent<LuaPanel>();
                if (panel == null)
                {
                    panel = go.AddComponent<LuaPanel>();
                }
                return panel;
            }
            return null;
        }

        /// <summary>
        /// The panel is told through OnRecycle before the object goes back to Resourcer with a 0.2
        /// s delay. Pooling is requested only when a LuaPanel exists and its canPool is set.
        /// </summary>
        static public void RecycleUI(GameObject go)
        {

            LuaPanel panel = go.GetComponent<LuaPanel>();
            if (panel != null)
            {
                panel.OnRecycle();
            }
            Resourcer.RecycleDelay(go, 0.2f, panel != null && panel.canPool);

        }

        /// <summary>
        /// World to UI
        /// </summary>
        static public Vector3 WorldToUI(Vector3 val)
        {
            // Projects through the main camera to screen space, then back through the UI camera to
            // its world space, and flattens z. The input comes back unchanged when either camera
            // is missing.
            Vector3 vec = val;
            if (Camera.main && Scene.instance.uiCamera2D)
            {
                vec = Camera.main.WorldToScreenPoint(vec);
                vec = Scene.instance.uiCamera2D.ScreenToWorldPoint(vec);
                vec.z = 0;
            }
            return vec;
        }

        /// <summary>
        /// Gives viewport coordinates, 0..1 across the screen for visible points, with z cleared.
        /// It also returns the input unchanged unless both cameras exist.
        /// </summary>
        static public Vector3 WorldToView(Vector3 val)
        {
            Vector3 vec = val;
            if (Camera.main && Scene.instance.uiCamera2D)
            {
                vec = Camera.main.WorldToViewportPoint(vec);
                vec.z = 0;
            }
            return vec;
        }

        static public Component GetComponent (Component it, string component)
        {
            return GetComponent(it.gameObject, component);
        }

        /// <summary>
        /// Tries the existing component by type name first. Only when none is found and the name is
        /// in _crossType is a new one added; otherwise the result is null.
        /// </summary>
        static public Component GetComponent (GameObject go, string component)
        {
            Component comp = go.GetComponent(component);

            if (comp == null && _crossType.ContainsKey(component))
            {
                comp = go.AddComponent(_crossType[component]);
            }
            return comp;
        }

        /// <summary>
        /// Walks the hierarchy breadth-first, using list as a queue with count as its read index.
        /// The children of each dequeued transform are processed and appended, so every descendant
        /// is visited once, but the root's own renderer is not examined. Shadows stay on only above
        /// alpha 0.5; for example, 0.4 turns casting and receiving off.
        /// </summary>
        static public void SetRoleAlpha(Transform transform, float value)
        {
            List<Transform> list = new List<Transform>();
            int count = 0;
            bool shadowOn = value > 0.5f;
            list.Add(transform);
            while (count < list.Count)
            {
                foreach (Transform trans in list[count++])
                {
                    Renderer renderer = trans.gameObject.GetComponent<Renderer>();
                    if (renderer!=null && renderer.material!=null && renderer.material.HasProperty("_Color"))
                    {
                        Color c = renderer.material.GetColor("_Color");
                        c.a = value;
                        if (Application.isEditor)
                        {
                            renderer.material.SetColor("_Color", c);
                        }
                        else
                        {
                            renderer.sharedMaterial.SetColor("_Color", c);
                        }
                        renderer.castShadows = shadowOn;
                        renderer.receiveShadows = shadowOn;
                    }
                    list.Add(trans);
                }
            }
        }

        /// <summary>
        /// Moves only the UV offset and keeps the current width and height. A null texture is
        /// ignored.
        /// </summary>
        static public void SetMaterialUV(UITexture texture, float x, float y)
        {
            if (texture)
            {
                Rect rect = texture.uvRect;
                texture.uvRect = new Rect(x, y, rect.width, rect.height);
            }
        }

        static public void SetShaderFloat(GameObject go, float value)
        {
            SetShaderFloat(go, "_Alpha", value);
        }

        /// <summary>
        /// When any active SkinnedMeshRenderer exists under go, the key is set on every one of
        /// their materials that has it. Otherwise only go's own renderer is tried. The one-argument
        /// overload uses the key "_Alpha".
        /// </summary>
        static public void SetShaderFloat(GameObject go, string key, float value)
        {
            SkinnedMeshRenderer[] renderers = go.GetComponentsInChildren<SkinnedMeshRenderer>();

            if (renderers.Length > 0)
            {
                for (int i = 0; i < renderers.Length; i++)
                {
                    Material[] mats = renderers[i].materials;
                    for (int j = 0; j < mats.Length; j++)
                    {
                        if (mats[j].HasProperty(key))
                        {
                            mats[j].SetFloat(key, value);
                        }
                    }
                }
            }
            else
            {
                if (go.renderer != null && go.renderer.material != null && go.renderer.material.HasProperty(key))
                {
                    go.renderer.material.SetFloat(key, value);
                }
            }
        }


        /// <summary>
        /// Returns -1, meaning no fixed length, when any Animator exists below transform or any
        /// emitting system loops. Otherwise it returns the longest emitting system: with delay 0.5,
        /// duration 2, lifetime 1 and rate 10 it gives 2.5, and with rate 0 it gives 1.5. It also
        /// returns -1 when no system emits.
        /// </summary>
        static public float GetParticleSystemLength(Transform transform)
        {
            Animator[] animators = transform.GetComponentsInChildren<Animator>();
            if (animators.Length > 0)
            {
                return -1.0f;
            }
            ParticleSystem[] pss = transform.GetComponentsInChildren<ParticleSystem>();
            float duration = -1;
            foreach (ParticleSystem ps in pss)
            {
                if (ps.enableEmission == true)
                {
                    if (ps.loop == true)
                    {
                        return -1;
                    }
                    float temp_duration = 0;
                    if (ps.emissionRate <= 0)
                    {
                        temp_duration = ps.startDelay + ps.startLifetime;
                    }
                    else
                    {
                        temp_duration = ps.startDelay + Mathf.Max(ps.duration, ps.startLifetime);

                    }
                    if (temp_duration > duration)
                    {
                        duration = temp_duration;
                    }
                }
            }
            return duration;
        }

        /// <summary>
        /// The factor is the object's world x scale capped at 5; for example, lossyScale.x 8 gives
        /// 5. It multiplies size, speed and rotation of every system, inactive ones included, so
        /// repeated calls compound.
        /// </summary>
        static public void ScaleParticleSystem(GameObject go)
        {
            if (go != null)
            {
                float scale = go.transform.lossyScale.x;
                if (scale > 5)
                {
                    scale = 5.0f;
                }
                ParticleSystem[] pss = go.GetComponentsInChildren<ParticleSystem>(true);
                for (int i = pss.Length - 1; i >= 0; -- i)
                {
                    ParticleSystem ps = pss[i];
                    if (ps == null)
                    {
                        continue;
                    }
                    ps.startSize *= scale;
                    ps.startSpeed *= scale;
                    ps.startRotation *= scale;
                }
            }
        }

        /// <summary>
        /// The factor scale/localScale.x, capped at 5, is applied both to the particle values and
        /// to localScale. For example, localScale.x 2 and scale 3 give 1.5, so x becomes 3. When
        /// the cap applies, x ends below the requested scale.
        /// </summary>
        static public void ScaleParticleSystem(GameObject go, float scale)
        {
            if (go != null)
            {
                ParticleSystem[] pss = go.GetComponentsInChildren<ParticleSystem>(true);

                float realScale = 1 / go.transform.localScale.x * scale;
                if (realScale > 5)
                {
                    realScale = 5.0f;
                }

                foreach (ParticleSystem ps in pss)
                {
                    ps.startSize *= realScale;
                    ps.startSpeed *= realScale;
                    ps.startRotation *= realScale;
                }
                go.transform.localScale *= realScale;
            }
        }

        /// <summary>
        /// Uses the same breadth-first walk as SetRoleAlpha, so the root's renderer is skipped too.
        /// Only the RGB of _TintColor is replaced; each material keeps its current alpha.
        /// </summary>
        static public void SetGameObjectTintColor(GameObject go, Color color)
        {
            if (go != null)
            {
                List<Transform> list = new List<Transform>();
                int count = 0;
                list.Add(go.transform);
                while (count < list.Count)
                {
                    foreach (Transform trans in list[count++])
                    {
                        Renderer renderer = trans.gameObject.GetComponent<Renderer>();
                        if (renderer!=null && renderer.material!=null && renderer.material.HasProperty("_TintColor"))
                        {
                            Color renderColor = renderer.material.GetColor("_TintColor");
                            Color c = new Color(color.r, color.g, color.b, renderColor.a);

                            if (Application.isEditor)
                            {
                                renderer.material.SetColor("_TintColor", c);
                            }
                            else
                            {
                                renderer.sharedMaterial.SetColor("_TintColor", c);
                            }
                        }
                        list.Add(trans);
                    }
                }
            }
        }
        /// <summary>
        /// Plays every system with its children and restores animator speed to 1, undoing
        /// PauseParticleSystem, which sets the speed to 0.
        /// </summary>
        static public void PlayParticleSystem(GameObject go)
        {
            if (go != null)
            {
                ParticleSystem[] pss = go.GetComponentsInChildren<ParticleSystem>(true);
                Animator[] anims = go.GetComponentsInChildren<Animator>(true);

                foreach (ParticleSystem ps in pss)
                {
                    ps.Play(true);
                }
                foreach (Animator anim in anims)
                {
                    anim.speed = 1;
                }
            }
        }
        /// <summary>
        /// A zero-time Simulate rewinds each system, inactive ones included, to its start.
        /// Animators are left as they are.
        /// </summary>
        static public void StopParticleSystem(GameObject go)
        {
            if (go != null)
            {
                ParticleSystem[] pss = go.GetComponentsInChildren<ParticleSystem>(true);

                foreach (ParticleSystem ps in pss)
                {
                    ps.Simulate(0f, true);
                }
            }
        }
        static public void PauseParticleSystem(GameObject go)
        {
            if (go != null)
            {
                ParticleSystem[] pss = go.GetComponentsInChildren<ParticleSystem>(true);
                Animator[] anims = go.GetComponentsInChildren<Animator>(true);

                foreach (ParticleSystem ps in pss)
                {
                    ps.Pause(true);
                }
                foreach (Animator anim in anims)
                {
                    anim.speed = 0;
                }
            }
        }
        /// <summary>
        /// Does exactly what PlayParticleSystem does, so a resume restarts any system that had
        /// stopped.
        /// </summary>
        static public void ResumeParticleSystem(GameObject go)
        {
            if (go != null)
            {
                ParticleSystem[] pss = go.GetComponentsInChildren<ParticleSystem>(true);
                Animator[] anims = go.GetComponentsInChildren<Animator>(true);

                foreach (ParticleSystem ps in pss)
                {
                    ps.Play(true);
                }
                foreach (Animator anim in anims)
                {
                    anim.speed = 1;
                }
            }
        }

        /// <summary>
        /// Runs from the last child backward. Destroy is deferred to the end of the frame, so
        /// childCount does not drop during the loop.
        /// </summary>
        static public void RemoveAllChildren (Transform transform)
        {
            if (transform != null) {
                for (int i = transform.childCount - 1; i >= 0; --i) {
                    UnityEngine.Object.Destroy(transform.GetChild(i).gameObject);
                }
            }
        }

        //重置列表到最顶部
        static public void RestGrid (GameObject gridGo)
        {
            // gridGo must have a parent, since the scroll view is looked for on it. The scroll
            // view is reset first, then the grid repositions at once.
            if (gridGo != null) {
                UIScrollView scrollView = gridGo.transform.parent.GetComponent<UIScrollView>();
                if (scrollView) {
                    scrollView.ResetPosition();
                }

                UIGrid grid = gridGo.GetComponent<UIGrid>();
                if (grid) {
                    grid.repositionNow = true;
                    grid.Reposition();
                }
            }
        }

        static public void AddEffectAnchor(GameObject go, int offset)
        {
            EffectUIDepthAnchor.AddAnchor(go, offset);
        }

        /// <summary>
        /// Renders effects one step above the nearest parent panel's sorting order, or at order 100
        /// when there is no panel. This value is written as the sorting order of every renderer,
        /// inactive children included.
        /// </summary>
        static public void SetEffectByGo(GameObject go)
        {
            int order = 100;
            UIPanel panel = go.GetComponentInParent<UIPanel>();
            if (panel)
            {
                order = panel.sortingOrder + 1;
            }
            foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>(true))
            {
                renderer.sortingOrder = order;
            }
        }

        static public void SetEffectOrder(GameObject go, UIWidget widget)
        {
            SetEffectOrder(go, widget, 1);
        }

        /// <summary>
        /// The render queue is offset plus the widget's draw call queue when it has one. Otherwise
        /// it is offset plus the startingRenderQueue of the widget's panel, found directly or by
        /// climbing widget parents. With no widget or no panel it is just offset. For example,
        /// queue 3000 with offset 1 gives 3001.
        /// </summary>
        static public void SetEffectOrder(GameObject go, UIWidget widget, int offset)
        {
            if (go != null)
            {
                UIPanel panel = null;
                int order = offset;
                if (widget != null)
                {
                    if (widget.drawCall != null)
                    {
                        order += widget.drawCall.renderQueue;
                    }
                    else
                    {
                        if (widget.panel != null)
                        {
                            panel = widget.panel;

                        }
                        else
                        {

                            // Climbs through parent widgets until a UIPanel is reached, then stops
                            // by clearing parent.
                            MonoBehaviour parent = widget.parent;
                            while (parent != null)
                            {
                                if (parent is UIWidget)
                                {
                                    parent = ((UIWidget)parent).parent;

                                }
                                else if (parent is UIPanel)
                                {
                                    panel = (UIPanel)parent;
                                    parent = null;
                                }
                            }
                        }
                        if (panel != null)
                        {
                            order += panel.startingRenderQueue;
                        }
                    }
                }
                SetEffectOrder(go, order);
            }
        }
        /// <summary>
        /// offset is written as the absolute renderQueue of the material on every renderer under
        /// go, inactive ones included.
        /// </summary>
        static public void SetEffectOrder(GameObject go, int offset)
        {
            if (go != null)
            {
                Renderer[] renderers = go.GetComponentsInChildren<Renderer>(true);
                if (renderers != null)
                {
                    for (int i = 0; i < renderers.Length; ++i)
                    {
                        if (renderers[i].material != null)
                        {
                            renderers[i].material.renderQueue = offset;
                        }
                    }
                }
            }
        }

        static public GameObject GetUIEffect(string path, Transform parent, UIWidget widget)
        {
            return GetUIEffect(path, parent, widget, 1);
        }

        /// <summary>
        /// Loads from "Effect/UIEffect" under parent. The render order is changed only when a
        /// widget is given.
        /// </summary>
        static public GameObject GetUIEffect(string path, Transform parent, UIWidget widget, int offset)
        {
            GameObject go = Resourcer.Get("Effect/UIEffect", path, parent);
            if (widget != null)
            {
                SetEffectOrder(go, widget, offset);
            }
            return go;
        }


        static public void SetUISpriteName(GameObject spriteGo, string name)
        {
            UISprite sprite = spriteGo.GetComponent<UISprite>();
            if (sprite)
            {
                sprite.spriteName = name;
            }
        }
        #endregion



        static public UICamera GetMainUICamera()
        {
            // Relies on an object existing at "UIRootPrefab/Camera"; the camera component is read
            // from it directly.
            GameObject go = GameObject.Find("UIRootPrefab/Camera");
            return go.GetComponent<UICamera>();
        }

        /// <summary>
        /// Components that are not UIWidgets are skipped. Each widget's depth shifts by
        /// offsetDepth, and a negative value lowers it.
        /// </summary>
        static public void ModifyUIWidgetsDepth(Component[] UIWidgets, int offsetDepth)
        {
            foreach (Component component in UIWidgets)
            {
                if (component is UIWidget)
                {
                    UIWidget UIWidgetInst = component as UIWidget;
                    UIWidgetInst.depth += offsetDepth;
                }
            }
        }

        static public void ChangeKeyboardStatus(bool hideInput)
        {
            TouchScreenKeyboard.hideInput = hideInput;
        }

        static public bool IsFringeScreen()
        {
            return false;
        }
    }
}
