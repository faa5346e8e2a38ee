#pragma warning disable 1591

namespace AndroidApp4 {
	
	/// <summary>
	/// This class is generated from the Android resources. It contains constant
	/// that reference specific resources in the application.
	/// 
	/// Each resource is represented as an sub-class of the Resources class. The Name 
	/// of a resource is used to reference the value of the constant.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		public static void UpdateIdValues()
		{
		}
		public Resource()
		{
		}
		
		///  <summary>Attr bag used to lookup other resources.</summary>
		public class Attribute
		{
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Attribute()
			{
			}
		}
		
		///  <summary>Graphical data.</summary>
		public class Drawable
		{
			public const int banner = 2130837504;
			public const int icon = 2130837505;
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Drawable()
			{
			}
		}
		
		///  <summary>Resources used to hold ID values.</summary>
		public class Id
		{
			// aapt resource value: 0x7f060000
			public const int webview = 2131099648;
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Id()
			{
			}
		}
		
		///  <summary>Resource used to hold a public non-default layout.</summary>
		public class Layout
		{
			// aapt resource value: 0x7f040000
			public const int Main = 2130968576;
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Layout()
			{
			}
		}
		
		///  <summary>Graphical data.</summary>
		public class Mipmap
		{
			public const int banner = 2130903040;
			static Mipmap()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Mipmap()
			{
			}
		}
		
		///  <summary>Resource used to hold strings</summary>
		public class String
		{
			// aapt resource value: 0x7f050000
			public const int app_name = 2131034112;
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private String()
			{
			}
		}
	}
}
