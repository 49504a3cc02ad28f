using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list slot whose instances a Grid creates and deletes to follow a data list.
/// </summary>
public abstract class SceneUnityDynamicSlot<TData, TSlot> : SceneUnitySlot<TData, TSlot>
where TData : class
where TSlot : SceneUnityDynamicSlot<TData, TSlot>
{
	/// <summary>
	/// Keeps one slot per listed data object, in list order. Slots are made and removed only
	/// through the create and delete delegates, so the owner decides how they are built and freed.
	/// </summary>
	public class Grid
	{
		private Func<TData, TSlot> create;
		private Action<TSlot> delete;
		private Action<TSlot, TData> update;
		private List<TSlot> slotList = new List<TSlot>();

		/// <summary>
		/// update hands a kept slot its data; without one, the slot's UpdateData is used.
		/// </summary>
		public Grid(Func<TData, TSlot> create, Action<TSlot> delete, Action<TSlot, TData> update = null)
		{
			this.create = create;
			this.delete = delete;
			this.update = update;
		}

		/// <summary>
		/// Data is matched to slots by reference: a slot whose data is still listed is kept and
		/// updated, a new data object gets a new slot, and slots of data no longer listed are
		/// deleted. The slots are then ordered as the list.
		/// </summary>
		public void ApplyList(List<TData> dataList)
		{
			var remainList = new List<TSlot>(slotList);
			var nextList = new List<TSlot>(dataList.Count);
			foreach (var data in dataList)
			{
				int index = remainList.FindIndex(s => s.GetData() == data);
				if (index < 0)
				{
					nextList.Add(create(data));
					continue;
				}

				var slot = remainList[index];
				remainList.RemoveAt(index);
				if (update != null)
					update(slot, data);
				else
					slot.UpdateData(data);
				nextList.Add(slot);
			}

			// The list is replaced, not changed, so a ForEach running over the old one is not
			// disturbed when its action applies a new list.
			slotList = nextList;
			remainList.ForEach(delete);

			for (int i = 0; i < nextList.Count; ++i)
			{
				nextList[i].transform.SetSiblingIndex(i);
			}
		}

		public void ForEach(Action<TSlot> action)
		{
			slotList.ForEach(action);
		}
	}
}
