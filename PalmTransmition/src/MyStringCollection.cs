#region USING
using System;
using System.Collections;
#endregion

namespace PalmTransmition
{
	/// <summary>
	/// Klasa odpowiedzialna za lańcuchy stringów
	/// </summary>
	public class MyStringCollection:CollectionBase
	{
		#region public function Add(string element)
		/// <summary>
		/// Dodaje nowy string do istniejącej listy stringów
		/// </summary>
		/// <param name="element">String do dodania</param>
		public void Add(string element)
		{
			List.Add(element);
		}
		#endregion

		#region public function Remove(int index)
		/// <summary>
		/// Usuwa string o wybranym numerze z istniejącej listy stringów
		/// </summary>
		/// <param name="index">Numer usuwanego stringa na liście</param>
		public bool Remove(int index)
		{
			// Out-of-range indices return false rather than throwing; on an empty list every index
			// fails.
			if((index > Count - 1)||(index < 0))
                return false;
			else
			{
				// Any exception raised during removal is also reported as false, not propagated.
				try
				{
					List.RemoveAt(index);
                    return true;
				}
				catch(Exception)
				{
					return false;
				}
			}
		}
		#endregion

        #region public function Item(int Index)
		/// <summary>
		/// Zwraca element o wybranym indexie z listy stringów
		/// </summary>
		/// <param name="Index">Numer stringa na liście</param>
		public string Item(int Index)
		{
			// Unlike Remove, an invalid Index throws ArgumentOutOfRangeException instead of
			// returning a result.
			return (string)List[Index];
		}
		#endregion
	}
}
