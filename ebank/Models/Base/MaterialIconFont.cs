/*
 * Named glyph characters for showing icons as text in an icon font.
 */
namespace ebank.Models.Base
{
    public static class MaterialIconFont
    {
        public const string Help = "\U000F02D6";
        public const string Share1 = "\U000F0497";
    }
}
