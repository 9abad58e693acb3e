/*
 * Carries the outcome of reading the offline session file back to the caller.
 * SessionStatsParsingResult wraps the callback that Offline invokes, and
 * SessionStatsParsingResultValues is the record passed to it, built only through the static
 * factories. The success factories set FileParsingSuccess together with the detected version. The
 * failure factories set content to null and version to Unknown, so receivers should check
 * resultCase before reading content.
 */
using System;

namespace WelroRo.Local
{
	public class SessionStatsParsingResult
	{
		/// <summary>
		/// Must be assigned before the holder is passed to Offline, which invokes it without a null
		/// check.
		/// </summary>
		public Action<SessionStatsParsingResultValues> resultValues;
	}

	public enum SessionStatsParsingResultCase
	{
		FileParsingSuccess,
		FileReadFailed,
		FileNotFound,
		FileCorrupted
	}

	public class SessionStatsParsingResultValues
	{
		public SessionStatsVersion version;
		public SessionStatsParsingResultCase resultCase;
		public string[] content;

		/// <summary>
		/// Wraps one string in a one-element array so receivers always read content as an array,
		/// for example "x" becomes ["x"].
		/// </summary>
		public static SessionStatsParsingResultValues CreateFrom(SessionStatsVersion version,string content)
		{
			var parsingResultValues = new SessionStatsParsingResultValues();
			parsingResultValues.resultCase = SessionStatsParsingResultCase.FileParsingSuccess;
			parsingResultValues.version = version;
			parsingResultValues.content = new string[]{content};
			return parsingResultValues;
		}
		/// <summary>
		/// Keeps the caller's array as given, including any empty last entry produced by a newline
		/// split.
		/// </summary>
		public static SessionStatsParsingResultValues CreateFrom(SessionStatsVersion version, string[] content)
		{
			return new SessionStatsParsingResultValues()
			{
				resultCase = SessionStatsParsingResultCase.FileParsingSuccess,
				version = version,
				content = content
			};
		}

		public static SessionStatsParsingResultValues ReadFailure()
		{
			return new SessionStatsParsingResultValues()
			{
				content = null,
				version = SessionStatsVersion.Unknown,
				resultCase = SessionStatsParsingResultCase.FileReadFailed
			};
		}

		public static SessionStatsParsingResultValues FileNotFound()
		{
			return new SessionStatsParsingResultValues()
			{
				content = null,
				version = SessionStatsVersion.Unknown,
				resultCase = SessionStatsParsingResultCase.FileNotFound
			};
		}

		public static SessionStatsParsingResultValues FileCorrupted()
		{
			return new SessionStatsParsingResultValues()
			{
				content = null,
				version = SessionStatsVersion.Unknown,
				resultCase = SessionStatsParsingResultCase.FileCorrupted
			};
		}



	}
}
