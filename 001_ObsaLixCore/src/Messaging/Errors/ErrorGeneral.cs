/*
 * Error type whose code and description are set by the caller, plus a parser that turns a device
 * error line into one.
 */
using System.Text.RegularExpressions;

namespace ObsaLix.Core.Messaging.Errors
{
    public class ErrorGeneral : ErrorBase
    {
        public ErrorGeneral(int id, string description = "") : base(id, description)
        {
        }

        public static IError Parse(string line)
        {
            IError error;
            // For example, "!Error -103 : Syntax error" gives code -103 and description "Syntax
            // error"; any line not in that shape becomes code 0 with the whole line as its
            // description.
            var m = Regex.Match(line, @"^!Error\s+(?<CODE>-?[\d]+)\s+:\s+(?<DESCRIPTION>.*)$");
            if (m.Success)
            {
                error = new ErrorGeneral(int.Parse(m.Groups["CODE"].Value), m.Groups["DESCRIPTION"].Value);
            }
            else
            {
                error = new ErrorGeneral(0, line);
            }
            return error;
        }
    }
}
