// Stand-in for Unity's engine (UnityEngine): the uGUI components and UnityAction that the files name, and
// UnityException. UIUtil only names the components.
using System;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { }
    public class Image : MonoBehaviour { }
    public class Button : MonoBehaviour { }
}
