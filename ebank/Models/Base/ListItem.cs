/*
 * Holds one list value: its id, its list definition id and its name.
 */
using SQLite;
using Xamarin.Forms;

namespace ebank.Models.Base
{
    public class ListItem
    {
        public int DATA_ListValues_Id { get; set; }
        public int DATA_ListDefinition_ID { get; set; }
        public string ListValues_Name { get; set; }
    }
}
