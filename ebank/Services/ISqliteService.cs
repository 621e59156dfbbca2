/*
 * Contract for a local store of notification items: create the database, insert, list all, and
 * change an item's view status.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ebank.Models.Base;

namespace ebank.Services
{
    public interface ISqliteService
    {
        Task ChangeViewStatus(NotificationItem Item);

        Task<IList<NotificationItem>> GetAll();

        Task Insert(NotificationItem Item);

        void CreateDatabaseAsync();
    }
}
