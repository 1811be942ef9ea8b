using System;
using System.Collections.Generic;

namespace BradaNo.Tools
{
	/// <summary>
	/// Compares the text of two values the way people sort names: runs of digits compare by their number, so "tod2" comes before "tod10".
	/// </summary>
	public class NaturalSortComparer<T> : IComparer<T>
	{
		private readonly bool ascending;

		public NaturalSortComparer(bool ascending = true)
		{
			this.ascending = ascending;
		}

		public int Compare(T x, T y)
		{
			int result = CompareNatural(x == null ? null : x.ToString(), y == null ? null : y.ToString());
			return ascending ? result : -result;
		}

		private static int CompareNatural(string a, string b)
		{
			if (a == null || b == null)
				return a == null ? (b == null ? 0 : -1) : 1;

			int i = 0, j = 0;
			while (i < a.Length && j < b.Length)
			{
				if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
				{
					int startA = i, startB = j;
					while (i < a.Length && char.IsDigit(a[i])) i++;
					while (j < b.Length && char.IsDigit(b[j])) j++;

					string numberA = a.Substring(startA, i - startA).TrimStart('0');
					string numberB = b.Substring(startB, j - startB).TrimStart('0');
					if (numberA.Length != numberB.Length)
						return numberA.Length.CompareTo(numberB.Length);

					int digits = string.CompareOrdinal(numberA, numberB);
					if (digits != 0)
						return digits;
				}
				else
				{
					int letters = char.ToUpperInvariant(a[i]).CompareTo(char.ToUpperInvariant(b[j]));
					if (letters != 0)
						return letters;
					i++;
					j++;
				}
			}
			return (a.Length - i).CompareTo(b.Length - j);
		}
	}
}
