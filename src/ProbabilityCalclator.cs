/*
 * Random draws for chances. DetectFromPercent returns true with the given percent probability.
 * DetermineFromDict picks a key with probability proportional to its weight. The int overloads
 * convert and call the float versions.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class ProbabilityCalclator
{
    public static bool DetectFromPercent(int percent) {
        return DetectFromPercent((float)percent);
    }

    public static bool DetectFromPercent(float percent) {
        int decimalLength = 0;
        if (percent.ToString(CultureInfo.InvariantCulture).IndexOf(".") > 0) {// 小数点がある場合は、小数点以下の長さを取得する
            decimalLength = percent.ToString(CultureInfo.InvariantCulture).Split(char.Parse("."))[1].Length;
        }

        // Scales by 10 to the number of decimals so fractional percents become whole numbers. For
        // 12.5: power 10, range 0 to 999, checkNum 125, so true on 125 of 1000 values. For 30:
        // power 1, and true on 30 of 100.
        int power = (int)Mathf.Pow(10, decimalLength);// 10の小数点以下の長さ乗

        // 乱数を小数点以下の長さ分増やして、小数点以下除去
        int greatValue = 100 * power;
        int checkNum = ((int)(power * percent));

		return Random.Range(0, greatValue) < checkNum;
	}

	public static T DetermineFromDict<T>(Dictionary<T, int> targetDict) {
		var dict = new Dictionary<T, float>();
		foreach (var p in targetDict) {
			dict.Add(p.Key, p.Value);
		}

		return DetermineFromDict<T>(dict);
	}

    public static T DetermineFromDict<T>(Dictionary<T, float> targetDict) {
        float sum = 0;
        foreach (float val in targetDict.Values) {
            sum += val;
        }

        // Unity's float Random.Range includes both ends. Subtracting each weight finds the entry
        // whose span holds rand: with {A:1, B:3} and rand 2.5, A leaves 1.5 and B leaves -0.5, so
        // B is returned.
        var rand = Random.Range(0, sum);

		foreach (var p in targetDict) {
			rand -= p.Value;

			if (0 >= rand) {
				return p.Key;
			}
		}

		// 無い場合は例外
		Debug.LogError("抽選ができませんでした");
		// Reached only when no entry brings rand to zero or below; an empty dictionary has no
		// element 0, so this line throws.
		return new List<T>(targetDict.Keys)[0];
	}
}
