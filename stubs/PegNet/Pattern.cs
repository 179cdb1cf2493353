// Stand-in for the PegNet library (a PEG pattern-matching library in the style of LPeg, for C#):
// the pattern types and combinators that ECChatUtility.cs uses. Matching is not written yet.
using System;

namespace PegNet
{
    /// <summary>
    /// A compiled pattern; Match returns null when the subject does not match.
    /// </summary>
    public class Pattern
    {
        public IMatchResult Match(string subject)
        {
            throw new System.NotImplementedException("pending: [L]");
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
    public class Patt : Pattern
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
            throw new System.NotImplementedException("pending: [L]");
        }

        public static Patt operator &(Patt left, Patt right)
        {
            throw new System.NotImplementedException("pending: [L]");
        }

        public static Patt operator *(Patt patt, int count)
        {
            throw new System.NotImplementedException("pending: [L]");
        }

        public static Patt operator !(Patt patt)
        {
            throw new System.NotImplementedException("pending: [L]");
        }

        public static Patt operator /(Patt patt, ICaptor captor)
        {
            throw new System.NotImplementedException("pending: [L]");
        }

        public static Patt operator /(Patt patt, CaptorEnvironmentFunc environment)
        {
            throw new System.NotImplementedException("pending: [L]");
        }

        /// <summary>
        /// Exactly count repetitions.
        /// </summary>
        public Patt Repeat(int count)
        {
            throw new System.NotImplementedException("pending: [L]");
        }

        public Patt RepeatInRange(int min, int max)
        {
            throw new System.NotImplementedException("pending: [L]");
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

        public PattIfThen Then()
        {
            throw new System.NotImplementedException("pending: [L]");
        }

        public PattIfThen Then(Patt then)
        {
            throw new System.NotImplementedException("pending: [L]");
        }
    }

    public class PattIfThen
    {
        public Patt Else(Patt otherwise)
        {
            throw new System.NotImplementedException("pending: [L]");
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
            throw new System.NotImplementedException("pending: [L]");
        }

        /// <summary>
        /// Any anyCount chars.
        /// </summary>
        public static Patt P(int anyCount)
        {
            throw new System.NotImplementedException("pending: [L]");
        }

        /// <summary>
        /// One char in from..to.
        /// </summary>
        public static Patt R(char from, char to)
        {
            throw new System.NotImplementedException("pending: [L]");
        }

        /// <summary>
        /// One char of the set.
        /// </summary>
        public static Patt S(string set)
        {
            throw new System.NotImplementedException("pending: [L]");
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
}
