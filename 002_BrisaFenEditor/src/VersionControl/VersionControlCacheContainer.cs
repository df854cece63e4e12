/*
 * Edit-mode component that stores a serialized list of FileInfo records. It forwards Unity's
 * serialization callbacks and its own destruction to Action fields that other code assigns. An
 * unassigned Action makes the matching event a no-op.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

namespace BrisaFen.Editor.VersionControl
{
	[ExecuteInEditMode]
	public class VersionControlCacheContainer : MonoBehaviour, ISerializationCallbackReceiver
	{

		//<<<<----------------------------------------------------=====================================----------------------------------------------------
		#region Members
		//<<<<----------------------------------------------------=====================================----------------------------------------------------

		[SerializeField, HideInInspector]

		public List<BrisaFen.Editor.VersionControl.FileInfo> SerializedCache = new List<BrisaFen.Editor.VersionControl.FileInfo>();
		
		public System.Action OnBeforeSerializeCallback;
		public System.Action OnAfterDeserializeCallback;
		public System.Action OnEditorApplicationQuit;


		/// <summary>
		/// Unity calls this before saving SerializedCache, so a handler that fills the list here
		/// has its current contents written.
		/// </summary>
		public void OnBeforeSerialize()
		{
			if( this.OnBeforeSerializeCallback != null ){
				this.OnBeforeSerializeCallback();
			}
		}

		public void OnAfterDeserialize()
		{
			if( this.OnAfterDeserializeCallback != null ){
				this.OnAfterDeserializeCallback();
			}
		}

		private void OnDestroy()
		{
			if( this.OnEditorApplicationQuit != null ){
				this.OnEditorApplicationQuit();
			}
		}

		#endregion
		
	}
}
