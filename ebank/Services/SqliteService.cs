/*
 * Stores notifications in a local SQLite file, adding each NotificationID only once and marking
 * items as viewed. A single static async lock serializes reads and writes from every instance.
 */
using ebank.Helpers;
using ebank.Models.Base;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Nito.AsyncEx;

namespace ebank.Services
{
    public class SqliteService : ISqliteService
    {
        private readonly SQLiteAsyncConnection _sqlCon;
        private static readonly AsyncLock Mutex = new AsyncLock();
        public SqliteService()
        {
            // The file lives in the app's local data folder, and true stores DateTime values as
            // ticks.
            _sqlCon = new SQLiteAsyncConnection(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Notifications.db3"), true);
            // Not awaited, so the constructor returns while the table may still be being created.
            CreateDatabaseAsync();
        }

        public async Task ChangeViewStatus(NotificationItem Item)
        {
            using (await Mutex.LockAsync().ConfigureAwait(false))
            {
                // The flag is set on the passed object first, then UpdateAsync writes the row
                // matched by its primary key.
                Item.ViewStatus = true;
                await _sqlCon.UpdateAsync(Item).ConfigureAwait(false);
            }
        }

        public async Task<IList<NotificationItem>> GetAll()
        {
            List<NotificationItem> notifications = new List<NotificationItem>();
            using (await Mutex.LockAsync().ConfigureAwait(false))
            {
                notifications = await (_sqlCon.Table<NotificationItem>().ToListAsync()).ConfigureAwait(false);
            }
            return notifications;
        }

        public async Task Insert(NotificationItem Item)
        {
            using (await Mutex.LockAsync().ConfigureAwait(false))
            {
                // A second insert with an existing NotificationID is ignored.
                if (await _sqlCon.Table<NotificationItem>().Where(x => x.NotificationID == Item.NotificationID).FirstOrDefaultAsync() == null)
                {
                    await _sqlCon.InsertAsync(Item).ConfigureAwait(false);
                }
            }
        }

        public async void CreateDatabaseAsync()
        {
            //Database Access with Ansyc
            await _sqlCon.CreateTableAsync<NotificationItem>().ConfigureAwait(false);
        }
    }
}
