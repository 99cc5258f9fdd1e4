/*
 * Adds save, a save check and close to the grid contract.
 */
namespace EvleZo
{
	public interface ISimpleGridExViewModel : ISimpleGridViewModel
	{
		bool CanSave();
		void Save();
		void Close();
	}
}
