/*
 * Supplies a sealed IMKLogClass type whose only member is an empty parameterless constructor.
 */
using WelneVio.Analytics;
using WelneVio.Internals;

namespace WelneVio
{
    internal sealed class LogClass : IMKLogClass
    {
        public LogClass()
        {
        }
    }
}
