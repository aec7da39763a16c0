namespace Selsanex.Core
{
    /// <summary>
    /// Gives connection strings by DatabaseConnectionType name.
    /// </summary>
    public interface ISelsanexConnection
    {
        string getConnection(string contType, bool isEntity = false);

        string getBranchConnection(string contType, string branchServer);

        string getConnection();
    }
}
