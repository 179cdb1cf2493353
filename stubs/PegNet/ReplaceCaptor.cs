// Stand-in for the PegNet library's PegUtility helpers: ReplaceCaptor (rewrites the subject into a
// string sink while captures are processed) and SimpleSink (stores captures into an array).
using System.Text;
using PegNet;

namespace PegUtility
{
    public delegate string ReplaceFunc(Substring capture, object processParam);

    public class ReplaceCaptor
    {
        public interface IStringSink
        {
            void Append(string text);
        }

        /// <summary>
        /// Base of user captors: OnPreProcess gives the environment of the children, OnPostProcess
        /// writes the replacement.
        /// </summary>
        public abstract class CustomCaptor : ICaptor
        {
            protected abstract object OnPreProcess(IStringSink sink, ICaptorState captorState);

            protected abstract void OnPostProcess(IStringSink sink, ICaptorState captorState, object childEnvironment);

            public object PreProcess(ICaptorState captorState)
            {
                Enter(captorState);
                return OnPreProcess(SinkOf(captorState.Environment), captorState);
            }

            public void PostProcess(ICaptorState captorState, object childEnvironment)
            {
                OnPostProcess(SinkOf(captorState.Environment), captorState, childEnvironment);
                Leave(captorState);
            }
        }

        /// <summary>
        /// Environment that RemainByDefault/CleanByDefault hand their inner captures: the sink, and
        /// how far the text has been dealt with. Text that no inner captor takes is copied or dropped.
        /// </summary>
        private sealed class Scope
        {
            public readonly IStringSink sink;
            private readonly bool m_remain;
            private readonly string m_subject;
            private int m_pos;

            public Scope(IStringSink sink, bool remain, Substring capture)
            {
                this.sink = sink;
                m_remain = remain;
                m_subject = capture.Source;
                m_pos = capture.Start;
            }

            public void TakeUpTo(int pos)
            {
                if (pos > m_pos)
                {
                    if (m_remain && sink != null)
                    {
                        sink.Append(m_subject.Substring(m_pos, pos - m_pos));
                    }
                    m_pos = pos;
                }
            }

            public void SkipTo(int pos)
            {
                if (pos > m_pos)
                {
                    m_pos = pos;
                }
            }
        }

        private static IStringSink SinkOf(object environment)
        {
            Scope scope = environment as Scope;
            return scope != null ? scope.sink : environment as IStringSink;
        }

        /// <summary>
        /// A capture starts: the enclosing scope deals with the text before it.
        /// </summary>
        private static void Enter(ICaptorState captorState)
        {
            Scope scope = captorState.Environment as Scope;
            if (scope != null)
            {
                scope.TakeUpTo(captorState.Capture.Start);
            }
        }

        /// <summary>
        /// A capture ends: its text was dealt with by the captor.
        /// </summary>
        private static void Leave(ICaptorState captorState)
        {
            Scope scope = captorState.Environment as Scope;
            if (scope != null)
            {
                scope.SkipTo(captorState.Capture.End);
            }
        }

        private sealed class DefaultCaptor : ICaptor
        {
            private readonly bool m_remain;

            public DefaultCaptor(bool remain)
            {
                m_remain = remain;
            }

            public object PreProcess(ICaptorState captorState)
            {
                Enter(captorState);
                return new Scope(SinkOf(captorState.Environment), m_remain, captorState.Capture);
            }

            public void PostProcess(ICaptorState captorState, object childEnvironment)
            {
                ((Scope)childEnvironment).TakeUpTo(captorState.Capture.End);
                Leave(captorState);
            }
        }

        /// <summary>
        /// Writes one text in place of the capture (null: nothing).
        /// </summary>
        private sealed class TextCaptor : ICaptor
        {
            private readonly ReplaceFunc m_text;

            public TextCaptor(ReplaceFunc text)
            {
                m_text = text;
            }

            public object PreProcess(ICaptorState captorState)
            {
                Enter(captorState);
                return null;
            }

            public void PostProcess(ICaptorState captorState, object childEnvironment)
            {
                string text = m_text(captorState.Capture, captorState.ProcessParam);
                IStringSink sink = SinkOf(captorState.Environment);
                if (text != null && sink != null)
                {
                    sink.Append(text);
                }
                Leave(captorState);
            }
        }

        private sealed class RootCaptor : ICaptor
        {
            public object PreProcess(ICaptorState captorState)
            {
                return captorState.ProcessParam;
            }

            public void PostProcess(ICaptorState captorState, object childEnvironment)
            {
            }
        }

        private class StringBuilderSink : IStringSink
        {
            private readonly StringBuilder m_sb;

            public StringBuilderSink(StringBuilder sb)
            {
                m_sb = sb;
            }

            public void Append(string text)
            {
                m_sb.Append(text);
            }
        }

        public static IStringSink Sink(StringBuilder sb)
        {
            return new StringBuilderSink(sb);
        }

        public static void Append(IStringSink sink, string text)
        {
            sink.Append(text);
        }

        /// <summary>
        /// Outermost captor: the whole match is rewritten into the sink passed to ProcessCapture.
        /// </summary>
        public static ICaptor Root()
        {
            return new RootCaptor();
        }

        /// <summary>
        /// Text not inside any other captor is copied.
        /// </summary>
        public static ICaptor RemainByDefault()
        {
            return new DefaultCaptor(true);
        }

        /// <summary>
        /// Text not inside any other captor is dropped.
        /// </summary>
        public static ICaptor CleanByDefault()
        {
            return new DefaultCaptor(false);
        }

        public static ICaptor Remain()
        {
            return new TextCaptor(delegate(Substring capture, object processParam) { return capture.Value; });
        }

        public static ICaptor Remove()
        {
            return new TextCaptor(delegate(Substring capture, object processParam) { return null; });
        }

        public static ICaptor Replace(string replacement)
        {
            return new TextCaptor(delegate(Substring capture, object processParam) { return replacement; });
        }

        public static ICaptor Replace(ReplaceFunc replace)
        {
            return new TextCaptor(replace);
        }
    }

    public static class SimpleSink
    {
        /// <summary>
        /// Stores the capture at index of the Substring[] environment of the enclosing captor.
        /// </summary>
        public static ICaptor SetArray(int index)
        {
            return new ArrayCaptor(index);
        }

        private sealed class ArrayCaptor : ICaptor
        {
            private readonly int m_index;

            public ArrayCaptor(int index)
            {
                m_index = index;
            }

            public object PreProcess(ICaptorState captorState)
            {
                return null;
            }

            public void PostProcess(ICaptorState captorState, object childEnvironment)
            {
                Substring[] array = captorState.Environment as Substring[];
                if (array != null && m_index >= 0 && m_index < array.Length)
                {
                    array[m_index] = captorState.Capture;
                }
            }
        }
    }
}
