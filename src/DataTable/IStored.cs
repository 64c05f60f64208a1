/*
 * Keyed, tagged record with an integer quantity that callers can add to, remove from and check.
 */
namespace Framework.DataTable
{

    public interface IStored : IKeyTagRecord
    {
        int Quant { get; }

        void AddQuant(int quant);
        void AddQuant();

        void RemoveQuant(int quant);
        void RemoveQuant();

        bool CheckQuant(int quant);
    }
}
