/*
 * Pairs a raw byte array of attachment content with a name.
 */
namespace Selsanex.Logic
{
    public class attachment
    {
        public byte[] attach { get; set; }
        public string name { get; set; }
    }
}
