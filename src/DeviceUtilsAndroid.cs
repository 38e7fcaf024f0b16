/*
 * Reads Android display metrics from a static Java object. getScreenInches turns pixel sizes and
 * per-axis dpi into a physical diagonal: 1080 px / 480 dpi = 2.25 in and 1920 / 480 = 4 in give
 * sqrt(21.0625) ≈ 4.59 in.
 */
using UnityEngine;

public class DeviceUtilsAndroid
{
	static AndroidJavaObject metricsInstance;

	static DeviceUtilsAndroid()
	{
	}

	public static float getDensity()
	{
		return metricsInstance.Get<float>("density");
	}

    public static float getScreenInches() {
        float heightPixel = metricsInstance.Get<int>("heightPixels");
        float widthPixel = metricsInstance.Get<int>("widthPixels");
        float xdpi = metricsInstance.Get<float>("xdpi");
        float ydpi = metricsInstance.Get<float>("ydpi");
        float widthInch = widthPixel / xdpi;
        float heightInch = heightPixel / ydpi;

        return Mathf.Sqrt((widthInch * widthInch) + (heightInch * heightInch));
    }
}
