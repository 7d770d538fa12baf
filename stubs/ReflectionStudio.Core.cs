// Stand-in for the two members of the ReflectionStudio.Core library that the report calls.
using System;

namespace ReflectionStudio.Core
{
    public static class PathHelper
    {
        /// <summary>The folder of the running program.</summary>
        public static string ApplicationPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }
    }
}

namespace ReflectionStudio.Core.Events
{
    public static class Tracer
    {
        /// <summary>Writes the exception's message and the trace to standard error.</summary>
        public static void Error(string trace, Exception ex)
        {
            Console.Error.WriteLine(ex.Message + Environment.NewLine + trace);
        }
    }
}
