using UnityEngine;
using System.Collections.Generic;

namespace StaticData
{
	/// <summary>
	/// One soldier kind: its Point list is the attack, AttackPoint[Lv-1] and HealthPoint[Lv-1] at
	/// level Lv, Cost[Lv-1] the price of the next level.
	/// </summary>
	public class iArmy : iAlice
	{
		public AntiHackInt[] HealthPoint = null;

		public AntiHackInt[] AttackPoint
		{
			get { return Point; }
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

		// Columns Name, UnlockWave, MaxLv, Attack, Cost, Health.
		ArmyData()
		{
			List<string[]> rows = DataTable.load( "data/army" );
			for( int i=0; i<GetData.Length && i<rows.Count; ++i )
			{
				iArmy data = DataTable.read_alice<iArmy>( rows[i] );
				data.HealthPoint = to_array( DataTable.read_list( rows[i][5] ) );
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
