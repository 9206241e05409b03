/*
 * Wraps UnityEngine.Debug logging and assertions in methods marked with several Conditional
 * attributes, so their calls, argument expressions included, stay in a build only when at least
 * one listed symbol is defined. Log, LogWarning and LogError ask GetFormattedText for a format
 * string with one numbered placeholder per argument, built in a shared StringBuilder, and pass it
 * with the arguments to string.Format. The AssertEx overload with a body logs a failed check
 * through LogError and may pause the editor, but it carries its own symbol set, so an assertion
 * can run while its log call is compiled away.
 */
namespace Drarevio.Debug
{
    using System.Text;
    using System.Diagnostics;
	using UnityEngine;

	public static class DrarevioDebug
    {
		private const string DEFAULT_MESSAGE = "Assertion failed!";
		
		[Conditional("DEVELOPMENT")]
        [Conditional("UNITY_EDITOR")]
		[Conditional("DEBUG")]
		[Conditional("DEBUG_RELEASE")]
		public static void AssertEx(object target)
		{
		}

		[Conditional("DEVELOPMENT")]
		[Conditional("DEBUG")]
		[Conditional("DEBUG_RELEASE")]
		[Conditional("UNITY_EDITOR")]
		public static void AssertEx(object target, string message)
		{
		}
		
		[Conditional("DEVELOPMENT")]
		[Conditional("DEBUG")]
		[Conditional("DEBUG_RELEASE")]
		[Conditional("UNITY_EDITOR")]
		public static void AssertEx(object target, string message, bool debugBreak)
		{
		}

		[Conditional("DEVELOPMENT")]
		[Conditional("DEBUG")]
		[Conditional("DEBUG_RELEASE")]
		[Conditional("UNITY_EDITOR")]
		public static void AssertEx(bool expression)
		{
		}

		[Conditional("DEVELOPMENT")]
		[Conditional("DEBUG")]
		[Conditional("DEBUG_RELEASE")]
		[Conditional("UNITY_EDITOR")]
		public static void AssertEx(bool expression, string message)
		{
		}

		[Conditional("DEVELOPMENT")]
		[Conditional("DEBUG_RELEASE")]
		[Conditional("DEBUG")]
		[Conditional("UNITY_EDITOR")]
		public static void AssertEx(bool expression, string message, bool debugBreak)
		{
			if (expression) return;
			// The message goes in as one argument, so it is written as "[DrarevioDebug.Error] "
			// followed by the message and a line break; this call is itself removed unless one of
			// LogError's symbols is defined.
			DrarevioDebug.LogError(message);
			TryDebugBreak(debugBreak, message);
		}

		[Conditional("DEVELOPMENT")]
		[Conditional("DEBUG_RELEASE")]
		[Conditional("DEBUG")]
		[Conditional("UNITY_EDITOR")]
		private static void TryDebugBreak(bool wanted, string message)
		{
			// Debug.Break pauses play mode in the editor; nothing happens unless wanted is true.
			if (wanted) UnityEngine.Debug.Break();
		}

        /// <summary>
        /// Log is the narrowest level and is kept only in the editor or with LOG_LEVEL_DEBUG;
        /// LogWarning is also kept with LOG_LEVEL_WARNING, and LogError with LOG_LEVEL_ERROR as
        /// well.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
		[Conditional("LOG_LEVEL_DEBUG")]
        public static void Log(params object[] message)
		{
			// Each argument fills one placeholder; Log("hp", 5) writes "[DrarevioDebug.Log] hp 5 ".
			UnityEngine.Debug.Log( string.Format(GetFormattedText(message.Length, "Log"), message) );
		}
		
		[Conditional("UNITY_EDITOR")]
		[Conditional("LOG_LEVEL_DEBUG")]
		[Conditional("LOG_LEVEL_WARNING")]
        public static void LogWarning(params object[] message)
		{
			UnityEngine.Debug.LogWarning( string.Format(GetFormattedText(message.Length, "Warning"), message) );
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("LOG_LEVEL_DEBUG")]
		[Conditional("LOG_LEVEL_ERROR")]
		[Conditional("LOG_LEVEL_WARNING")]
        public static void LogError(params object[] message)
		{
			UnityEngine.Debug.LogError( string.Format(GetFormattedText(message.Length, "Error"), message) );
		}

        [Conditional("UNITY_EDITOR")]
        public static void Pause(params object[] message)
		{
			// The arguments are ignored; the call only pauses the editor.
			UnityEngine.Debug.Break();
			return;
		}

        /// <summary>
        /// Every call shares one builder, which is created on first use and emptied at the start of
        /// each call, so each returned string is built afresh.
        /// </summary>
        private static StringBuilder stringFormatter { get; set; }
        public static string GetFormattedText(int count, string prefix)
        {
            if (stringFormatter == null)
            {
                stringFormatter = new StringBuilder();
            }

            if (stringFormatter.Length > 0)
            {
                stringFormatter.Remove(0, stringFormatter.Length);
            }

            // For count 2 and prefix "Log" the result is "[DrarevioDebug.Log] {0} {1} " plus a line
            // break.
            stringFormatter.Append(string.Format("[{0}] ", "DrarevioDebug." + prefix));
            // With no arguments the prefix is dropped and an empty string is returned, so Log()
            // sends an empty message to the console.
            if (count > 0)
            {
                for (int i = 0; i < count; ++i)
                {
                    // The braces are passed as arguments so that string.Format does not read them
                    // as its own placeholders; i = 3 appends "{3} ".
                    stringFormatter.Append(string.Format("{0}{1}{2} ", "{", i, "}"));
                }

                // Append 'new line' so that log information
                // from Unity or any other like console will be
                // added as another in 'some kind of' history.
                stringFormatter.AppendLine(string.Empty);
                return stringFormatter.ToString();
            }

            return string.Empty;
        }
	}
}
