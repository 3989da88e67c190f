// Stand-in for the Ghostscript.NET package (not served by any registry here): GhostscriptProcessor
// hands its arguments to Debian's Ghostscript library (libgs.so.10, package libgs10) through the
// library's C API (iapi.h).
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Ghostscript.NET
{
    public class GhostscriptLibraryNotInstalledException : Exception
    {
        public GhostscriptLibraryNotInstalledException(string message, Exception inner) : base(message, inner) { }
    }

    public class GhostscriptAPICallException : Exception
    {
        public GhostscriptAPICallException(string message) : base(message) { }
    }
}

namespace Ghostscript.NET.Processor
{
    public class GhostscriptProcessor : IDisposable
    {
        private const string Library = "libgs.so.10";
        private const int ArgEncodingUtf8 = 1;
        private const int ErrorQuit = -101;

        [DllImport(Library)] private static extern int gsapi_new_instance(out IntPtr instance, IntPtr callerHandle);
        [DllImport(Library)] private static extern int gsapi_set_arg_encoding(IntPtr instance, int encoding);
        [DllImport(Library)] private static extern int gsapi_init_with_args(IntPtr instance, int argc, IntPtr[] argv);
        [DllImport(Library)] private static extern int gsapi_exit(IntPtr instance);
        [DllImport(Library)] private static extern void gsapi_delete_instance(IntPtr instance);

        private static readonly object sync = new object();

        /// <summary>
        /// Runs Ghostscript with the arguments (the first stands for the program name). The standard
        /// input and output are Ghostscript's own; callers pass null for stdio.
        /// </summary>
        public void StartProcessing(string[] args, object stdio)
        {
            lock (sync)
            {
                IntPtr instance;
                try
                {
                    // A missing libgs.so.10 is reported here, on the first StartProcessing call,
                    // whereas Ghostscript.NET reports a missing library when the processor is
                    // constructed.
                    Check(gsapi_new_instance(out instance, IntPtr.Zero), "gsapi_new_instance");
                }
                catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
                {
                    throw new GhostscriptLibraryNotInstalledException("Ghostscript library " + Library + " not found.", ex);
                }

                var argv = new IntPtr[args.Length];
                try
                {
                    for (int i = 0; i < args.Length; i++)
                    {
                        var bytes = Encoding.UTF8.GetBytes(args[i] + "\0");
                        argv[i] = Marshal.AllocHGlobal(bytes.Length);
                        Marshal.Copy(bytes, 0, argv[i], bytes.Length);
                    }

                    Check(gsapi_set_arg_encoding(instance, ArgEncodingUtf8), "gsapi_set_arg_encoding");
                    var code = gsapi_init_with_args(instance, argv.Length, argv);
                    var exit = gsapi_exit(instance);
                    if (code != ErrorQuit)
                        Check(code, "gsapi_init_with_args");
                    Check(exit, "gsapi_exit");
                }
                finally
                {
                    foreach (var arg in argv)
                        Marshal.FreeHGlobal(arg);
                    gsapi_delete_instance(instance);
                }
            }
        }

        private static void Check(int code, string call)
        {
            if (code < 0 && code != ErrorQuit)
                throw new GhostscriptAPICallException(call + " returned " + code + ".");
        }

        /// <summary>
        /// Empty in this stub, since each call creates and deletes its own instance;
        /// Ghostscript.NET's Dispose releases the library it loaded.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
