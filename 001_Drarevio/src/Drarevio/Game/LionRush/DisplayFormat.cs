/*
 * Writes numbers into UI labels with shared format strings and animates a label counting toward a
 * target. Both CountDown coroutines reformat the label every frame until the target is reached,
 * then write the exact target once more. They need a MonoBehaviour to run them.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Drarevio.Game.LionRush
{
	public static class DisplayFormat
	{
	  /// <summary>
	  /// The sections are positive, negative and zero; the zero section prints "0" because the ##
	  /// pattern alone would print nothing for zero.
	  /// </summary>
	  public const string SCORE = "{0:##,#;0;0}";
	  public const string MULTIPLIER = "x{0}";
	  public const string PROGRESS = "{0}/{1}";

		public static void DisplayProgress<ValueType>(UILabel displayer, ValueType currentValue, ValueType maxValue)
		{
		  displayer.text = string.Format(PROGRESS, currentValue, maxValue);
		}

		public static void DisplayScore(UILabel displayer, long scoreValue)
		{
		  Display(SCORE, displayer, scoreValue);
		}

		public static void DisplayMultiplier(UILabel displayer, long multiplierValue)
		{
		  Display(MULTIPLIER, displayer, multiplierValue);
		}

		private static void Display(string FORMATTEXT, UILabel label, long value)
		{
			label.text = string.Format(FORMATTEXT, value);
		}

	  public static IEnumerator CountDown(long amount, UILabel displayer, long initialValue = 0)
	  {
	    long valueFrom = initialValue;
	    long valueTo = amount;
	    float startTimestamp = Time.realtimeSinceStartup;
			
			while (true)
	    {
				// Mathf.Lerp clamps t, the seconds elapsed, at 1, so the label lands on the target
				// after one second at most.
				valueFrom = (long) Math.Ceiling(Mathf.Lerp(valueFrom, valueTo, Time.realtimeSinceStartup - startTimestamp));
				displayer.text = string.Format(SCORE, valueFrom);

				if (valueFrom >= valueTo)
				{
					break;
				}

				yield return null;
			}

			displayer.text = string.Format(SCORE, amount);
	  }

		public static IEnumerator CountDown(long amount, UILabel displayer, float duration, long initialValue)
	  {
	    long valueFrom = initialValue;
	    long valueTo = amount;
			// Kept as a reciprocal so that t is the elapsed time multiplied by it: for 0.3, after
			// 0.15 s t is 0.5, and a count from 0 to 100 shows 50.
			duration = 1 / duration;
	    long currentValue = valueFrom;
			float startTimestamp = Time.realtimeSinceStartup;

			while (true)
	    {
				currentValue = (long) Math.Ceiling(Mathf.SmoothStep(valueFrom, valueTo, (Time.realtimeSinceStartup - startTimestamp) * duration));
				displayer.text = string.Format(SCORE, currentValue);

				if (currentValue == valueTo)
				{
					break;
				}

				yield return null;
			}

			displayer.text = string.Format(SCORE, amount);
	  }
	}
}
