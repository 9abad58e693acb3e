/*
 * Static logger that records every message, one per line, in a shared StringBuilder whether or not
 * output is enabled. Log and Warning reach the Unity console only after Enable, while ForceLog,
 * ForceWarning and Error always do. GetBuilderContents adds an end marker with the UTC time and
 * returns the whole record.
 */
using System;
using System.Text;

using UnityEngine;

namespace WelroRo
{
	public class TorlaraConsole
	{
		static StringBuilder stringBuilder;

		static bool showConsole;

		public static void Enable()
		{
			showConsole = true;

			EnsureBuilder ();
		}

		public static void Disable()
		{
			showConsole = false;
		}

		public static void Log (string message)
		{
			AddToBuilder (message);

			if (!showConsole)
			{
				return;
			}

			Debug.Log ("TORLARA> " + message);
		}

		public static void ForceLog(string message)
		{
			AddToBuilder (message);

			Debug.Log ("TORLARA>  " + message);
		}

		public static void Warning(string message)
		{
			AddToBuilder (message);

			if (!showConsole)
			{
				return;
			}

			Debug.LogWarning ("TORLARA> " + message);
		}

		public static void ForceWarning(string message)
		{
			// The warning and error variants write without the "TORLARA> " prefix.
			AddToBuilder (message);

			Debug.LogWarning (message);
		}

		public static void Error(string message)
		{
			AddToBuilder (message);

			Debug.LogError (message);
		}

		/// <summary>
		/// The buffer is never cleared, so it holds every message since start-up.
		/// </summary>
		private static void AddToBuilder(string s)
		{
			EnsureBuilder ();

			stringBuilder.Append (s);

			stringBuilder.Append ('\n');
		}

		private static void EnsureBuilder()
		{
			if (stringBuilder == null)
			{
				stringBuilder = new StringBuilder ();
			}
		}

		/// <summary>
		/// Only GetBuilderContents calls this.
		/// </summary>
		private static void AddEndMarker()
		{
			EnsureBuilder ();

			// No newline follows the marker, so a later message continues on its line.
			stringBuilder.Append ("***TORLARA_SESSION_ENDED AT " + System.DateTime.UtcNow.ToString () + "***");
		}

		/// <summary>
		/// Each call appends another end marker.
		/// </summary>
		public static string GetBuilderContents()
		{
			AddEndMarker ();

			// AddEndMarker has just run EnsureBuilder, so this works even when nothing was logged.
			return stringBuilder.ToString ();
		}

		[Obsolete]
		public static void DoAppendTimeStamp()
		{
			
		}

		[Obsolete]
		public static void DontAppentTimeStamp()
		{
			
		}

		[Obsolete]
		public static void SetProductionMode(bool status)
		{
			// Passing true hides Log and Warning output and false shows it; buffering is
			// unaffected either way.
			showConsole = !status;
		}
	}
}
