/*
 * Argument guard that throws ArgumentNullException with the given message when the argument is
 * null.
 */
using System;

namespace BrineNix.Common.Utilities
{
    public static class Ensure
    {
        public static void NotNull(object argument, string message)
        {
            if (argument == null)
                throw new ArgumentNullException(null, message);
        }
    }
}
