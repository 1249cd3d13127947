using UnityEngine;
using System.Collections.Generic;

namespace StaticData
{
	/// <summary>
	/// One soldier kind: AttackPoint[Lv-1] and HealthPoint[Lv-1] at level Lv, Cost[Lv-1] the price
	/// of the next level.
	/// </summary>
	public class iArmy
	{
		public int normalMaxLv = 0;
		public AntiHackInt UnlockWave = new AntiHackInt();
		public AntiHackInt[] AttackPoint = null;
		public AntiHackInt[] HealthPoint = null;
		public AntiHackInt[] Cost = null;

		// As iAlice: hard mode allows every level of the lists.
		public int MaxLv
		{
			get
			{
				return define._hard == 0 ? normalMaxLv : AttackPoint.Length;
			}
		}
	}

	/// <summary>
	/// The ten soldier kinds (data/army), in the order of the army prefabs (army00 to army09).
	/// </summary>
	public class ArmyData
	{
		static ArmyData m_instance = null;

		public static ArmyData Instance
		{
			get
			{
				if( m_instance == null )
					m_instance = new ArmyData();
				return m_instance;
			}
		}

		public iArmy[] GetData = new iArmy[10];

		// Columns Name, UnlockWave, MaxLv, Attack, Health, Cost.
		ArmyData()
		{
			List<string[]> rows = DataTable.load( "data/army" );
			for( int i=0; i<GetData.Length && i<rows.Count; ++i )
			{
				string[] row = rows[i];
				iArmy data = new iArmy();
				data.UnlockWave.Int	= DataTable.read_int( row[1] );
				data.normalMaxLv	= DataTable.read_int( row[2] );
				data.AttackPoint	= to_array( DataTable.read_list( row[3] ) );
				data.HealthPoint	= to_array( DataTable.read_list( row[4] ) );
				data.Cost			= to_array( DataTable.read_list( row[5] ) );
				GetData[i] = data;
			}
		}

		static AntiHackInt[] to_array( List<int> values )
		{
			AntiHackInt[] array = new AntiHackInt[values.Count];
			for( int i=0; i<values.Count; ++i )
				array[i] = new AntiHackInt( (uint)values[i] );
			return array;
		}

		public int[] GetUnlockWave()
		{
			int[] waves = new int[GetData.Length];
			for( int i=0; i<GetData.Length; ++i )
				waves[i] = GetData[i].UnlockWave.Int;
			return waves;
		}
	}
}
