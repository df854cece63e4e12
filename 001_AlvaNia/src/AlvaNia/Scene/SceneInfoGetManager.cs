/*
 * Builds Lua-style source text that returns a table, either from a string's characters or from the
 * children of the scene object MounLans.
 */
using UnityEngine;
namespace AlvaNia.Scene {
    public class SceneInfoGetManager {
        public SceneInfoGetManager() {
        }
        /// <summary>
        /// Builds a script table of single characters with 1-based keys: "ab" gives " return
        /// {[1]='a',[2]='b',};". A quote or backslash is escaped with a backslash.
        /// </summary>
        public string StringToArray(string in_str) {
            string out_str = " return {";
            int i = 1;

            foreach (char c in in_str) {
                out_str += "[" + i + "]='" + (c == '\'' || c == '\\' ? "\\" + c : c.ToString()) + "',";
                i++;
            }
            out_str = out_str + "};";

            return out_str;
        }

        /// <summary>
        /// Puts each character on its own line followed by a newline: "ab" gives "a\nb\n", and an
        /// empty input gives an empty string.
        /// </summary>
        public string StringTonString(string in_str) {
            string out_str = string.Empty;
            foreach (char c in in_str) {
                out_str = out_str + c + "\n";
            }

            return out_str;
        }

        /// <summary>
        /// 匹配搬运工表
        /// </summary>
        public string GetMountLangInfos() {
            // Without an object named MounLans this returns "return nil;". Otherwise there is one
            // entry per direct child, keyed from 1, with its world position and MonutLangInfo
            // fields. Every child needs a MonutLangInfo, since its fields are read unchecked.
            string rntstr = "return nil;";
            GameObject go = GameObject.Find("MounLans");
            if (go != null) {
                int i = 1;
                rntstr = "return {";
                foreach (Transform tf in go.transform) {
                    Vector3 pos = tf.position;
                    MonutLangInfo mount = tf.GetComponent<MonutLangInfo>();
                    rntstr += "[" + i + "]={" + "x=" + pos.x + ",y=" + pos.y + ",z=" + pos.z + ",trigger_radius=" + mount.trigger_radius + ",mount_id=" + mount.mount_id + "},";
                    i++;
                }
                rntstr = rntstr + "};";
            }

            return rntstr;
        }

    }
}
