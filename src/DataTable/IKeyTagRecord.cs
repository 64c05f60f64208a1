/*
 * Extends the key record contract with a read-only string tag.
 */
namespace Framework.DataTable
{

    public interface IKeyTagRecord : IKeyRecord
    {
        string Tag { get; }
    }
}
