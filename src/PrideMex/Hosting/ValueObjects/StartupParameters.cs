/*
 * Reads a mode and a sandbox name out of a startup argument string and writes them back in the
 * same prefixed form, keeping absent values as empty strings so formatting can leave the sandbox
 * out.
 */
using System.Linq;

namespace PrideMex.Hosting.ValueObjects
{
    public class StartupParameters
    {
        private const string ModeArg = "MODE:";
        private const string SboxArg = "SBOX:";

        public string Mode { get; private set; }
        public string Sandbox { get; private set; }

        public StartupParameters(string mode = null, string sandbox = null)
        {
            Mode = mode ?? "";
            Sandbox = sandbox ?? "";
        }

        public static StartupParameters ParseParameters(string argumentsString)
        {
            string parsedMode = null;
            string parsedSandbox = null;
            if (!string.IsNullOrEmpty(argumentsString))
            {
                argumentsString = argumentsString.Trim();
                // Tokens are split on spaces and slashes and upper-cased, so "/mode:Edit sbox:x"
                // yields Mode "EDIT" and Sandbox "X". Unknown tokens are skipped, and a later
                // token with the same prefix overwrites an earlier one.
                foreach (var tail in argumentsString.Split(new[] {' ', '/'}, System.StringSplitOptions.RemoveEmptyEntries)
                    .Select(tail => tail.ToUpper()))
                {
                    if (tail.StartsWith(ModeArg))
                    {
                        parsedMode = tail.Substring(ModeArg.Length);
                    }
                    else if (tail.StartsWith(SboxArg))
                    {
                        parsedSandbox = tail.Substring(SboxArg.Length);
                    }
                }
            }

            return new StartupParameters(parsedMode, parsedSandbox);
        }

        /// <summary>
        /// The mode part is written even when Mode is empty, giving "MODE:". The sandbox part is
        /// added only when Sandbox is non-empty, e.g. "MODE:EDIT SBOX:X".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}{1}", ModeArg, Mode) + 
                (Sandbox == "" ? Sandbox : string.Format(" {0}{1}", SboxArg, Sandbox));
        }
    }
}
