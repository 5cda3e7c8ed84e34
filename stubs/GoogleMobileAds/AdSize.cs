// Stand-in for the Google Mobile Ads plugin's AdSize: the banner sizes the game asks for.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize("Banner", 320, 50);
		public static readonly AdSize SmartBanner = new AdSize("SmartBanner", 0, 0);

		readonly string sizeName;
		readonly int width, height;

		AdSize(string name, int width, int height)
		{
			sizeName = name;
			this.width = width;
			this.height = height;
		}

		public override string ToString()
		{
			return width == 0 ? sizeName + " (screen width)" : sizeName + " (" + width + "x" + height + ")";
		}
	}
}
