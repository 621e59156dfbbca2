// Part of the Xamarin.Forms stand-in: the named visuals (Default, Material, MatchParent).
namespace Xamarin.Forms
{
    public static class VisualMarker
    {
        public static IVisual MatchParent { get; } = new NamedVisual("MatchParent");

        public static IVisual Default { get; } = new NamedVisual("Default");

        public static IVisual Material { get; } = new NamedVisual("Material");

        internal sealed class NamedVisual : IVisual
        {
            public NamedVisual(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public override string ToString()
            {
                return Name;
            }
        }
    }
}
