// Stand-in for the .NET Framework's Microsoft.VisualBasic runtime assembly (Microsoft.VisualBasic.Strings), which
// Debian's Mono does not ship (no package carries it; NuGet's Microsoft.VisualBasic has only AscW/ChrW).
// Only what the service calls: Strings.Asc and Strings.Chr, used to step the alphanumeric code-control keys
// (0-9, A-Z). Character codes 0-127 map to themselves as in VB; others go through the system's default code page.
using System.Text;

namespace Microsoft.VisualBasic
{
    public sealed class Strings
    {
        private Strings() { }

        public static int Asc(char cCaracter) =>
            cCaracter < 128 ? (int)cCaracter : Encoding.Default.GetBytes(new[] { cCaracter })[0];

        public static int Asc(string sCadena) => Asc(sCadena[0]);

        public static char Chr(int iCodigo) =>
            iCodigo < 128 ? (char)iCodigo : Encoding.Default.GetChars(new[] { (byte)iCodigo })[0];
    }
}
