using UnityEngine;
using System.Collections.Generic;

namespace StaticData
{
	/// <summary>
	/// The headquarters' four parts (data/house): 0 the house (health), 1 the wall defenders,
	/// 2 the gate cannon, 3 the bread oven (the battle's starting bread level, up to 3).
	/// Part 0 and 3 use Cost[Lv-1] for the next level; parts 1 and 2 are bought, so Cost[Lv] is
	/// the price from level Lv (Cost[0] buys them).
	/// </summary>
	public class HouseData
	{
		static HouseData m_instance = null;

		public static HouseData Instance
		{
			get
			{
				if( m_instance == null )
					m_instance = new HouseData();
				return m_instance;
			}
		}

		public iAlice[] GetData = new iAlice[4];

		HouseData()
		{
			List<string[]> rows = DataTable.load( "data/house" );
			for( int i=0; i<GetData.Length && i<rows.Count; ++i )
				GetData[i] = DataTable.read_alice<iAlice>( rows[i] );
		}
	}
}
