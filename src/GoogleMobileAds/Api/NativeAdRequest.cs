/*
 * Declares a native ad type enum and a gender enum whose zero default is Unknown.
 */
using GoogleMobileAds.Common;
namespace GoogleMobileAds.Api
{
	public enum NativeAdType
	{
		
		CustomTemplate
	}
	public enum Gender
	{
		
		Unknown,
		
		Male,
		
		Female
	}
}
