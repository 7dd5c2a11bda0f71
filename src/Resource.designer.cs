#pragma warning disable 1591

namespace CopyMovePhotos
{
	/// <summary>
	///  All resources
	///  
	///  AUTO-GENERATED Class, do not modify
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public static void UpdateIdValues()
		{
		}
		
		public partial class Attribute
		{
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public partial class Color
		{
			// aapt resource value: 0x7f060000
			public const int apptheme_color = 2131099648;
			
			// aapt resource value: 0x7f060002
			public const int apptheme_color2 = 2131099650;
			
			// aapt resource value: 0x7f060003
			public const int apptheme_color3 = 2131099651;
			
			// aapt resource value: 0x7f060006
			public const int apptheme_color_dark = 2131099654;
			
			// aapt resource value: 0x7f060001
			public const int apptheme_color_hint = 2131099649;
			
			// aapt resource value: 0x7f060004
			public const int apptheme_color_light = 2131099652;
			
			// aapt resource value: 0x7f060005
			public const int apptheme_color_steel = 2131099653;
			
			// aapt resource value: 0x7f06000a
			public const int my_gray = 2131099658;
			
			// aapt resource value: 0x7f060009
			public const int my_green = 2131099657;
			
			// aapt resource value: 0x7f060008
			public const int white = 2131099656;
			
			// aapt resource value: 0x7f060007
			public const int white_smoke = 2131099655;
			
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color()
			{
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f020000
			public const int card = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int card_selected = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int clickcard = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int hiddenphoto = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int logo = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int newphoto = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int mic_dark = 2130837510;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7f070008
			public const int btnNew = 2131165192;
			
			// aapt resource value: 0x7f070005
			public const int chkCopy = 2131165189;
			
			// aapt resource value: 0x7f070004
			public const int chkMoves = 2131165188;
			
			// aapt resource value: 0x7f070006
			public const int imageView1 = 2131165190;
			
			// aapt resource value: 0x7f070002
			public const int lblHelp = 2131165186;
			
			// aapt resource value: 0x7f070010
			public const int lblName = 2131165200;
			
			// aapt resource value: 0x7f070001
			public const int linearLayout1 = 2131165185;
			
			// aapt resource value: 0x7f07000b
			public const int linearLayout3 = 2131165195;
			
			// aapt resource value: 0x7f07000f
			public const int picAlbum = 2131165199;
			
			// aapt resource value: 0x7f07000e
			public const int pnlAlbum = 2131165198;
			
			// aapt resource value: 0x7f07000d
			public const int pnlAlbums = 2131165197;
			
			// aapt resource value: 0x7f070009
			public const int pnlHidden = 2131165193;
			
			// aapt resource value: 0x7f070003
			public const int radioGroup2 = 2131165187;
			
			// aapt resource value: 0x7f07000c
			public const int scrollView1 = 2131165196;
			
			// aapt resource value: 0x7f070000
			public const int textView1 = 2131165184;
			
			// aapt resource value: 0x7f07000a
			public const int textView2 = 2131165194;
			
			// aapt resource value: 0x7f070007
			public const int txtNew = 2131165191;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7f040000
			public const int frmStart = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int Main = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int Tile = 2130968578;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class Mipmap
		{
			// aapt resource value: 0x7f030000
			public const int Icon = 2130903040;
			
			static Mipmap()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap()
			{
			}
		}
		
		public partial class String
		{
			
			// aapt resource value: 0x7f050001
			public const int app_name = 2131034113;
			
			// aapt resource value: 0x7f050000
			public const int hello = 2131034112;
			
			// aapt resource value: 0x7f050002
			public const int intro = 2131034114;
			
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
#pragma warning restore 1591
