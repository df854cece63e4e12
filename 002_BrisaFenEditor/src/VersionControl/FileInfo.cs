/*
 * Keeps version-control state for one asset path: the path with forward slashes, a name and
 * directory derived from it, two StatusInfo records (Status and MetaStatus), lock details and a
 * sync timestamp. Status words arrive as strings and are lowercased and mapped to enums through
 * static tables. StatusInfo holds working-copy and repository status and ranks several statuses by
 * fixed priority lists. FileExtensionInfo maps a path's extension to a Unity type. Name and
 * Directory are only settled after ValidateFileName and ValidateDirectory run; the one-argument
 * constructor calls both.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace BrisaFen.Editor.VersionControl
{
	[Serializable]
	public class FileInfo
	{
		//<<<<----------------------------------------------------=====================================----------------------------------------------------
		#region Members
		//<<<<----------------------------------------------------=====================================----------------------------------------------------

		private static Dictionary<string, FileStatus> _statusLookup = new Dictionary<string, FileStatus>() {
			{ "normal", FileStatus.Normal },
			{ "added", FileStatus.Added },
			{ "conflicted", FileStatus.Conflicted },
			{ "deleted", FileStatus.Deleted },
			{ "ignored", FileStatus.Ignored },
			{ "modified", FileStatus.Modified },
			{ "replaced", FileStatus.Replaced },
			{ "unversioned", FileStatus.Unversioned },
			{ "missing", FileStatus.Missing },
			{ "external", FileStatus.External },
			{ "incomplete", FileStatus.Incomplete },
			{ "merged", FileStatus.Merged },
			{ "obstructed", FileStatus.Obstructed },
			{ "none", FileStatus.Unknown },
		};
		/// <summary>
		/// Works like the file table, but here "none" maps to PropertyStatus.None, while the file
		/// table maps "none" to FileStatus.Unknown.
		/// </summary>
		private static Dictionary<string, PropertyStatus> _propertyStatusLookup = new Dictionary<string, PropertyStatus>() {
			{ "normal", PropertyStatus.Normal },
			{ "none", PropertyStatus.None },
			{ "conflicted", PropertyStatus.Conflicted },
			{ "modified", PropertyStatus.Modified },
		};
		/// <summary>
		/// Statuses that count as versioned. Unknown, Unversioned, Deleted and Ignored are left
		/// out, so GetIsUnderVersionControl is false for them.
		/// </summary>
		private static FileStatus[] _underVersionControlLookup = new FileStatus[]{
			FileStatus.Added,
			FileStatus.Conflicted,
			FileStatus.External,
			FileStatus.Incomplete,
			FileStatus.Merged,
			FileStatus.Modified,
			FileStatus.Normal,
			FileStatus.Obstructed,
			FileStatus.Replaced,
			FileStatus.Missing
		};

		/// <summary>
		/// The input is lowercased before lookup, so "Modified" and "MODIFIED" both give
		/// FileStatus.Modified and true. An unmatched word returns false with status at its
		/// default, Normal (value 0). A null value throws at ToLower.
		/// </summary>
		public static bool TryParseStatus(string value, out FileStatus status)
		{
			return _statusLookup.TryGetValue(value.ToLower(), out status);
		}

		/// <summary>
		/// Same lookup for property status. An unmatched word yields false and None, the enum's
		/// zero value.
		/// </summary>
		public static bool TryParsePropertyStatus(string value, out PropertyStatus status)
		{
			return _propertyStatusLookup.TryGetValue(value.ToLower(), out status);
		}

		/// <summary>
		/// Unknown is -1 and the rest count up from Normal = 0. Ranking and versioned checks use
		/// the static arrays, not these numbers.
		/// </summary>
		public enum FileStatus
		{
			Unknown = -1,
			Normal,
			Unversioned,
			Added,
			Missing,
			Deleted,
			Conflicted,
			Modified,
			Ignored,
			External,
			Replaced,
			Incomplete,
			Merged,
			Obstructed
		}

		/// <summary>
		/// None is 0, so a PropertyStatus that was never assigned reads as None.
		/// </summary>
		public enum PropertyStatus
		{
			Unknown = -1,
			None,
			Normal,
			Conflicted,
			Modified
		}

		/// <summary>
		/// Both StatusInfo records start as Unknown. GetIsUnderVersionControl and GetIsIgnored read
		/// Status by default and MetaStatus when checkMetaFile is true.
		/// </summary>
		public StatusInfo Status;
		public StatusInfo MetaStatus;
		public LockInfo Lock;

		/// <summary>
		/// Local time from DateTime.Now, set at construction and refreshed only by Sync.
		/// </summary>
		public DateTime TimeOfLastSync{
			get;
			private set;
		}

		/// <summary>
		/// Empty until SetGUID is called.
		/// </summary>
		public string Guid {
			get;
			private set;
		}
			
		public string Path {
			get;
			private set;
		}

		/// <summary>
		/// Null until ValidateDirectory runs; the two-argument constructor never calls it.
		/// </summary>
		public string Directory {
			get;
			private set;
		}
			
		public string Name {
			get;
			private set;
		}

		/// <summary>
		/// Once set, later Validate calls return at once unless force is true.
		/// </summary>
		private bool _fileNameIsValidated = false;
		private bool _directoryIsValidated = false;

		/// <summary>
		/// Returns object, so GetAllProperties casts each result to T; a result of the wrong type
		/// throws InvalidCastException.
		/// </summary>
		public delegate object GetPropertyCallback(FileInfo file);

		/// <summary>
		/// Collects each file's Path in input order.
		/// </summary>
		public static string[] GetAllPaths(FileInfo[] files)
		{
			return GetAllProperties<string>(files, (file) => {
				return file.Path;
			});
		}

		public static T[] GetAllProperties<T>(FileInfo[] files, GetPropertyCallback callback)
		{
			// Null or empty input gives null, not a zero-length array, so callers must check for
			// null.
			if( files == null || files.Length == 0 ){
				return null;
			}
			
			// One slot per file, filled in the same order as files.
			T[] r = new T[files.Length];
			
			for(int i = 0; i < r.Length; ++i) {
				r[i] = (T)callback(files[i]);
			}
			
			return r;
		}
			
		/// <summary>
		/// Normalises the path, derives Name and runs both validations, so Name and Directory are
		/// ready on return.
		/// </summary>
		public FileInfo(string assetPath)
		{

			this.TimeOfLastSync = System.DateTime.Now;

			this.Guid = string.Empty;
			// Backslashes become forward slashes, so Assets\Art\tree.png becomes
			// Assets/Art/tree.png. assetPath must be non-null because Replace runs before any
			// check.
			this.Path = assetPath.Replace('\\', '/');
			// Provisional name with the extension dropped, e.g. tree for Assets/Art/tree.png.
			// ValidateFileName may replace it after checking the disk.
			this.Name =  string.IsNullOrEmpty(assetPath) ? string.Empty : System.IO.Path.GetFileNameWithoutExtension(assetPath);
			this.Lock = new LockInfo();
			this.Status = new StatusInfo();
			this.MetaStatus = new StatusInfo();

			this.ValidateFileName();
			this.ValidateDirectory();

		}

		/// <summary>
		/// Same setup as the first constructor, but validation runs only when asked, and Directory
		/// is never set here.
		/// </summary>
		public FileInfo(string assetPath, bool validate)
		{
			
			this.TimeOfLastSync = System.DateTime.Now;

			this.Guid = string.Empty;
			this.Path = assetPath.Replace('\\', '/');
			this.Name =  string.IsNullOrEmpty(assetPath) ? string.Empty : System.IO.Path.GetFileNameWithoutExtension(assetPath);
			this.Lock = new LockInfo();
			this.Status = new StatusInfo();
			this.MetaStatus = new StatusInfo();

			// Leaving validate false skips the disk checks in ValidateFileName.
			if( validate ){
				this.ValidateFileName();
			}

		}

		/// <summary>
		/// Sets Directory from Path once; force makes it run again.
		/// </summary>
		public void ValidateDirectory(bool force = false)
		{
			if( _directoryIsValidated == true && force == false ){
				return;
			}
			
			// The flag is set before the empty-path exit, so an empty Path also counts as
			// validated.
			_directoryIsValidated = true;
			
			if( string.IsNullOrEmpty(this.Path) ){
				this.Directory = string.Empty;
				return;
			}
			
			// GetDirectoryName keeps what comes before the last separator; for a bare name such as
			// tree.png it returns an empty string.
			this.Directory = System.IO.Path.GetDirectoryName(this.Path);
		}

		/// <summary>
		/// Refines Name by asking the file system what Path is. A relative Path is resolved against
		/// the process's current directory.
		/// </summary>
		public void ValidateFileName(bool force = false)
		{
			if( _fileNameIsValidated == true && force == false ){
				return;
			}
			
			// When Path is neither an existing file nor an existing folder, the name from the
			// constructor is kept.
			if( System.IO.File.Exists(this.Path) || System.IO.Directory.Exists(this.Path) ){
				
				FileAttributes fa = File.GetAttributes(this.Path);
				
				// Folders keep their whole last segment, so Assets/Plugins.old stays Plugins.old,
				// while files drop the extension.
				if( (fa & FileAttributes.Directory) == FileAttributes.Directory ){
					this.Name = System.IO.Path.GetFileName(this.Path);
				}else{
					this.Name = System.IO.Path.GetFileNameWithoutExtension(this.Path);
				}
				
			}
			
			// Set even when nothing was found on disk, so a later unforced call will not retry.
			_fileNameIsValidated = true;
		}

		public void SetGUID(string guid)
		{
			this.Guid = guid;
		}

		/// <summary>
		/// Only refreshes the timestamp; no status is read again.
		/// </summary>
		public void Sync()
		{
			this.TimeOfLastSync = System.DateTime.Now;
		}

		public bool GetIsUnderVersionControl()
		{
			return this.GetIsUnderVersionControl(false);
		}
		
		/// <summary>
		/// True when the chosen record's WorkingCopy is in the versioned list. A fresh FileInfo
		/// answers false because both records start as Unknown.
		/// </summary>
		public bool GetIsUnderVersionControl(bool checkMetaFile)
		{
			if( checkMetaFile == false ){
				return _underVersionControlLookup.Contains(this.Status.WorkingCopy);
			}
			return _underVersionControlLookup.Contains(this.MetaStatus.WorkingCopy);
		}
		
		public bool GetIsIgnored()
		{
			return this.GetIsIgnored(false);
		}

		/// <summary>
		/// Only an exact Ignored working-copy status counts; the repository status is not looked
		/// at.
		/// </summary>
		public bool GetIsIgnored(bool checkMetaFile)
		{
			if( checkMetaFile == false ){
				return this.Status.WorkingCopy == FileStatus.Ignored;
			}
			return this.MetaStatus.WorkingCopy == FileStatus.Ignored;
		}

		public override string ToString()
		{
			// Lock, Status and MetaStatus are public fields, so if a caller sets one to null, this
			// throws.
			return string.Format("FileInfo [GUID: {0}, Name: {1}, Path: {2}, Lock{3}, Status: {4}, MetaStatus: {5}", this.Guid, this.Name, this.Path, this.Lock.ToString(), this.Status.ToString(), this.MetaStatus.ToString());
		}

		/// <summary>
		/// Holds working-copy and repository status, revision, property status and two flags for
		/// one path. Its static helpers pick the most important of several statuses.
		/// </summary>
		[Serializable]
		public class StatusInfo{

			/// <summary>
			/// Earlier entries outrank later ones. Missing and External are not listed.
			/// </summary>
			private static FileStatus[] _statusPriority = new FileStatus[]{
				FileStatus.Conflicted,
				FileStatus.Incomplete,
				FileStatus.Added,
				FileStatus.Deleted,
				FileStatus.Modified,
				FileStatus.Merged,
				FileStatus.Obstructed,
				FileStatus.Replaced,
				FileStatus.Normal,
				FileStatus.Ignored,
				FileStatus.Unversioned,
				FileStatus.Unknown
			};
			
			/// <summary>
			/// Lists every PropertyStatus member, so each one has a rank.
			/// </summary>
			private static PropertyStatus[] _propertyStatusPriority = new PropertyStatus[]{
				PropertyStatus.Conflicted,
				PropertyStatus.Modified,
				PropertyStatus.Normal,
				PropertyStatus.None,
				PropertyStatus.Unknown
			};

			/// <summary>
			/// Changes only through the SetIsOutOfDate overloads; Set leaves it as it was.
			/// </summary>
			public bool IsOutOfDate{
				get;
				private set;
			}

			public bool IsExternal{
				get;
				private set;
			}

			public FileStatus WorkingCopy{
				get;
				private set;
			}

			/// <summary>
			/// Unknown until the two- or three-argument Set overload supplies it.
			/// </summary>
			public FileStatus Repository{
				get;
				private set;
			}

			public PropertyStatus Properties
			{
				get;
				private set;
			}

			/// <summary>
			/// -1 means no revision has been set.
			/// </summary>
			public int Revision{
				get;
				private set;
			}
			
			//<<<<------------------------------------------------=================================================----------------------------------------------------
			#region Class Methods
			//<<<<------------------------------------------------=================================================----------------------------------------------------
			
			public static FileStatus GetPriorityStatus(params FileStatus[] status)
			{
				// A params call with no arguments, or an explicit null array, throws
				// ArgumentException.
				if( status == null || status.Length == 0 ){
					throw new System.ArgumentException();
				}
				
				// Copied into a List so IndexOf can give each status its rank.
				List<FileStatus> priority = _statusPriority.ToList<FileStatus>();
				FileStatus mostImportant = status[0];
				// Starts from the first argument, so ties keep the earliest one passed.
				int mostImportantIndex = priority.IndexOf(status[0]);
				
				for(int i = 0; i < status.Length; i++){
					
					int index = priority.IndexOf(status[i]);
					
					// A strictly lower index wins. Example: (Normal, Modified, Conflicted) ranks
					// 8, 4, 0 and returns Conflicted. Missing and External get index -1, which
					// beats every listed status, and once the current pick has -1 nothing replaces
					// it.
					if( index < mostImportantIndex ){
						mostImportantIndex = index;
						mostImportant = status[i];
					}
				}
				
				return mostImportant;
			}
			
			/// <summary>
			/// Same ranking as the FileStatus overload, with every member listed; e.g. (None,
			/// Modified) ranks 3 and 1 and returns Modified.
			/// </summary>
			public static PropertyStatus GetPriorityStatus(params PropertyStatus[] status)
			{
				if( status == null || status.Length == 0 ){
					throw new System.ArgumentException();
				}
				
				List<PropertyStatus> priority = _propertyStatusPriority.ToList<PropertyStatus>();
				PropertyStatus mostImportant = status[0];
				int mostImportantIndex = priority.IndexOf(status[0]);
				
				for(int i = 0; i < status.Length; i++){
					
					int index = priority.IndexOf(status[i]);
					
					if( index < mostImportantIndex ){
						mostImportantIndex = index;
						mostImportant = status[i];
					}
				}
				
				return mostImportant;
			}

			/// <summary>
			/// Normal, Modified and Conflicted map to the same-named FileStatus. None, Unknown and
			/// any out-of-range value become FileStatus.Unknown.
			/// </summary>
			public static FileStatus PropertyToFileStatus(PropertyStatus status)
			{
				switch (status) {
					case PropertyStatus.Normal: {
						return FileStatus.Normal;
					}
					case PropertyStatus.Modified: {
						return FileStatus.Modified;
					}
					case PropertyStatus.Conflicted: {
						return FileStatus.Conflicted;
					}
					case PropertyStatus.Unknown: {
						return FileStatus.Unknown;
					}
					case PropertyStatus.None: {
						return FileStatus.Unknown;
					}
					default: { return FileStatus.Unknown; }
				}
			}
			
			#endregion
			
			
			//<<<<------------------------------------------------=================================================----------------------------------------------------
			#region Constructor
			//<<<<------------------------------------------------=================================================----------------------------------------------------
			
			public StatusInfo(){
				
				// Properties is not assigned here, so it starts as None, the enum's zero value.
				this.WorkingCopy = FileStatus.Unknown;
				this.Repository = FileStatus.Unknown;
				this.Revision = -1;
				this.IsOutOfDate = false;
				this.IsExternal = false;
				
			}
			
			#endregion
			
			
			//<<<<------------------------------------------------=================================================----------------------------------------------------
			#region Methods
			//<<<<------------------------------------------------=================================================----------------------------------------------------
			
			public void Set(FileStatus wc)
			{
				this.WorkingCopy = wc;
			}

			/// <summary>
			/// Each Set overload overwrites only the values it takes; the others keep their earlier
			/// values.
			/// </summary>
			public void Set(FileStatus wc, FileStatus repo)
			{
				this.WorkingCopy = wc;
				this.Repository = repo;
			}

			public void Set(FileStatus wc, FileStatus repo, int revision)
			{
				this.WorkingCopy = wc;
				this.Repository = repo;
				this.Revision = revision;
			}

			public void SetPropertyStatus(PropertyStatus status)
			{
				this.Properties = status;
			}

			public void SetIsExternal(bool isExternal)
			{
				this.IsExternal = isExternal;
			}
			
			public void SetIsOutOfDate()
			{
				// True only when Repository is known and differs from WorkingCopy. For example,
				// Normal against Modified gives true, and anything against Unknown gives false. It
				// reads the current values, so call it after Set.
				this.IsOutOfDate = !(this.WorkingCopy == this.Repository) && !(this.Repository == FileStatus.Unknown);
			}

			public void SetIsOutOfDate(bool isOutOfDate)
			{
				this.IsOutOfDate = isOutOfDate;
			}
			
			public override string ToString()
			{
				return string.Format("[working copy: {0}, repository: {1}, properties: {2}, revision: {3}]", this.WorkingCopy.ToString(), this.Repository.ToString(), this.Properties.ToString(), this.Revision);
			}
			
			#endregion
		}

		/// <summary>
		/// Looks up a Unity type from a path's extension. The extension keeps its leading dot,
		/// which matches the table's keys.
		/// </summary>
		public class FileExtensionInfo
		{

			//<<<<------------------------------------------------=================================================----------------------------------------------------
			#region Members
			//<<<<------------------------------------------------=================================================----------------------------------------------------
			
			private static Dictionary<string, System.Type> ExtensionTypeLookup = new Dictionary<string, System.Type>() {
				{ ".cs", typeof(BrisaFen.Editor.VersionControl.MonoScript) },
				{ ".js", typeof(BrisaFen.Editor.VersionControl.MonoScript) },
				
				{ ".shader", typeof(Shader) },
				{ ".compute", typeof(ComputeShader) },
				{ ".anim", typeof(AnimationClip) },
				{ ".overridecontroller", typeof(AnimatorOverrideController) },
				{ ".mask", typeof(Avatar) },
				{ ".cubemap", typeof(Cubemap) },
				{ ".flare", typeof(Flare) },
				{ ".fontsettings", typeof(Font) },
				{ ".guiskin", typeof(GUISkin) },
				{ ".mat", typeof(Material) },
				{ ".physicsmaterial", typeof(PhysicMaterial) },
				{ ".physicsmaterial2d", typeof(PhysicsMaterial2D) },
				{ ".prefab", typeof(object) },
				{ ".rendertexture", typeof(RenderTexture) },
				
				{ ".fbx", typeof(GameObject) },
				{ ".obj", typeof(GameObject) },
				{ ".dae", typeof(GameObject) },
				{ ".3ds", typeof(GameObject) },
				{ ".dxf", typeof(GameObject) },
				{ ".max", typeof(GameObject) },
				{ ".ma", typeof(GameObject) },
				{ ".mb", typeof(GameObject) },
				{ ".c4d", typeof(GameObject) },
				{ ".jas", typeof(GameObject) },
				{ ".lxo", typeof(GameObject) },
				{ ".blend", typeof(GameObject) },

				{ ".mp3", typeof(AudioClip) },
				{ ".wav", typeof(AudioClip) },
				{ ".ogg", typeof(AudioClip) },
				{ ".aif", typeof(AudioClip) },
				{ ".aiff", typeof(AudioClip) },
				{ ".mod", typeof(AudioClip) },
				{ ".it", typeof(AudioClip) },
				{ ".s3m", typeof(AudioClip) },
				{ ".xm", typeof(AudioClip) },
				
				{ ".psd", typeof(Texture) },
				{ ".tiff", typeof(Texture) },
				{ ".jpg", typeof(Texture) },
				{ ".tga", typeof(Texture) },
				{ ".png", typeof(Texture) },
				{ ".gif", typeof(Texture) },
				{ ".bmp", typeof(Texture) },
				{ ".iff", typeof(Texture) },
				{ ".pict", typeof(Texture) },
				
				{ ".meta", null },
				{ ".asset", typeof(ScriptableObject) },
				{ ".unity", typeof(BrisaFen.Editor.VersionControl.DefaultAsset) },
			};

			public string Extension {
				get;
				private set;
			}
			#endregion
			
			
			//<<<<------------------------------------------------=================================================----------------------------------------------------
			#region Constructor
			//<<<<------------------------------------------------=================================================----------------------------------------------------
			
			public FileExtensionInfo(string path)
			{
				// A null or empty path gives an empty Extension, and so does a path with no dot in
				// its file name.
				this.Extension = !string.IsNullOrEmpty(path) ? System.IO.Path.GetExtension(path) : string.Empty;
			}
			
			public FileExtensionInfo(FileInfo file)
			{
				// Same rule applied to a FileInfo's Path; a null file also gives an empty
				// Extension.
				this.Extension = (file != null) ? !string.IsNullOrEmpty(file.Path) ? System.IO.Path.GetExtension(file.Path) : string.Empty : string.Empty;
			}
			
			#endregion
			
			
			//<<<<------------------------------------------------=================================================----------------------------------------------------
			#region Methods
			//<<<<------------------------------------------------=================================================----------------------------------------------------
			
			public System.Type CastExtensionToType()
			{
				// An empty Extension returns null without a lookup.
				if( string.IsNullOrEmpty(this.Extension) ){
					return null;
				}

				System.Type type = null;

				// The extension is lowercased first, so .PNG finds Texture. .meta is stored with a
				// null type, so it returns null just like an unknown extension, while .prefab
				// returns typeof(object).
				if( ExtensionTypeLookup.TryGetValue(this.Extension.ToLower(), out type) ){
					return type;
				}

				return null;
			}
			
			#endregion
			
		}
		
		//<<<<------------------------------------------------=================================================----------------------------------------------------
		#region Class
		//<<<<------------------------------------------------=================================================----------------------------------------------------
		
		[Serializable]
		public class LockInfo{
			
			///***********************************************************************
			///
			/// <summary>
			/// The asset is currently locked and cannot be committed by others.
			/// </summary>
			///
			///***********************************************************************
			
			public bool IsLocked {
				get;
				private set;
			}
			
			///***********************************************************************
			///
			/// <summary>
			/// The asset was locked by the current user.
			/// </summary>
			///
			///***********************************************************************

			public bool IsLockOwner {
				get;
				private set;
			}
			
			///***********************************************************************
			///
			/// <summary>
			/// If locked, the username of the developer who owns the lock.
			/// </summary>
			///
			///***********************************************************************

			public string Owner {
				get;
				private set;
			}
			
			///***********************************************************************
			///
			/// <summary>
			/// The token id needed to unlock the asset.
			/// </summary>
			///
			///***********************************************************************

			public string Token {
				get;
				private set;
			}
			
			//<<<<---------------------------------------------------------=======================----------------------------------------------------
			#region Constructors
			//<<<<---------------------------------------------------------=======================----------------------------------------------------
			
			public LockInfo(){
				
				// Owner and Token start as empty strings rather than null.
				this.IsLocked = false;
				this.IsLockOwner = false;
				this.Owner = string.Empty;
				this.Token = string.Empty;
				
			}
			
			///***********************************************************************
			///
			/// <remarks>
			/// IsLockOwner is true when a token is given.
			/// </remarks>
			///
			/// <param name="isLocked" type="System.Boolean"></param>
			/// <param name="owner" type="System.String"></param>
			/// <param name="token" type="System.String"></param>
			///
			///***********************************************************************
			
			public LockInfo(bool isLocked, string owner, string token){
				
				this.IsLocked = isLocked;
				// Null and empty tokens both leave IsLockOwner false; isLocked is taken as given,
				// not derived from owner or token.
				this.IsLockOwner = !string.IsNullOrEmpty(token);
				this.Owner = owner;
				this.Token = token;
				
			}
			
			///***********************************************************************
			///
			/// <param name="isLocked" type="System.Boolean"></param>
			/// <param name="isLockOwner" type="System.Boolean"></param>
			/// <param name="owner" type="System.String"></param>
			/// <param name="token" type="System.String"></param>
			///
			///***********************************************************************
			
			public LockInfo(bool isLocked, bool isLockOwner, string owner, string token){
				
				// Unlike the three-argument form, IsLockOwner is taken as passed and need not
				// match the token.
				this.IsLocked = isLocked;
				this.IsLockOwner = isLockOwner;
				this.Owner = owner;
				this.Token = token;
				
			}
			
			#endregion
			
			//<<<<---------------------------------------------------------=======================----------------------------------------------------
			#region Methods
			//<<<<---------------------------------------------------------=======================----------------------------------------------------
			
			///***********************************************************************
			///
			/// <returns>
			/// The string.
			/// </returns>
			///
			///***********************************************************************
			
			public override string ToString(){
				
				// IsLockOwner is not part of the text.
				return string.Format("[Locked: {0}, Owner: {1}, Token: {2}]", this.IsLocked, this.Owner, this.Token);
				
			}
			
			#endregion
			
		}
		
		#endregion

		#endregion

	}
}
