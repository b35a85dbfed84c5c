/*
 * Holds one compiled pattern splitting text like a.B.C into the word a and B.C.
 */
using System.Text.RegularExpressions;
using PX.Common;

namespace ObleTra.Descriptor.PanelConstants
{
    public class TALMETIAExpressionPanel
    {
        public static readonly Regex FieldRegex = new Regex(@"(\w+)(?:\.)(\w+\.\w+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
    }
}
