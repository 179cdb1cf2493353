/*
 * Contracts for a pattern matcher: captors run before and after processing a capture and see the
 * captured text, environment, parameter and stack depth; results give an end position; judgers
 * decide a match at match time; proxies point from one pattern to another.
 */
using System;

namespace PegNet
{
	public interface ICaptor
	{
		object PreProcess(ICaptorState captorState);

		void PostProcess(ICaptorState captorState, object childEnvironment);
	}

	public interface ICaptorState
	{
		Substring Capture { get; }

		object Environment { get; }

		object ProcessParam { get; }

		void SetMatchTimeDynamicPattern(Pattern dynamicPattern, Pattern realPattern);

		int StackDepth { get; }
	}

	public interface IMatchResult
	{
		int EndPosition { get; }

		void ProcessCapture(object processParam);
	}

	public interface IMatchTimeJudger
	{
		bool IsMatch(ICaptorState captorState);
	}

	public interface IPatternProxy
	{
		Pattern To { get; set; }

		/// <summary>
		/// Read-only here, while To can be reassigned.
		/// </summary>
		Pattern From { get; }
	}

	internal enum PatternStyle
	{
		Normal = 0,
		Rewind = 1,
		MatchTimeMaster = 2,
		MatchTime = 3,
		Dynamic = 4
	}

	public delegate int TerminalPatternMatchFunc(string subject, int offset);
}
