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
                throw new System.NotImplementedException("pending: [L]");
            }

            public void PostProcess(ICaptorState captorState, object childEnvironment)
            {
                throw new System.NotImplementedException("pending: [L]");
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
            throw new System.NotImplementedException("pending: [L]");
        }

        /// <summary>
        /// Text not inside any other captor is copied.
        /// </summary>
        public static ICaptor RemainByDefault()
        {
            throw new System.NotImplementedException("pending: [L]");
        }

        /// <summary>
        /// Text not inside any other captor is dropped.
        /// </summary>
        public static ICaptor CleanByDefault()
        {
            throw new System.NotImplementedException("pending: [L]");
        }

        public static ICaptor Remain()
        {
            throw new System.NotImplementedException("pending: [L]");
        }

        public static ICaptor Remove()
        {
            throw new System.NotImplementedException("pending: [L]");
        }

        public static ICaptor Replace(string replacement)
        {
            throw new System.NotImplementedException("pending: [L]");
        }

        public static ICaptor Replace(ReplaceFunc replace)
        {
            throw new System.NotImplementedException("pending: [L]");
        }
    }

    public static class SimpleSink
    {
        /// <summary>
        /// Stores the capture at index of the Substring[] environment of the enclosing captor.
        /// </summary>
        public static ICaptor SetArray(int index)
        {
            throw new System.NotImplementedException("pending: [L]");
        }
    }
}
