// Stand-in for the build-time obfuscator's marker attribute: names it marks keep their names.
using System;

namespace Beebyte.Obfuscator
{
    [AttributeUsage(AttributeTargets.All)]
    public class SkipRenameAttribute : Attribute
    {
    }
}
