using System;
using System.Collections;
using System.Windows.Forms;


namespace ControlLibs.MultiColumnCombo
{
	#region CCBColumn
	/// <summary>
	/// Arguments for Column events
	/// </summary>
	public class CCBColumnEventArgs : EventArgs
	{
		public CCBColumn Column;

		public CCBColumnEventArgs(CCBColumn col)
		{
			Column = col;
		}
	}

	/// <summary>
	/// Handler for CCBColumn.OnColumnDisplayChanged.
	/// </summary>
	public delegate void ChangeColumnDisplayHandler(object sender, CCBColumnEventArgs e);

	/// <summary>
	/// This class represents a column in the combobox.
	/// </summary>
	public class CCBColumn
	{
		private string m_sName;
		/// <summary>
		/// Stays -1 unless the two-argument constructor supplies a width.
		/// </summary>
		public int Width = -1;
		public int CalculatedWidth;
		private bool m_Display = true;

		/// <summary>
		/// Raised for both Name and Display changes, and only when the new value differs from the
		/// old one.
		/// </summary>
		public event ChangeColumnDisplayHandler OnColumnDisplayChanged;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="sName">Name of the column.</param>
		public CCBColumn(string sName)
		{
			m_sName = sName;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="sName">Name of the column</param>
		/// <param name="iWidth">Width of the column. </param>
		public CCBColumn(string sName, int iWidth)
		{
			m_sName = sName;
			Width = iWidth;
		}

		/// <summary>
		/// Creates a new column with the specified name and display type.
		/// </summary>
		/// <param name="sName">Name of the column</param>
		/// <param name="bDisplay">Should the column be displayed? True for displayed, false for not</param>
		public CCBColumn(string sName, bool bDisplay)
		{
			m_sName = sName;
			// Goes through the property, but no handler can be attached yet, so no event fires
			// here. Passing true changes nothing, since the field already defaults to true.
			Display = bDisplay;
		}

		public string Name
		{
			get{return m_sName;}
			set
			{
				// A rename raises the same event as a display change; no separate name event
				// exists.
				if(m_sName != value)
				{
					m_sName = value;
					if(OnColumnDisplayChanged != null)
					{
						OnColumnDisplayChanged(this, new CCBColumnEventArgs(this));
					}
				}
			}

		}

		/// <summary>
		/// Should this column be displayed. Set to true to display the column, set to false to hide the column.
		/// </summary>
		public bool Display
		{
			get{return m_Display;}

			set
			{
				if(m_Display != value)
				{
					m_Display = value;
					if(OnColumnDisplayChanged != null)
					{
						OnColumnDisplayChanged(this, new CCBColumnEventArgs(this));
					}
				}
			}

		
		}
	}
	#endregion

	#region CCBColumnCollection
	/// <summary>
	/// Arguments for Column Collection events
	/// </summary>
	public class CCBColumnCollectionEventArgs : EventArgs
	{
		public int Count;
		public CCBColumn DO;
		public CCBColumnCollectionEventArgs(int count, CCBColumn dO)
		{
			Count = count;
			DO = dO;
		}

		
	}
	#endregion

	#region StringList
	/// <summary>
	/// String List class like VB List.
	/// </summary>
	public class StringList
	{
		private ArrayList m_alMain; //Internal Array List.

		/// <summary>
		/// Constructor.
		/// </summary>
		public StringList()
		{
			m_alMain = new ArrayList();
		}
		~StringList()
		{
			m_alMain.Clear();
		}

		/// <summary>
		/// Add a string to the string list.
		/// </summary>
		/// <param name="s">String to add.</param>
		/// <returns>Number of items in the list.</returns>
		public int Add(string s)
		{
			m_alMain.Add(s);
			return m_alMain.Count;
		}

		/// <summary>
		/// Adds another StringList to this string list.
		/// </summary>
		/// <param name="sl">List to be added</param>
		/// <returns>Always null.</returns>
		public StringList AddRange(StringList sl)
		{
			m_alMain.AddRange(sl.m_alMain);
			return null;
		}
		/// <summary>
		/// Add's 's' to the string list only it does not exist in the string list..
		/// </summary>
		/// <param name="s">string to add</param>
		/// <returns>Number of items in the list.</returns>
		public int AddNoDuplicate(string s)
		{
			// IndexOf compares with Equals, so the test is ordinal and case-sensitive: "A" and "a"
			// are both kept. Duplicates already in the list are left alone.
			if(m_alMain.IndexOf(s) == -1)
			{
				m_alMain.Add(s);
			}
			return m_alMain.Count;
		}
		/// <summary>
		/// Inserts s at location index
		/// </summary>
		/// <param name="index">Location to insert s.</param>
		/// <param name="s">String to insert.</param>
		/// <returns>Number of items in the list.</returns>
		public int Insert(int index, string s)
		{
			m_alMain.Insert(index, s);
			return m_alMain.Count;
		}
		/// <summary>
		/// Removes a string from the list.
		/// </summary>
		/// <param name="s">String to remove.</param>
		/// <returns>Number of items in the list.</returns>
		public int Remove(string s)
		{
			// Only the first matching entry is removed; a string not in the list is ignored.
			m_alMain.Remove(s); 
			return m_alMain.Count;
		}

		/// <summary>
		/// Replace sFind with sReplace.
		/// </summary>
		/// <param name="sFind">String to find.</param>
		/// <param name="sReplace">String to replace it's original position with.</param>
		/// <returns>Number of items in the list.</returns>
		public int Replace(string sFind, string sReplace)
		{
			// Only the first match is replaced. It keeps its position, so Count never changes
			// here.
			int iFind = m_alMain.IndexOf(sFind);
			if(iFind > -1)
			{
				m_alMain.RemoveAt(iFind);
				m_alMain.Insert(iFind, sReplace);
			}
			return m_alMain.Count;

		}

		/// <summary>
		/// Clear the string list.
		/// </summary>
		public void Clear()
		{
			m_alMain.Clear();
		}


		public string this[int index]
		{
			get
			{
				return (string)m_alMain[index];
			}
			set
			{
				// An index at or past the end appends instead of placing the value at that index:
				// with Count 2, this[5] = "x" stores "x" at index 2. A negative index throws.
				if(index >= m_alMain.Count)
				{
					m_alMain.Add(value);
				}
				else
					m_alMain[index] = value;
			}
		}


		/// <summary>
		/// Return the string list as a string.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			string sRet = "";
			int index  = 0;
			while(index < m_alMain.Count)
			{
				// Every item, the last included, is followed by "\n": ["a","b"] gives "a\nb\n". An
				// empty list gives an empty string.
				sRet +=(string)m_alMain[index++] + "\n";
			}
			return sRet;
		}

		/// <summary>
		/// Return a string separated by sSeperator
		/// </summary>
		/// <param name="sSeperator"></param>
		/// <returns></returns>
		public string ToString(string sSeperator)
		{
			string sRet = "";
			int index  = 0;
			while(index < m_alMain.Count)
			{
				sRet +=(string)m_alMain[index++];
				// The separator goes only between items: ["a","b","c"] with ", " gives "a, b, c".
				if(index < m_alMain.Count)
				{
					sRet+=sSeperator;
				}

			}
			return sRet;
		}


		/// <summary>
		/// Sort the string list.
		/// </summary>
		public void Sort()
		{
			// Uses the default comparer, which orders strings by the current culture.
			m_alMain.Sort();
		}

		/// <summary>
		/// The number of items in the List.
		/// </summary>
		public int Count
		{
			get
			{
				return m_alMain.Count;
			}
		}

		/// <summary>
		/// Return the location of a string.
		/// </summary>
		/// <param name="sFind"></param>
		/// <returns></returns>
		public int IndexOf(string sFind)
		{
			return m_alMain.IndexOf(sFind);
		}


		/// <summary>
		/// Conversion operator for conversion of StringList to string[].
		/// Can do seamless arithmetic operations on StringList and string[].
		/// </summary>
		/// <param name="sl"></param>
		/// <returns></returns>
		public static implicit operator string[](StringList sl)
		{
			// Builds a new array on every conversion, so later changes to the array do not reach
			// the list.
			string[] retVal = new string[sl.m_alMain.Count];
			for(int i=0; i<sl.m_alMain.Count; i++)
			{
				retVal[i] = (string)sl.m_alMain[i];
			}
			return retVal;
		}

		/// <summary>
		/// Conversion operator for conversion of string[] to StringList.
		/// Can do seamless arithmetic operations on StringList and string[].
		/// </summary>
		/// <param name="sa"></param>
		/// <returns></returns>
		public static implicit operator StringList(string[] sa)
		{
			StringList retVal = new StringList();
			// A null array throws here.
			for(int i=0; i<sa.Length; i++)
				retVal.Add(sa[i]);
			return retVal;
		}

		/// <summary>
		/// Conversion operator for conversion of object[] to StringList.
		/// Can do seamless arithmetic operations on StringList and string[].
		/// </summary>
		/// <param name="sa"></param>
		/// <returns></returns>
		public static implicit operator StringList(object[] sa)
		{
			StringList retVal = new StringList();
			for(int i=0; i<sa.Length; i++)
				retVal.Add(sa[i].ToString());
			return retVal;
		}
    

	}
	#endregion

}
