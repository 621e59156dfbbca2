/*
 * App version record. BaseCallInfo copies its ID into AppVersionID, alongside the version name,
 * platform and REST API URL.
 */
namespace ebank.Models.Base
{
    public class AppVersion
    {
        public int APP_ServerApplicationVersion_Id { get; set; }
        public string ServerApplicationVersion_Name { get; set; }
        public string ServerApplicationVersion_Platform { get; set; }
        public string ServerApplicationVersion_RestApiURL { get; set; }
    }
}
