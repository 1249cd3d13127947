using UnityEngine;
using System.Collections.Generic;

namespace StaticData
{
	/// <summary>
	/// Alice's levels (data/alice). catt, gatt and hp go up together with skill 0 (Alice herself,
	/// at catt's cost); cshot, slash, mgun, cake, hammer and train are skills 1 to 6. weaponCost
	/// holds the price of a weapon, then of its super weapon (from wave 30).
	/// Point[Lv-1] is the value at level Lv and Cost[Lv-1] the price of the next level.
	/// </summary>
	public class AliceData
	{
		static AliceData m_instance = null;

		public static AliceData Instance
		{
			get
			{
				if( m_instance == null )
					m_instance = new AliceData();
				return m_instance;
			}
		}

		public iAlice catt, gatt, hp;
		public iAlice cshot, slash, mgun, cake, hammer, train;
		public AntiHackInt[] weaponCost = null;

		AliceData()
		{
			foreach( string[] row in DataTable.load( "data/alice" ) )
			{
				iAlice data = DataTable.read_alice<iAlice>( row );
				switch( row[0] )
				{
				case "catt":	catt = data;	break;
				case "gatt":	gatt = data;	break;
				case "hp":		hp = data;		break;
				case "cshot":	cshot = data;	break;
				case "slash":	slash = data;	break;
				case "mgun":	mgun = data;	break;
				case "cake":	cake = data;	break;
				case "hammer":	hammer = data;	break;
				case "train":	train = data;	break;
				case "weapon":	weaponCost = data.Cost;	break;
				}
			}
		}
	}
}
