// Stand-in for ChartBoost's Android plug-in: an ad service is not rebuilt, so an interstitial is a
// printed line (see README.md).
using System;

public class ChartBoostAndroid
{
	public static void showInterstitial()
	{
		Console.WriteLine("[ad] interstitial");
	}
}
