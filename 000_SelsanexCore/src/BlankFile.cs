namespace Selsanex.Core
{
    /// <summary>
    /// One line of a bank upload file.
    /// </summary>
    public class BlankFile
    {
        public string line { get; set; }
    }
}
