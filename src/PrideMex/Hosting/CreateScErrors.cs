/*
 * Supplies a fresh COMException with message PipeError and error code 1004 on each read.
 */
using System.Runtime.InteropServices;

namespace PrideMex.Hosting
{
    static class CreateScErrors
    {
        public static COMException PipeError
        {
            get
            {
                return new COMException("PipeError", 1004);
            }

        }

    }
}
