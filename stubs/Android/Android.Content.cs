// Stand-in for Android.Content (with .PM and .Res) of Mono.Android: the context, the intents that start activities,
// broadcast receivers, shared preferences kept in a file, the package, and the app's resources: the constants that the
// build step generated, and the values in Resources/values/*.xml beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.StandIn;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string AudioService = "audio";
		public const string ConnectivityService = "connectivity";
		public const string InputMethodService = "input_method";
		public const string PrintService = "print";
		public const string WindowService = "window";

		protected Context ()
		{
		}

		protected Context (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public Resources Resources => Resources.App;
		public AssetManager Assets { get; } = new AssetManager ();
		public string PackageName => "belvedex.android";
		public PackageManager PackageManager { get; } = new PackageManager ();
		public Context ApplicationContext => Application.Current;
		public ContentResolver ContentResolver { get; } = new ContentResolver ();
		public Android.Views.IWindowManager WindowManager { get; } = new Android.Views.WindowManager ();

		public void StartActivity (Intent intent) => Activity.Launch (this, null, intent, -1);
		public void StartActivity (Type type) => StartActivity (new Intent (this, type));
		/// <summary>
		/// Every permission is reported as granted here, whereas Android returns Denied for a
		/// runtime permission the user has not granted.
		/// </summary>
		public Permission CheckSelfPermission (string permission) => Permission.Granted;

		public Java.Lang.Object GetSystemService (string name)
		{
			switch (name) {
			case AudioService: return new Android.Media.AudioManager ();
			case ConnectivityService: return new Android.Net.ConnectivityManager ();
			case InputMethodService: return new Android.Views.InputMethods.InputMethodManager ();
			case PrintService: return new Android.Print.PrintManager ();
			case WindowService: return WindowManager as Java.Lang.Object;
			default: return null;
			}
		}

		// The device sends no broadcast (its screen never goes off), so a receiver is never called.
		public Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter) => null;
		/// <summary>
		/// Does nothing here, whereas Android throws when the receiver was never registered.
		/// </summary>
		public void UnregisterReceiver (BroadcastReceiver receiver) { }
	}

	[Flags]
	public enum ActivityFlags
	{
		NoHistory = 0x40000000,
		SingleTop = 0x20000000,
		NewTask = 0x10000000,
		MultipleTask = 0x08000000,
		ClearTop = 0x04000000,
		ResetTaskIfNeeded = 0x00200000,
		NoAnimation = 0x00010000,
		NewDocument = 0x00080000,
	}

	public enum TrimMemory
	{
		UiHidden = 20,
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ActionScreenOff = "android.intent.action.SCREEN_OFF";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryHome = "android.intent.category.HOME";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";
		public const string ExtraEmail = "android.intent.extra.EMAIL";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraStream = "android.intent.extra.STREAM";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		public Intent ()
		{
		}

		public Intent (string action)
		{
			Action = action;
		}

		public Intent (string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}

		public Intent (Context packageContext, Type type)
		{
			ComponentType = type;
		}

		// The activity class it names, for an activity of this app.
		public Type ComponentType { get; }
		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string Type { get; set; }
		public ActivityFlags Flags { get; set; }

		// Null until an extra is put, as on Android.
		public Bundle Extras { get; private set; }

		public Intent AddFlags (ActivityFlags flags)
		{
			Flags |= flags;
			return this;
		}

		public Intent SetFlags (ActivityFlags flags)
		{
			Flags = flags;
			return this;
		}

		public Intent SetType (string type)
		{
			Type = type;
			return this;
		}

		public Intent SetData (Android.Net.Uri data)
		{
			Data = data;
			return this;
		}

		Intent Put (string name, object value)
		{
			Extras ??= new Bundle ();
			Extras.values [name] = value;
			return this;
		}

		public Intent PutExtra (string name, string value) => Put (name, value);
		public Intent PutExtra (string name, string[] value) => Put (name, value);
		public Intent PutExtra (string name, bool value) => Put (name, value);
		public Intent PutExtra (string name, int value) => Put (name, value);
		public Intent PutExtra (string name, long value) => Put (name, value);
		public Intent PutExtra (string name, double value) => Put (name, value);
		public Intent PutExtra (string name, Java.Lang.Object value) => Put (name, value);
		public Intent PutParcelableArrayListExtra (string name, IList<IParcelable> value) => Put (name, value);
		public void RemoveExtra (string name) => Extras?.values.Remove (name);

		object Extra (string name) => Extras != null && Extras.values.TryGetValue (name, out object value) ? value : null;
		public string GetStringExtra (string name) => Extra (name) as string;
		/// <summary>
		/// Unlike Android, only a value stored as bool counts here; anything else gives the
		/// default.
		/// </summary>
		public bool GetBooleanExtra (string name, bool defaultValue) => Extra (name) is bool b ? b : defaultValue;
		public Java.IO.ISerializable GetSerializableExtra (string name) => Extras?.Get (name) as Java.IO.ISerializable;

		// Every intent finds an app on this device: this app's own activities, and for the rest a stand-in that records it.
		public ComponentName ResolveActivity (PackageManager pm) => new ComponentName ();

		public static Intent CreateChooser (Intent target, string title) => new Intent (ActionChooser).Put (ExtraIntent, target).Put (ExtraTitle, title);

		public override string ToString ()
		{
			string text = Action ?? ComponentType?.FullName;
			if (Data != null)
				text += " " + Data;
			if (Type != null)
				text += " type " + Type;
			foreach (var e in Extras?.values ?? new Dictionary<string, object> ()) {
				string value = (e.Value is string[] a ? string.Join (",", a) : e.Value?.ToString ()) ?? "";
				text += " " + e.Key + "=" + (value.Length > 80 ? value.Substring (0, 80) + "..." : value);
			}
			return text;
		}
	}

	public class ComponentName : Java.Lang.Object
	{
	}

	public class IntentFilter : Java.Lang.Object
	{
		public IntentFilter (string action)
		{
		}
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive (Context context, Intent intent);
	}

	public class ContentResolver : Java.Lang.Object
	{
		// Nothing on this machine changes the system settings, so an observer is never called.
		public void RegisterContentObserver (Android.Net.Uri uri, bool notifyForDescendants, Android.Database.ContentObserver observer) { }
		public void UnregisterContentObserver (Android.Database.ContentObserver observer) { }
	}

	public interface IDialogInterface : IJavaObject
	{
		void Cancel ();
		void Dismiss ();
	}

	public interface IDialogInterfaceOnClickListener : IJavaObject
	{
		void OnClick (IDialogInterface dialog, int which);
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs (int which)
		{
			Which = which;
		}

		public int Which { get; }
	}

	public interface ISharedPreferences : IJavaObject
	{
		long GetLong (string key, long defValue);
		ISharedPreferencesEditor Edit ();
	}

	public interface ISharedPreferencesEditor : IJavaObject
	{
		ISharedPreferencesEditor PutLong (string key, long value);
		void Apply ();
	}

	// Preferences in a file of key=value lines in the device's home ($HOME, whose Documents holds its store), as
	// Android keeps them in the app's data.
	class SharedPreferences : Java.Lang.Object, ISharedPreferences, ISharedPreferencesEditor
	{
		readonly string file;
		readonly Dictionary<string, string> values = new Dictionary<string, string> ();

		internal SharedPreferences (string name)
		{
			file = Path.Combine (System.Environment.GetFolderPath (System.Environment.SpecialFolder.UserProfile), "belvedex.android", "shared_prefs", name);
			if (File.Exists (file))
				foreach (string line in File.ReadAllLines (file))
					values [line.Substring (0, line.IndexOf ('='))] = line.Substring (line.IndexOf ('=') + 1);
		}

		internal string Get (string key) => values.TryGetValue (key, out string v) ? v : null;
		internal void Set (string key, string value)
		{
			if (value == null)
				values.Remove (key);
			else
				values [key] = value;
			Directory.CreateDirectory (Path.GetDirectoryName (file));
			File.WriteAllLines (file, values.Select (v => v.Key + "=" + v.Value));
		}

		public long GetLong (string key, long defValue) => Get (key) is string v ? long.Parse (v, CultureInfo.InvariantCulture) : defValue;
		/// <summary>
		/// Edit returns the same object, so edits act on the live values and are seen by later
		/// reads at once, not only after Apply as on Android.
		/// </summary>
		public ISharedPreferencesEditor Edit () => this;
		/// <summary>
		/// Set writes the file at once, so the value is saved before Apply is called, unlike
		/// Android, which keeps edits in the editor until Apply or Commit.
		/// </summary>
		public ISharedPreferencesEditor PutLong (string key, long value) { Set (key, value.ToString (CultureInfo.InvariantCulture)); return this; }
		/// <summary>
		/// Empty here because PutLong has already written the file.
		/// </summary>
		public void Apply () { }
	}
}

namespace Android.Preferences
{
	public static class PreferenceManager
	{
		/// <summary>
		/// The context is ignored. Each call makes a new object that rereads the "default" file.
		/// </summary>
		public static Android.Content.ISharedPreferences GetDefaultSharedPreferences (Android.Content.Context context) => new Android.Content.SharedPreferences ("default");
	}
}

namespace Android.Content.PM
{
	public enum Permission
	{
		Denied = -1,
		Granted = 0,
	}

	[Flags]
	public enum ConfigChanges
	{
		Orientation = 0x80,
		ScreenSize = 0x400,
	}

	public enum ScreenOrientation
	{
		Sensor = 4,
		SensorLandscape = 6,
	}

	public enum LaunchMode
	{
		Standard = 0,
		SingleTask = 2,
	}

	public class PackageInfo : Java.Lang.Object
	{
		public string VersionName { get; internal set; }
		public int VersionCode { get; internal set; }
	}

	// The installed package is the app's assembly: its version is the package's.
	public class PackageManager : Java.Lang.Object
	{
		public PackageInfo GetPackageInfo (string packageName, int flags)
		{
			Version v = (Application.Current?.GetType () ?? typeof (PackageManager)).Assembly.GetName ().Version;
			return new PackageInfo { VersionName = v.ToString (3), VersionCode = v.Revision };
		}
	}
}

namespace Android.Content.Res
{
	public class ColorStateList : Java.Lang.Object
	{
		public Android.Graphics.Color DefaultColor { get; private set; }

		public static ColorStateList ValueOf (Android.Graphics.Color color) => new ColorStateList { DefaultColor = color };
	}

	// The app's assets: files under Assets/ beside the program.
	public class AssetManager : Java.Lang.Object
	{
		public Stream Open (string fileName) => File.OpenRead (Path.Combine (AppContext.BaseDirectory, "Assets", fileName));
	}

	// The app's resources: the ids the build step generated into the app (ResourceConstant), and the values in
	// Resources/values/*.xml, which the build copies beside the program. The screen is a tablet's, 1280 by 800.
	public class Resources : Java.Lang.Object
	{
		internal static readonly Resources App = new Resources ();
		static Dictionary<int, (string kind, string name)> names;
		static Dictionary<(string kind, string name), int> ids;
		static Dictionary<(string kind, string name), string> values;

		public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics { WidthPixels = 1280, HeightPixels = 800, Density = 1, DensityDpi = 160, ScaledDensity = 1 };

		static void Load ()
		{
			if (names != null)
				return;
			names = new Dictionary<int, (string, string)> ();
			ids = new Dictionary<(string, string), int> ();
			values = new Dictionary<(string, string), string> ();
			Type constants = AppDomain.CurrentDomain.GetAssemblies ()
				.Select (a => a.GetType ("_Microsoft.Android.Resource.Designer.ResourceConstant")).FirstOrDefault (t => t != null);
			foreach (Type kind in constants?.GetNestedTypes () ?? Type.EmptyTypes) {
				string k = kind.Name == "Dimension" ? "dimen" : kind.Name.ToLowerInvariant ();
				foreach (FieldInfo f in kind.GetFields (BindingFlags.Public | BindingFlags.Static).Where (f => f.IsLiteral && f.FieldType == typeof (int))) {
					names [(int) f.GetRawConstantValue ()] = (k, f.Name);
					ids [(k, f.Name)] = (int) f.GetRawConstantValue ();
				}
			}
			string dir = Path.Combine (AppContext.BaseDirectory, "Resources", "values");
			foreach (string file in Directory.Exists (dir) ? Directory.GetFiles (dir, "*.xml") : Array.Empty<string> ())
				foreach (XElement e in XDocument.Load (file).Root.Elements ())
					// public.xml's entries fix ids, which the build step has put in ResourceConstant.
					if (e.Attribute ("name") != null && e.Name.LocalName != "public")
						values [((string) e.Attribute ("type") ?? e.Name.LocalName, ((string) e.Attribute ("name")).Replace ('.', '_'))] = e.Value.Trim ();
		}

		// The kind (layout, id, color, ...) and name of a generated resource id.
		internal static (string kind, string name) NameOf (int id)
		{
			Load ();
			return names.TryGetValue (id, out var n) ? n : throw new NotFoundException ("Resource ID #0x" + id.ToString ("x"));
		}

		internal static int IdOf (string kind, string name)
		{
			Load ();
			return ids.TryGetValue ((kind, name.Replace ('.', '_')), out int id) ? id : 0;
		}

		string Value (int id)
		{
			var n = NameOf (id);
			return values.TryGetValue (n, out string v) ? v : throw new NotFoundException (n.kind + "/" + n.name + " has no value");
		}

		/// <summary>
		/// The package is ignored, and the name is only looked up as written with dots turned into
		/// underscores.
		/// </summary>
		public int GetIdentifier (string name, string defType, string defPackage) => IdOf (defType, name);
		public string GetResourceEntryName (int resid) => NameOf (resid).name;
		public Android.Graphics.Color GetColor (int id) => Android.Graphics.Color.ParseColor (Value (id));
		public float GetDimension (int id) => Dimension (Value (id));

		// "10dp", "22sp", "3px" in pixels.
		internal float Dimension (string text)
		{
			string unit = new string (text.SkipWhile (c => char.IsDigit (c) || c == '.' || c == '-').ToArray ());
			float number = float.Parse (text.Substring (0, text.Length - unit.Length), CultureInfo.InvariantCulture);
			// Any unit other than px or sp is scaled by Density as though it were dp. Android
			// would convert in, mm and pt by their own factors.
			return unit == "px" ? number : number * (unit == "sp" ? DisplayMetrics.ScaledDensity : DisplayMetrics.Density);
		}

		public class NotFoundException : Exception
		{
			public NotFoundException (string message) : base (message)
			{
			}
		}
	}
}
