/*
 * Lets Console output be switched off and back on: Redirect installs an instance whose string
 * Write and WriteLine overrides do nothing, and Reset puts back the writer saved as the default.
 */
namespace System
{
    using System.IO;
    using System.Text;

    public class ConsoleExtensions : TextWriter
    {
        /// <summary>
        /// The instance is built before Console.SetOut runs, so on first use this captures the
        /// current Console.Out as the default.
        /// </summary>
        private ConsoleExtensions() { Default(); }

        private static TextWriter sDefaultConsole
        {
            get;
            set;
        }

        public static void Default()
        {
            if (sDefaultConsole == null)
            {
                sDefaultConsole = Console.Out;
            }
        }

        public static void Redirect()
        {
            Console.SetOut(new ConsoleExtensions());
        }

        public static void Reset()
        {
            // If Redirect has never run, this saves the current writer first, so SetOut never
            // receives a null default.
            Default();
            Console.SetOut(sDefaultConsole);
        }

        public override Encoding Encoding
        {
            get
            {
                return (new UTF8Encoding());
            }
        }

        public override void WriteLine(string format, params object[] arg)
        {

        }

        public override void WriteLine(string value)
        {

        }

        public override void Write(string format, params object[] arg)
        {

        }

        public override void Write(string value)
        {

        }
    }
}
