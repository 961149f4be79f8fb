using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
[DebuggerNonUserCode]
internal sealed class Resources2 {

	private static ResourceManager _resourceManager;

	private static CultureInfo _resourceCulture;

	internal static ResourceManager GetResourceManager() {
		if (_resourceManager == null) {
			_resourceManager = new ResourceManager(ResourceStrings.Get(-1266327338), typeof(Resources2).Assembly);
		}
		return _resourceManager;
	}

	internal static CultureInfo GetCulture() {
		return _resourceCulture;
	}

	internal static void SetCulture(CultureInfo culture) {
		_resourceCulture = culture;
	}

	internal static Bitmap GetBitmap01() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266327349), _resourceCulture);
	}

	internal static Bitmap GetBitmap02() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266321488), _resourceCulture);
	}

	internal static Bitmap GetBitmap03() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266327361), _resourceCulture);
	}

	internal static Bitmap GetBitmap04() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266327379), _resourceCulture);
	}

	internal static Bitmap GetBitmap05() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266327391), _resourceCulture);
	}

	internal static Bitmap GetBitmap06() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266345542), _resourceCulture);
	}

	internal static Bitmap GetBitmap07() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266327405), _resourceCulture);
	}

	internal static Bitmap GetBitmap08() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266345533), _resourceCulture);
	}

	internal static Bitmap GetBitmap09() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266327422), _resourceCulture);
	}

	internal static Bitmap GetBitmap10() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266325642), _resourceCulture);
	}

	internal static Bitmap GetBitmap11() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266325655), _resourceCulture);
	}

	internal static Bitmap GetBitmap12() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266325667), _resourceCulture);
	}

	internal static Bitmap GetBitmap13() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266325679), _resourceCulture);
	}

	internal static Bitmap GetBitmap14() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266344465), _resourceCulture);
	}

	internal static Bitmap GetBitmap15() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266325690), _resourceCulture);
	}

	internal static Bitmap GetBitmap16() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266325701), _resourceCulture);
	}

	internal static Bitmap GetBitmap17() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266321524), _resourceCulture);
	}

	internal static Bitmap GetBitmap18() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266325714), _resourceCulture);
	}

	internal static Bitmap GetBitmap19() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266325725), _resourceCulture);
	}

	internal static Bitmap GetBitmap20() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266325739), _resourceCulture);
	}

	internal static Bitmap GetBitmap21() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266342292), _resourceCulture);
	}

	internal static Bitmap GetBitmap22() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266325752), _resourceCulture);
	}

	internal static Bitmap GetBitmap23() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266325510), _resourceCulture);
	}

	internal static Bitmap GetBitmap24() {
		return (Bitmap)GetResourceManager().GetObject(ResourceStrings.Get(-1266325524), _resourceCulture);
	}
}
