#pragma warning disable 1591

namespace MediaRecorderAndroid {
	/// <summary>
	///  Class containing all the designer ids
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource : global::_Microsoft.Android.Resource.Designer.Resource {
		
		public Resource() {
		}
    }
}
