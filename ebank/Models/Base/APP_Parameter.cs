/*
 * Key and value pair of an application parameter, held in AppInfo.AppParams.
 */
namespace ebank.Models.Base
{
    public class APP_Parameter
    {
        public string Parameter_KeyWord { get; set; }
        public string Parameter_Value { get; set; }
    }
}
