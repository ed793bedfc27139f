using UnityEngine;

public static class StringFormats 
{
	public static int RoundNumberToThreeDigits(int num)
	{
		int unit = 1;
		if (num >= 1000000000) {
			unit = 1000000000;
		} else if (num >= 1000000) {
			unit = 1000000;
		} else if (num >= 1000) {
			unit = 1000;
		}
		return (num / unit) * unit;
	}

	// Rounds down number to three significant digits and abbreviates it with K, M or B
	public static string AbbreviateNumber(int num)
	{
		// Keeps the top three digits: 123456 has Log10 about 5.09, so magnitude is 1000, num
		// becomes 123000 and shows as "123K".
		int magnitude = (int)Mathf.Pow(10, (int)Mathf.Max(0, Mathf.Log10(num) - 2));
		num = (num / magnitude) * magnitude;

		if (num >= 1000000000) {
			return (num / 1e9).ToString("0.##") + "B";
		} else if (num >= 1000000) {
			return (num / 1e6).ToString("0.##") + "M";
		} else if (num >= 1000) {
			return (num / 1000d).ToString("0.##") + "K";
		}
		return num.ToString("#,0");
	}
}
