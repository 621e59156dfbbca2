/*
 * Same negating converter under the Helpers namespace, adding nothing.
 */
using ebank.Converters;

namespace ebank.Helpers
{
    public class InverseBoolConverter : ReverseBooleanConverter
    {
    }
}
