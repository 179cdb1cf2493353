// Stand-in for the PegNet library (a PEG pattern-matching library in the style of LPeg, for C#):
// the pattern types and combinators that ECChatUtility.cs uses, with a plain backtracking matcher.
// A match records a tree of captures; ProcessCapture walks that tree and calls each captor.
using System;
using System.Collections.Generic;

namespace PegNet
{
    /// <summary>
    /// A compiled pattern; Match returns null when the subject does not match.
    /// </summary>
    public abstract class Pattern
    {
        /// <summary>
        /// Matches at pos; returns the end offset, or -1 on no match. Captures made go to captures;
        /// on no match captures is left as it was.
        /// </summary>
        internal abstract int MatchAt(string subject, int pos, List<CaptureNode> captures);

        /// <summary>
        /// Matches from the start of subject (the rest of it need not match).
        /// </summary>
        public IMatchResult Match(string subject)
        {
            if (subject == null)
            {
                return null;
            }
            List<CaptureNode> captures = new List<CaptureNode>();
            int end = MatchAt(subject, 0, captures);
            if (end < 0)
            {
                return null;
            }
            return new MatchResult(subject, end, captures);
        }

        internal static void Truncate(List<CaptureNode> captures, int count)
        {
            if (captures.Count > count)
            {
                captures.RemoveRange(count, captures.Count - count);
            }
        }
    }

    /// <summary>
    /// One capture of a match: its captor, the matched span and the captures made inside it.
    /// </summary>
    internal sealed class CaptureNode
    {
        public readonly ICaptor Captor;
        public readonly int Start;
        public readonly int End;
        public readonly List<CaptureNode> Children;

        public CaptureNode(ICaptor captor, int start, int end, List<CaptureNode> children)
        {
            Captor = captor;
            Start = start;
            End = end;
            Children = children;
        }
    }

    internal sealed class MatchResult : IMatchResult
    {
        private readonly string m_subject;
        private readonly int m_end;
        private readonly List<CaptureNode> m_captures;

        public MatchResult(string subject, int end, List<CaptureNode> captures)
        {
            m_subject = subject;
            m_end = end;
            m_captures = captures;
        }

        public int EndPosition
        {
            get { return m_end; }
        }

        /// <summary>
        /// Calls the captors depth first in subject order: PreProcess, then the inner captures with
        /// the environment PreProcess returned, then PostProcess.
        /// </summary>
        public void ProcessCapture(object processParam)
        {
            foreach (CaptureNode node in m_captures)
            {
                Process(node, null, processParam, 0);
            }
        }

        private void Process(CaptureNode node, object environment, object processParam, int depth)
        {
            CaptorState state = new CaptorState(new Substring(m_subject, node.Start, node.End - node.Start), environment, processParam, depth);
            object childEnvironment = node.Captor.PreProcess(state);
            foreach (CaptureNode child in node.Children)
            {
                Process(child, childEnvironment, processParam, depth + 1);
            }
            node.Captor.PostProcess(state, childEnvironment);
        }
    }

    internal sealed class CaptorState : ICaptorState
    {
        private readonly Substring m_capture;
        private readonly object m_environment;
        private readonly object m_processParam;
        private readonly int m_depth;

        public CaptorState(Substring capture, object environment, object processParam, int depth)
        {
            m_capture = capture;
            m_environment = environment;
            m_processParam = processParam;
            m_depth = depth;
        }

        public Substring Capture
        {
            get { return m_capture; }
        }

        public object Environment
        {
            get { return m_environment; }
        }

        public object ProcessParam
        {
            get { return m_processParam; }
        }

        public int StackDepth
        {
            get { return m_depth; }
        }

        public void SetMatchTimeDynamicPattern(Pattern dynamicPattern, Pattern realPattern)
        {
            throw new NotSupportedException("match-time patterns are not part of this stand-in");
        }
    }

    /// <summary>
    /// Called when a capture starts; the value becomes the capture's environment.
    /// </summary>
    public delegate object CaptorEnvironmentFunc(ICaptorState captorState);

    /// <summary>
    /// Pattern under construction, with LPeg-like operators: a | b ordered choice, a &amp; b
    /// sequence, p * n at least n repetitions (n &lt; 0: at most -n), !p not-predicate, p / captor
    /// capture. An int n stands for "any n chars", a string for itself.
    /// </summary>
    public abstract class Patt : Pattern
    {
        public static implicit operator Patt(int anyCount)
        {
            return CsPeg.P(anyCount);
        }

        public static implicit operator Patt(string literal)
        {
            return CsPeg.P(literal);
        }

        public static Patt operator |(Patt left, Patt right)
        {
            return new ChoicePatt(left, right);
        }

        public static Patt operator &(Patt left, Patt right)
        {
            return new SequencePatt(left, right);
        }

        public static Patt operator *(Patt patt, int count)
        {
            if (count < 0)
            {
                return new RepeatPatt(patt, 0, -count);
            }
            return new RepeatPatt(patt, count, -1);
        }

        public static Patt operator !(Patt patt)
        {
            return new NotPatt(patt);
        }

        public static Patt operator /(Patt patt, ICaptor captor)
        {
            return new CapturePatt(patt, captor);
        }

        public static Patt operator /(Patt patt, CaptorEnvironmentFunc environment)
        {
            return new CapturePatt(patt, new EnvironmentCaptor(environment));
        }

        /// <summary>
        /// Exactly count repetitions.
        /// </summary>
        public Patt Repeat(int count)
        {
            return new RepeatPatt(this, count, count);
        }

        public Patt RepeatInRange(int min, int max)
        {
            return new RepeatPatt(this, min, max);
        }
    }

    /// <summary>
    /// A pattern whose body (To) is set after it is used, for recursive grammars.
    /// </summary>
    public class PattProxy : Patt, IPatternProxy
    {
        public Pattern To { get; set; }

        public Pattern From
        {
            get { return this; }
        }

        internal override int MatchAt(string subject, int pos, List<CaptureNode> captures)
        {
            if (To == null)
            {
                throw new InvalidOperationException("PattProxy used before its To was set");
            }
            return To.MatchAt(subject, pos, captures);
        }
    }

    /// <summary>
    /// If(cond).Then(a).Else(b): a when cond matches here (cond consumed), else b.
    /// </summary>
    public class PattIf
    {
        private readonly Patt m_condition;

        internal PattIf(Patt condition)
        {
            m_condition = condition;
        }

        /// <summary>
        /// Nothing more after the condition.
        /// </summary>
        public PattIfThen Then()
        {
            return new PattIfThen(m_condition, null);
        }

        public PattIfThen Then(Patt then)
        {
            return new PattIfThen(m_condition, then);
        }
    }

    public class PattIfThen
    {
        private readonly Patt m_condition;
        private readonly Patt m_then;

        internal PattIfThen(Patt condition, Patt then)
        {
            m_condition = condition;
            m_then = then;
        }

        public Patt Else(Patt otherwise)
        {
            return new IfPatt(m_condition, m_then, otherwise);
        }
    }

    /// <summary>
    /// Pattern constructors, used through `using static PegNet.CsPeg`.
    /// </summary>
    public static class CsPeg
    {
        /// <summary>
        /// The literal text.
        /// </summary>
        public static Patt P(string literal)
        {
            return new LiteralPatt(literal ?? string.Empty);
        }

        /// <summary>
        /// Any anyCount chars.
        /// </summary>
        public static Patt P(int anyCount)
        {
            return new AnyPatt(anyCount);
        }

        /// <summary>
        /// One char in from..to.
        /// </summary>
        public static Patt R(char from, char to)
        {
            return new CharPatt(c => c >= from && c <= to);
        }

        /// <summary>
        /// One char of the set.
        /// </summary>
        public static Patt S(string set)
        {
            return new CharPatt(c => set.IndexOf(c) >= 0);
        }

        public static PattProxy Proxy()
        {
            return new PattProxy();
        }

        public static PattIf If(Patt condition)
        {
            return new PattIf(condition);
        }
    }

    internal sealed class LiteralPatt : Patt
    {
        private readonly string m_text;

        public LiteralPatt(string text)
        {
            m_text = text;
        }

        internal override int MatchAt(string subject, int pos, List<CaptureNode> captures)
        {
            if (pos + m_text.Length <= subject.Length && string.CompareOrdinal(subject, pos, m_text, 0, m_text.Length) == 0)
            {
                return pos + m_text.Length;
            }
            return -1;
        }
    }

    internal sealed class AnyPatt : Patt
    {
        private readonly int m_count;

        public AnyPatt(int count)
        {
            m_count = count;
        }

        internal override int MatchAt(string subject, int pos, List<CaptureNode> captures)
        {
            return pos + m_count <= subject.Length ? pos + m_count : -1;
        }
    }

    internal sealed class CharPatt : Patt
    {
        private readonly Func<char, bool> m_test;

        public CharPatt(Func<char, bool> test)
        {
            m_test = test;
        }

        internal override int MatchAt(string subject, int pos, List<CaptureNode> captures)
        {
            return pos < subject.Length && m_test(subject[pos]) ? pos + 1 : -1;
        }
    }

    internal sealed class SequencePatt : Patt
    {
        private readonly Patt m_first;
        private readonly Patt m_second;

        public SequencePatt(Patt first, Patt second)
        {
            m_first = first;
            m_second = second;
        }

        internal override int MatchAt(string subject, int pos, List<CaptureNode> captures)
        {
            int mark = captures.Count;
            int mid = m_first.MatchAt(subject, pos, captures);
            if (mid < 0)
            {
                return -1;
            }
            int end = m_second.MatchAt(subject, mid, captures);
            if (end < 0)
            {
                Truncate(captures, mark);
            }
            return end;
        }
    }

    internal sealed class ChoicePatt : Patt
    {
        private readonly Patt m_first;
        private readonly Patt m_second;

        public ChoicePatt(Patt first, Patt second)
        {
            m_first = first;
            m_second = second;
        }

        internal override int MatchAt(string subject, int pos, List<CaptureNode> captures)
        {
            int end = m_first.MatchAt(subject, pos, captures);
            return end >= 0 ? end : m_second.MatchAt(subject, pos, captures);
        }
    }

    /// <summary>
    /// Greedy and possessive, as in PEG: min..max matches of the body (max -1: no limit).
    /// </summary>
    internal sealed class RepeatPatt : Patt
    {
        private readonly Patt m_body;
        private readonly int m_min;
        private readonly int m_max;

        public RepeatPatt(Patt body, int min, int max)
        {
            m_body = body;
            m_min = min;
            m_max = max;
        }

        internal override int MatchAt(string subject, int pos, List<CaptureNode> captures)
        {
            int mark = captures.Count;
            int count = 0;
            while (m_max < 0 || count < m_max)
            {
                int next = m_body.MatchAt(subject, pos, captures);
                if (next < 0)
                {
                    break;
                }
                ++count;
                if (next == pos)
                {
                    // An empty match would repeat forever: it counts once for any minimum.
                    count = Math.Max(count, m_min);
                    break;
                }
                pos = next;
            }
            if (count < m_min)
            {
                Truncate(captures, mark);
                return -1;
            }
            return pos;
        }
    }

    /// <summary>
    /// Succeeds, consuming nothing, where the body does not match.
    /// </summary>
    internal sealed class NotPatt : Patt
    {
        private readonly Patt m_body;

        public NotPatt(Patt body)
        {
            m_body = body;
        }

        internal override int MatchAt(string subject, int pos, List<CaptureNode> captures)
        {
            int mark = captures.Count;
            int end = m_body.MatchAt(subject, pos, captures);
            Truncate(captures, mark);
            return end < 0 ? pos : -1;
        }
    }

    internal sealed class CapturePatt : Patt
    {
        private readonly Patt m_body;
        private readonly ICaptor m_captor;

        public CapturePatt(Patt body, ICaptor captor)
        {
            m_body = body;
            m_captor = captor;
        }

        internal override int MatchAt(string subject, int pos, List<CaptureNode> captures)
        {
            List<CaptureNode> inner = new List<CaptureNode>();
            int end = m_body.MatchAt(subject, pos, inner);
            if (end >= 0)
            {
                captures.Add(new CaptureNode(m_captor, pos, end, inner));
            }
            return end;
        }
    }

    /// <summary>
    /// When the condition matches, it is kept and then must follow (no fallback to otherwise);
    /// when it does not, otherwise is matched in its place.
    /// </summary>
    internal sealed class IfPatt : Patt
    {
        private readonly Patt m_condition;
        private readonly Patt m_then;
        private readonly Patt m_otherwise;

        public IfPatt(Patt condition, Patt then, Patt otherwise)
        {
            m_condition = condition;
            m_then = then;
            m_otherwise = otherwise;
        }

        internal override int MatchAt(string subject, int pos, List<CaptureNode> captures)
        {
            int mark = captures.Count;
            int mid = m_condition.MatchAt(subject, pos, captures);
            if (mid < 0)
            {
                return m_otherwise.MatchAt(subject, pos, captures);
            }
            if (m_then == null)
            {
                return mid;
            }
            int end = m_then.MatchAt(subject, mid, captures);
            if (end < 0)
            {
                Truncate(captures, mark);
            }
            return end;
        }
    }

    /// <summary>
    /// Captor of `patt / delegate`: the delegate's value is the environment of the inner captures.
    /// </summary>
    internal sealed class EnvironmentCaptor : ICaptor
    {
        private readonly CaptorEnvironmentFunc m_func;

        public EnvironmentCaptor(CaptorEnvironmentFunc func)
        {
            m_func = func;
        }

        public object PreProcess(ICaptorState captorState)
        {
            return m_func(captorState);
        }

        public void PostProcess(ICaptorState captorState, object childEnvironment)
        {
        }
    }
}
