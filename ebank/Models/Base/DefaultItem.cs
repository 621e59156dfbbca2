/*
 * Exposes an int Value and a Text derived from it, e.g. 42 gives "42".
 */
namespace ebank.Models.Base
{
    public class DefaultItem
    {
        public DefaultItem()
        {
        }

   

        public int Value { get; set; }
        public string Text { get { return Value.ToString(); } }
    }
}
