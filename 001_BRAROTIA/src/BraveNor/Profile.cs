using System;
using System.Runtime.Serialization;

namespace BRAROTIA.BraveNor
{
	/// <summary>
	/// Profile serialized as a DataContract, so the upper-case DataMember names form the stored
	/// format and renaming one drops that setting on load.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Profile
	{
		#region Permission and default Access

		/// <summary>
		/// These three masks are not serialized; they are rebuilt from the bool properties on every
		/// read, so the bools are the real stored state.
		/// </summary>
		ClientAccessPermissions _defaultPermissions;
		ClientAccessPermissions _permissionsHigh;
		ClientAccessPermissions _permissionsToConfirm;

		[DataMember(Name = "ENABLED")]
		public bool Enabled
		{
			get
			{
				return this._enabled;
			}
			set
			{
				this._enabled = value;
			}
		}

		/// <summary>
		/// Spreads the three masks into their bool properties, one flag per bool; NewConnection and
		/// IOState exist only in the confirm mask.
		/// </summary>
		void SetValues()
		{
			//Default------------------------------------------------------------------
			this.DefaultKeyboard = (_defaultPermissions & ClientAccessPermissions.Keyboard) > 0;
			this.DefaultMouse = (_defaultPermissions & ClientAccessPermissions.Mouse) > 0;
			this.DefaultTouch = (_defaultPermissions & ClientAccessPermissions.Touch) > 0;
			this.DefaultIODownload = (_defaultPermissions & ClientAccessPermissions.IODownload) > 0;
			this.DefaultIOUpload = (_defaultPermissions & ClientAccessPermissions.IOUpload) > 0;
			this.DefaultIOList = (_defaultPermissions & ClientAccessPermissions.IOList) > 0;
			this.DefaultGetClipboard = (_defaultPermissions & ClientAccessPermissions.GetClipboard) > 0;
			this.DefaultSetClipboard = (_defaultPermissions & ClientAccessPermissions.SetClipboard) > 0;

			//High access-------------------------------------------------------------
			this.HighKeyboard = (_permissionsHigh & ClientAccessPermissions.Keyboard) > 0;
			this.HighMouse = (_permissionsHigh & ClientAccessPermissions.Mouse) > 0;
			this.HighTouch = (_permissionsHigh & ClientAccessPermissions.Touch) > 0;
			this.HighIODownload = (_permissionsHigh & ClientAccessPermissions.IODownload) > 0;
			this.HighIOUpload = (_permissionsHigh & ClientAccessPermissions.IOUpload) > 0;
			this.HighIOList = (_permissionsHigh & ClientAccessPermissions.IOList) > 0;
			this.HighGetClipboard = (_permissionsHigh & ClientAccessPermissions.GetClipboard) > 0;
			this.HighSetClipboard = (_permissionsHigh & ClientAccessPermissions.SetClipboard) > 0;

			//Confirm access-----------------------------------------------------------
			this.ConfirmKeyboard = (_permissionsToConfirm & ClientAccessPermissions.Keyboard) > 0;
			this.ConfirmMouse = (_permissionsToConfirm & ClientAccessPermissions.Mouse) > 0;
			this.ConfirmTouch = (_permissionsToConfirm & ClientAccessPermissions.Touch) > 0;
			this.ConfirmIODownload = (_permissionsToConfirm & ClientAccessPermissions.IODownload) > 0;
			this.ConfirmIOUpload = (_permissionsToConfirm & ClientAccessPermissions.IOUpload) > 0;
			this.ConfirmIOList = (_permissionsToConfirm & ClientAccessPermissions.IOList) > 0;
			this.ConfirmGetClipboard = (_permissionsToConfirm & ClientAccessPermissions.GetClipboard) > 0;
			this.ConfirmSetClipboard = (_permissionsToConfirm & ClientAccessPermissions.SetClipboard) > 0;
			this.ConfirmNewConnection = (_permissionsToConfirm & ClientAccessPermissions.NewConnection) > 0;
			this.ConfirmIOState = (_permissionsToConfirm & ClientAccessPermissions.IOState) > 0;			
		}

		/// <summary>
		/// Rebuilds all three masks from the bools, starting from None so cleared bools drop their
		/// flag. Example: only DefaultKeyboard and DefaultMouse true gives Keyboard | Mouse.
		/// </summary>
		void GetValues()
		{
			_defaultPermissions = ClientAccessPermissions.None;
			_permissionsToConfirm = ClientAccessPermissions.None;
			_permissionsHigh = ClientAccessPermissions.None;

			//Default------------------------------------------------------------------
			_defaultPermissions |= this.DefaultKeyboard ? ClientAccessPermissions.Keyboard : 0;
			_defaultPermissions |= this.DefaultMouse ? ClientAccessPermissions.Mouse : 0;
			_defaultPermissions |= this.DefaultTouch ? ClientAccessPermissions.Touch : 0;
			_defaultPermissions |= this.DefaultIODownload ? ClientAccessPermissions.IODownload : 0;
			_defaultPermissions |= this.DefaultIOUpload ? ClientAccessPermissions.IOUpload : 0;
			_defaultPermissions |= this.DefaultIOList ? ClientAccessPermissions.IOList : 0;
			_defaultPermissions |= this.DefaultGetClipboard ? ClientAccessPermissions.GetClipboard : 0;
			_defaultPermissions |= this.DefaultSetClipboard ? ClientAccessPermissions.SetClipboard : 0;

			//High access-------------------------------------------------------------
			_permissionsHigh |= this.HighKeyboard ? ClientAccessPermissions.Keyboard : 0;
			_permissionsHigh |= this.HighMouse ? ClientAccessPermissions.Mouse : 0;
			_permissionsHigh |= this.HighTouch ? ClientAccessPermissions.Touch : 0;
			_permissionsHigh |= this.HighIODownload ? ClientAccessPermissions.IODownload : 0;
			_permissionsHigh |= this.HighIOUpload ? ClientAccessPermissions.IOUpload : 0;
			_permissionsHigh |= this.HighIOList ? ClientAccessPermissions.IOList : 0;
			_permissionsHigh |= this.HighGetClipboard ? ClientAccessPermissions.GetClipboard : 0;
			_permissionsHigh |= this.HighSetClipboard ? ClientAccessPermissions.SetClipboard : 0;

			//Confirm access-----------------------------------------------------------
			_permissionsToConfirm |= this.ConfirmKeyboard ? ClientAccessPermissions.Keyboard : 0;
			_permissionsToConfirm |= this.ConfirmMouse ? ClientAccessPermissions.Mouse : 0;
			_permissionsToConfirm |= this.ConfirmTouch ? ClientAccessPermissions.Touch : 0;
			_permissionsToConfirm |= this.ConfirmIODownload ? ClientAccessPermissions.IODownload : 0;
			_permissionsToConfirm |= this.ConfirmIOUpload ? ClientAccessPermissions.IOUpload : 0;
			_permissionsToConfirm |= this.ConfirmIOList ? ClientAccessPermissions.IOList : 0;
			_permissionsToConfirm |= this.ConfirmSetClipboard ? ClientAccessPermissions.SetClipboard : 0;
			_permissionsToConfirm |= this.ConfirmGetClipboard ? ClientAccessPermissions.GetClipboard : 0;
			_permissionsToConfirm |= this.ConfirmNewConnection ? ClientAccessPermissions.NewConnection : 0;
			_permissionsToConfirm |= this.ConfirmIOState ? ClientAccessPermissions.IOState : 0;		
		}
		
		/// <summary>
		/// Default permission for new sessions
		/// </summary>
		public ClientAccessPermissions DefaultPermissions
		{
			get
			{
				// Getter recomputes from the bools first, so any earlier change to a single bool
				// property shows up here.
				this.GetValues();
				return this._defaultPermissions;
			}
			set
			{
				// Setting one mask calls SetValues, which rewrites the bools for all three masks
				// from the fields; GetValues first brings the fields up to date with the bools, so
				// the other two masks keep their values, including bools changed directly.
				this.GetValues();
				this._defaultPermissions = value;
				this.SetValues();
			}
		}

		/// <summary>
		/// High permission for new sessions
		/// </summary>
		public ClientAccessPermissions PermissionsHigh
		{
			get
			{
				this.GetValues();
				return this._permissionsHigh;
			}
			set
			{
				this.GetValues();
				this._permissionsHigh = value;
				this.SetValues();
			}
		}

		/// <summary>
		/// Confirm permission for new sessions
		/// </summary>
		public ClientAccessPermissions PermissionsToConfirm
		{
			get
			{
				this.GetValues();
				return this._permissionsToConfirm;
			}
			set
			{
				this.GetValues();
				this._permissionsToConfirm = value;
				this.SetValues();
			}
		}		
		#endregion

		[DataMember(Name="NAME")]
		public string Name
		{
			get;
			set;
		}

		[DataMember(Name = "USERNAME")]
		public string UserName
		{
			get;
			set;
		}

		/// <summary>
		/// Stored and serialized as plain text with the rest of the profile.
		/// </summary>
		[DataMember(Name = "PASSWORD")]
		public string Password
		{
			get;
			set;
		}

		[DataMember(Name = "MAXIMUMNUMBEROFCONNECTIONS")]
		public int MaximumNumberOfConnections
		{
			get;
			set;
		}
		
		[DataMember(Name = "DEFAULTKEYBOARD")]
		public bool DefaultKeyboard
		{
			get;
			set;
		}

		[DataMember(Name = "DEFAULTMOUSE")]
		public bool DefaultMouse
		{
			get;
			set;
		}

		[DataMember(Name = "DEFAULTTOUCH")]
		public bool DefaultTouch
		{
			get;
			set;
		}

		[DataMember(Name = "DEFAULTIOLIST")]
		public bool DefaultIOList
		{
			get;
			set;
		}

		[DataMember(Name = "DEFAULTIODOWNLOAD")]
		public bool DefaultIODownload
		{
			get;
			set;
		}

		[DataMember(Name = "DEFAULTIOUPLOAD")]
		public bool DefaultIOUpload
		{
			get;
			set;
		}

		[DataMember(Name = "HIGHKEYBOARD")]
		public bool HighKeyboard
		{
			get;
			set;
		}

		[DataMember(Name = "HIGHMOUSE")]
		public bool HighMouse
		{
			get;
			set;
		}

		[DataMember(Name = "HIGHTOUCH")]
		public bool HighTouch
		{
			get;
			set;
		}

		[DataMember(Name = "HIGHIOLIST")]
		public bool HighIOList
		{
			get;
			set;
		}

		[DataMember(Name = "HIGHIODOWNLOAD")]
		public bool HighIODownload
		{
			get;
			set;
		}

		[DataMember(Name = "HIGHIOUPLOAD")]
		public bool HighIOUpload
		{
			get;
			set;
		}
		[DataMember(Name = "HIGHSETCLIPBOARD")]
		public bool HighSetClipboard
		{
			get;
			set;
		}
		[DataMember(Name = "HIGHGETCLIPBOARD")]
		public bool HighGetClipboard
		{
			get;
			set;
		}

		[DataMember(Name = "CONFIRMSETCLIPBOARD")]
		public bool ConfirmSetClipboard
		{
			get;
			set;
		}
		[DataMember(Name = "CONFIRMGETCLIPBOARD")]
		public bool ConfirmGetClipboard
		{
			get;
			set;
		}

		[DataMember(Name = "DEFAULTSETCLIPBOARD")]
		public bool DefaultSetClipboard
		{
			get;
			set;
		}
		[DataMember(Name = "DEFAULTGETCLIPBOARD")]
		public bool DefaultGetClipboard
		{
			get;
			set;
		}
		

		[DataMember(Name = "CONFIRMKEYBOARD")]
		public bool ConfirmKeyboard
		{
			get;
			set;
		}

		[DataMember(Name = "CONFIRMMOUSE")]
		public bool ConfirmMouse
		{
			get;
			set;
		}

		[DataMember(Name = "CONFIRMTOUCH")]
		public bool ConfirmTouch
		{
			get;
			set;
		}

		[DataMember(Name = "CONFIRMIOLIST")]
		public bool ConfirmIOList
		{
			get;
			set;
		}

		[DataMember(Name = "CONFIRMIODOWNLOAD")]
		public bool ConfirmIODownload
		{
			get;
			set;
		}

		[DataMember(Name = "CONFIRMIOUPLOAD")]
		public bool ConfirmIOUpload
		{
			get;
			set;
		}

		/// <summary>
		/// Starts as an empty collection, but the setter accepts null, so readers cannot assume a
		/// non-null value.
		/// </summary>
		private ProfileFolderCollection _defaultFolders = new ProfileFolderCollection();		
						
		[DataMember(Name = "DEFAULTFOLDERS")]
		public ProfileFolderCollection DefaultFolders
		{
			get 
			{
				return this._defaultFolders;
			}
			set
			{
				this._defaultFolders = value;
			}
		}

		/// <summary>
		/// Profiles are enabled unless set otherwise.
		/// </summary>
		private bool _enabled = true;
		[DataMember(Name = "CONFIRMIOSTATE")]
		public bool ConfirmIOState
		{
			get;
			set;
		}
		[DataMember(Name = "CONFIRMNEWCONNECTION")]
		public bool ConfirmNewConnection
		{
			get;
			set;
		}
	}
}
