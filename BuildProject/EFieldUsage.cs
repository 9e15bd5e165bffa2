/*
 * Three usage kinds with fixed integer values; UNKNOWN is zero, making it the default.
 */
#region using directives

using System.Windows.Forms;

#endregion

namespace BuildProject
{
    public enum EFieldUsage
    {
        UNKNOWN = 0,
        TEXT = 1,
        URL = 2
    };
}
