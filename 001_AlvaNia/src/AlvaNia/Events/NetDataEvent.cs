/*
 * Turns a network message into an event that the dispatcher can route. Init sets the type to the
 * command number in hex, converts the MessagePack body into plain arrays and dictionaries, and
 * keeps only the JSON text of that body. The body property parses that text on first access and
 * caches the result. isError and errMsg read an "errMsg" key from the parsed body. The same
 * instance can be filled again with Init after Clear.
 */
using System;
using System.Collections.Generic;
using MsgPack;
using AlvaNia.Json;

namespace AlvaNia.Events
{
    public class NetDataEvent : Event
    {
        private JsonData _body;
        private int _stamp;
        private int _cmd;

        public string body_str = string.Empty;

        public NetDataEvent() { }

        public NetDataEvent Init(int cmd, int stamp, byte[] body)
        {
            // "X4" gives uppercase hex padded to four digits, e.g. 26 becomes "001A"; values above
            // 0xFFFF give more digits.
            this.type = cmd.ToString("X4");
            this._cmd = cmd;
            this._stamp = stamp;
            if (body == null)
            {
                // A missing body becomes an empty JSON object, so body parses to an object with no
                // keys.
                this.body_str = "{}";
                this._body = null;
            }
            else
            {
                MessagePackObject obj = MsgPackSerializeHelp.Deserialize<MessagePackObject>(body);
                // `as` yields null when the top-level value is not a map.
                Dictionary<string, object> dict = Convert(obj) as Dictionary<string, object>;
                this.body_str = JsonMapper.ToJson(dict);
                // Clearing the cache makes body re-parse the new string when an instance is
                // reused.
                this._body = null;
            }


            return this;
        }

        public int cmd
        {
            get
            {
                return _cmd;
            }
        }

        public int stamp
        {
            get
            {
                return _stamp;
            }
        }

        public JsonData body
        {
            get 
            {
                if (_body == null)
                    _body = JsonData.ToJsonObject(body_str);
                return _body;
            }
        }

        public bool isError
        {
            get
            {
                // Reading body first triggers the lazy parse before _body is used.
                return body != null ? _body.HasKey("errMsg") : false;
            }
        }

        public string errMsg
        {
            get { return isError ? _body["errMsg"].ToString() : null; }
        }


        /// <summary>
        /// Recursively maps lists to object[] and maps to string-keyed dictionaries, using each
        /// key's ToString(). Two keys with the same text make Add throw. Other values fall through
        /// to ToObject.
        /// </summary>
        public object Convert(MessagePackObject ob)
        {
            if (ob.IsArray || ob.IsList)
            {
                var list = ob.AsList();
                object[] array = new object[list.Count];
                for (int i = 0; i < list.Count; ++i)
                {
                    array[i] = Convert(list[i]);
                }
                return array;
            }
            else if (ob.IsMap || ob.IsDictionary)
            {
                var dict = ob.AsDictionary();
                Dictionary<string, object> temp = new Dictionary<string, object>();
                foreach (KeyValuePair<MessagePackObject, MessagePackObject> pair in dict)
                {
                    temp.Add(pair.Key.ToString(), Convert(pair.Value));
                }
                return temp;
            }
            //解决MessagePack库的Nil对象无法转换成object问题
            return ob.ToObject();
        }

        public override void Clear()
        {
            base.Clear();
            this._body = null;
            this.body_str = null;
        }
    }
}
