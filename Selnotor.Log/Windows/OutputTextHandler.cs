/*
 * Declares a callback that takes a composite format string and its arguments.
 */
namespace Selnotor.Log.Windows
{
    public delegate void OutputTextHandler(string format, params object[] args);
}
