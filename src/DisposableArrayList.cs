using System;
using System.Collections;

namespace   xul_engine
{
	/// <summary>
	/// When the array form this package is diposed all IDisposable items
	/// will be disposed before the array is cleared
	/// 
	/// </summary>
	public class DisposableArrayList{

		ArrayList	list;
		public DisposableArrayList() 
		{
			list	= new ArrayList();
		}

		public  ArrayList List
		{
			get	{
				return list;
			}
		}
		
		public  object this [ int index ] { 
			get { return list[index]; } 
		}
		public void		Add(object node )
		{
			list.Add(node);
		}
		public int Count
		{
			get {
				return list.Count;
			}
		}
		/// <summary>
		/// Disposes every item but keeps them in the list; Clear must follow to drop them.
		/// </summary>
		void		DisposeWholeList()
		{
			for(int c=0;c<list.Count;c++)
			{
				DisposeAt(c);
			}
		}
		void		DisposeAt(int i)
		{
				//just in case not all items are disposable
				IDisposable	disposable =  list[i] as IDisposable;

				if( disposable != null)
				{
					disposable.Dispose();
				}
		}
		public  void	RemoveAt(int i )
		{
			list.RemoveAt(i);
		}
		public  void	Clear()
		{
			list.Clear();
		}
		/// <summary>
		/// Disposing first matters: after Clear the items can no longer be reached to dispose them.
		/// </summary>
		public void		ClearAndDispose()
		{
			DisposeWholeList();
			Clear();
		}
	}
}
