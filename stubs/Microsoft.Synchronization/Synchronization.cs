// Stand-in for Microsoft Sync Framework (not served): the types of Microsoft.Synchronization,
// Microsoft.Synchronization.Data and Microsoft.Synchronization.Data.SqlServer that the project
// uses, in one assembly. Provisioning changes nothing and a sync moves no rows.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.Synchronization
{
    public enum SyncDirectionOrder
    {
        UploadAndDownload
    }

    public abstract class SyncProvider
    {
    }

    public class SyncOperationStatistics
    {
        public DateTime SyncStartTime { get; set; }
        public DateTime SyncEndTime { get; set; }
        public int DownloadChangesTotal { get; set; }
    }

    public class SyncOrchestrator
    {
        public SyncProvider LocalProvider { get; set; }
        public SyncProvider RemoteProvider { get; set; }
        public SyncDirectionOrder Direction { get; set; }

        /// <summary>
        /// Start and end are one instant and DownloadChangesTotal stays 0; Sync Framework reports
        /// the real times and counts.
        /// </summary>
        public SyncOperationStatistics Synchronize()
        {
            DateTime now = DateTime.Now;
            return new SyncOperationStatistics { SyncStartTime = now, SyncEndTime = now };
        }
    }
}

namespace Microsoft.Synchronization.Data
{
    public enum DbSyncCreationOption
    {
        Create,
        CreateOrUseExisting
    }

    public enum DbConflictType
    {
        ErrorsOccurred
    }

    public class DbSyncTableDescription
    {
    }

    public class DbSyncScopeDescription
    {
        public DbSyncScopeDescription(string scopeName)
        {
        }

        public IList<DbSyncTableDescription> Tables { get; } = new List<DbSyncTableDescription>();
    }

    public class DbSyncConflict
    {
        public DbConflictType Type { get; set; }
        public DataTable LocalChange { get; set; }
    }

    public class DbApplyChangeFailedEventArgs : EventArgs
    {
        public DbSyncConflict Conflict { get; set; }
        public Exception Error { get; set; }
    }
}

namespace Microsoft.Synchronization.Data.SqlServer
{
    public class SqlSyncProvider : SyncProvider
    {
        public SqlSyncProvider(string scopeName, SqlConnection connection)
        {
        }

        // Never raised: no change is applied.
        public event EventHandler<DbApplyChangeFailedEventArgs> ApplyChangeFailed
        {
            add { }
            remove { }
        }
    }

    public static class SqlSyncDescriptionBuilder
    {
        public static DbSyncTableDescription GetDescriptionForTable(string tableName, SqlConnection connection)
        {
            return new DbSyncTableDescription();
        }
    }

    public class SqlSyncScopeProvisioning
    {
        public SqlSyncScopeProvisioning(SqlConnection connection, DbSyncScopeDescription scopeDescription)
        {
        }

        public void PopulateFromScopeDescription(DbSyncScopeDescription scopeDescription)
        {
        }

        public void SetCreateTableDefault(DbSyncCreationOption option)
        {
        }

        public void Apply()
        {
        }
    }
}
