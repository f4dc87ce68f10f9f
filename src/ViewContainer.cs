/*
 * Copies an array into a list and steps a cursor over it with wrap-around.
 */
using System;
using System.Collections.Generic;
public class ViewContainer<T> {
	private List<T> list=new List<T>();
	private int index;

	public ViewContainer(T[] items) {
		list.AddRange(items);
	}

	public void next() {
		setIndex(1);
	}
	public void prev() {
		setIndex(-1);
	}
	public T getCurrent()
	{
		return list[index];
	}

	public int getIndex() {
		return index;
	}

	/// <summary>
	/// Wraps to the opposite end rather than by modulo: with 5 items, index 3 plus step 3 gives 0.
	/// </summary>
	public void setIndex(int step) {
		index+=step;
		if(index < 0) {
			index = list.Count-1;
		}else if(index >= list.Count) {
			index = 0;
		}
	}

	public List<T> getList() {
		return list;
	}
}
