// Part of the Xamarin.Forms stand-in: Keyboard, the kind of on-screen keyboard an input view asks for.
namespace Xamarin.Forms
{
    [TypeConverter(typeof(KeyboardTypeConverter))]
    public class Keyboard
    {
        Keyboard(string name)
        {
            Name = name;
        }

        public static Keyboard Default { get; } = new Keyboard("Default");

        public static Keyboard Plain { get; } = new Keyboard("Plain");

        public static Keyboard Chat { get; } = new Keyboard("Chat");

        public static Keyboard Email { get; } = new Keyboard("Email");

        public static Keyboard Numeric { get; } = new Keyboard("Numeric");

        public static Keyboard Telephone { get; } = new Keyboard("Telephone");

        public static Keyboard Text { get; } = new Keyboard("Text");

        public string Name { get; }

        public KeyboardFlags Flags { get; private set; }

        /// <summary>
        /// Returns a plain Keyboard named Custom that carries the flags; Xamarin.Forms returns a
        /// CustomKeyboard instance instead.
        /// </summary>
        public static Keyboard Create(KeyboardFlags flags)
        {
            return new Keyboard("Custom") { Flags = flags };
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
