/*
 * Helpers for files, embedded resources, clamping and random ranges. WriteData and ReadData share
 * one format: one line per pair, with the key and value split by the first tab. Both resolve paths
 * through GetLocalPath.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace SwipeSwipeSwipe
{
	public class Util
	{
		/// <summary>
		/// Used only so that GetResourceStream can reach this assembly through GetType.
		/// </summary>
		static readonly Util Instance;

		static Util()
		{
			Instance = new Util();
		}

		Util()
		{
		}

		public static string GetLocalPath(string relativePath)
		{
			string result;

			result = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), relativePath);

			// Creates any missing parent folders, so callers can write at once.
			Directory.CreateDirectory(Path.GetDirectoryName(result));

			return result;
		}

		public static Stream GetResourceStream(string relativeResourceID)
		{
			var assemblySelf = Instance.GetType().GetTypeInfo().Assembly;
			// Example: "logo.png" in an assembly named SwipeSwipeSwipe gives
			// "SwipeSwipeSwipe.Resources.logo.png". A name that does not match gives a null
			// stream.
			var resourceID = assemblySelf.GetName().Name + ".Resources." + relativeResourceID;

			return assemblySelf.GetManifestResourceStream(resourceID);
		}

		public static void WriteData(string relativePath, params (string key, object value)[] pairs)
		{
			// Tabs in keys become spaces, so the first tab always ends the key. A null value
			// writes an empty value. The file is overwritten.
			File.WriteAllLines(GetLocalPath(relativePath), pairs.Select(pair => $"{(pair.key ?? string.Empty).Replace('\t', ' ')}\t{pair.value ?? string.Empty}").ToList());
		}

		public static void ReadData(string relativePath, Action<string, string> callback)
		{
			var targetPath = GetLocalPath(relativePath);
			// If the file is missing, the callback is never called.
			var lines = File.Exists(targetPath) ? File.ReadAllLines(targetPath) : new string[] { };

			foreach (var line in lines)
			{
				// The split is limited to two parts, so values keep their own tabs. A line without
				// a tab gives an empty value.
				var splitted = line.Split(new char[] { '\t' }, 2);

				callback(splitted[0], splitted.Length > 1 ? splitted[1] : string.Empty);
			}
		}

		public static T Clamp<T>(T value, T min, T max) where T : IComparable
		{
			// This is the larger of min and max, used as the upper bound. The lower bound stays
			// min as given. Clamp(5, 10, 0) returns 10.
			var minMaxSwapped = min.CompareTo(max) < 0 ? max : min;

			if (value.CompareTo(min) < 0)
			{
				return min;
			}
			else if (value.CompareTo(minMaxSwapped) > 0)
			{
				return minMaxSwapped;
			}
			else
			{
				return value;
			}
		}

		public static void Clamp<T>(ref T value, T min, T max) where T : IComparable
		{
			var minMaxSwapped = min.CompareTo(max) < 0 ? max : min;

			if (value.CompareTo(min) < 0)
			{
				value = min;
			}
			else if (value.CompareTo(minMaxSwapped) > 0)
			{
				value = minMaxSwapped;
			}
		}

		/// <summary>
		/// Next(4) for bounds 3 and 7 gives 0 to 3, so the result is 3 to 6. Equal bounds return
		/// inclusiveMin. If exclusiveMax is below inclusiveMin, an exception is thrown.
		/// </summary>
		public static int RandomRange(System.Random random, int inclusiveMin, int exclusiveMax)
		{
			return random.Next(exclusiveMax - inclusiveMin) + inclusiveMin;
		}

		public static double RandomRange(System.Random random, double inclusiveMin, double exclusiveMax)
		{
			// NextDouble is in [0, 1), so the result lies in [inclusiveMin, exclusiveMax).
			return random.NextDouble() * (exclusiveMax - inclusiveMin) + inclusiveMin;
		}
	}
}
