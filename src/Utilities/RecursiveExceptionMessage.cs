/*
 * Flattens an exception chain into one string, putting each inner exception's message in
 * parentheses after its outer message, down to a depth the caller chooses.
 */
using System;
using System.Text;

namespace Rendario.Applications.Perseus.ServiceLogger
{
    public class RecursiveExceptionMessage
    {
        public static string BuildMessage(Exception ex, int recursionDepth)
        {
            return BuildMessage(ex, 0, recursionDepth);
        }

        private static string BuildMessage(Exception ex, int level, int maxLevels)
        {
            StringBuilder msg = new StringBuilder();
            msg.Append(ex.Message);

            // With depth 1 and chain A→B→C, this gives "A(B)". A depth of zero or less gives only
            // "A".
            if (ex.InnerException != null && level < maxLevels)
            {
                msg.Append("(");
                msg.Append(BuildMessage(ex.InnerException, level + 1, maxLevels));
                msg.Append(")");
            }

            return msg.ToString();
        }
    }
}
