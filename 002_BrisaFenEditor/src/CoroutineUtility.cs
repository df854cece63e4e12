/*
 * Provides one shared CoroutineUtility component. GetContainer returns the cached instance. When
 * that instance is missing or destroyed, it reuses any live instance found among all loaded
 * objects, hidden ones included. Only when none exists does it create a new hidden GameObject to
 * hold one.
 */
using UnityEngine;

namespace BrisaFen.Editor
{
    public class CoroutineUtility : MonoBehaviour
    {
        private static CoroutineUtility _container;

        //=============================================================================================================

        public static CoroutineUtility GetContainer()
        {
            // Unity's bool test is false for a destroyed object too, so a destroyed container is
            // replaced.
            if (!CoroutineUtility._container)
            {
                CoroutineUtility._container = System.Array.Find(
                    Resources.FindObjectsOfTypeAll<CoroutineUtility>(),
                    delegate (CoroutineUtility c)
                    {
                        // Unity's overloaded != also treats destroyed instances as null, so they
                        // are skipped here.
                        return c != null;
                    }
                );

                // Array.Find returns a real null when no element matches, and ReferenceEquals
                // tests for exactly that.
                if (object.ReferenceEquals(CoroutineUtility._container, null))
                {
                    GameObject obj = new GameObject("CoroutineUtility");
                    CoroutineUtility._container = obj.AddComponent<CoroutineUtility>();

                    // Make sure GC won't catch our object
                    obj.hideFlags = HideFlags.HideAndDontSave;
                }
            }

            return (CoroutineUtility._container);
        }

    }
}
