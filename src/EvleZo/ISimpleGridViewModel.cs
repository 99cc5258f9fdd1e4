/*
 * Members a grid view calls around row edits, plus a message event.
 */
using System;

namespace EvleZo
{
	public interface ISimpleGridViewModel
	{
		object SelectedItem { get; set; }
		void BeginEdit();
		void CancelEdit();
		void EndEdit();
		event Action<string> ShowMessage;
	}
}
