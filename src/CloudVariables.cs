// The game's generated cloud settings: the variables kept in the cloud save, each over the cloud store.
using Trollpants.CloudOnce.Internal;

namespace Trollpants.CloudOnce
{
	/// <summary>
	/// Exposes the game's cloud-saved values as static properties, each a thin pass-through to
	/// CloudStore under a key string equal to its own name. The class keeps no state: every get
	/// reads the store and every set writes it at once, so CloudStore decides what a read returns.
	/// The values come in three types: ints for flags, stats, coins and stage, one float, and
	/// strings for selections and levels.
	/// </summary>
	public static class CloudVariables
	{
		public static int isReview
		{
			get { return CloudStore.GetInt( "isReview" ); }
			// The getter and setter share one key. A key changed in only one of them would write a
			// slot the getter never reads, and renaming both leaves values saved under the old key
			// unread.
			set { CloudStore.SetInt( "isReview", value ); }
		}

		public static int isPrologue
		{
			get { return CloudStore.GetInt( "isPrologue" ); }
			set { CloudStore.SetInt( "isPrologue", value ); }
		}

		public static int isHard
		{
			get { return CloudStore.GetInt( "isHard" ); }
			set { CloudStore.SetInt( "isHard", value ); }
		}

		public static int mHP
		{
			get { return CloudStore.GetInt( "mHP" ); }
			set { CloudStore.SetInt( "mHP", value ); }
		}

		public static int sATK
		{
			get { return CloudStore.GetInt( "sATK" ); }
			set { CloudStore.SetInt( "sATK", value ); }
		}

		public static int gATK
		{
			get { return CloudStore.GetInt( "gATK" ); }
			set { CloudStore.SetInt( "gATK", value ); }
		}

		/// <summary>
		/// The only float value, so it goes through GetFloat and SetFloat rather than the int
		/// calls.
		/// </summary>
		public static float Recoveryhp
		{
			get { return CloudStore.GetFloat( "Recoveryhp" ); }
			set { CloudStore.SetFloat( "Recoveryhp", value ); }
		}

		public static int Coin
		{
			get { return CloudStore.GetInt( "Coin" ); }
			set { CloudStore.SetInt( "Coin", value ); }
		}

		public static int StageNo
		{
			get { return CloudStore.GetInt( "StageNo" ); }
			set { CloudStore.SetInt( "StageNo", value ); }
		}

		public static int WeaponBuy0
		{
			get { return CloudStore.GetInt( "WeaponBuy0" ); }
			set { CloudStore.SetInt( "WeaponBuy0", value ); }
		}

		public static int WeaponBuy1
		{
			get { return CloudStore.GetInt( "WeaponBuy1" ); }
			set { CloudStore.SetInt( "WeaponBuy1", value ); }
		}

		/// <summary>
		/// From here on each value is held as one whole string entry, and this class neither splits
		/// nor checks its contents.
		/// </summary>
		public static string SelectedSkill
		{
			get { return CloudStore.GetString( "SelectedSkill" ); }
			set { CloudStore.SetString( "SelectedSkill", value ); }
		}

		public static string SkillLv
		{
			get { return CloudStore.GetString( "SkillLv" ); }
			set { CloudStore.SetString( "SkillLv", value ); }
		}

		public static string ArmyLv
		{
			get { return CloudStore.GetString( "ArmyLv" ); }
			set { CloudStore.SetString( "ArmyLv", value ); }
		}

		public static string HeadLv
		{
			get { return CloudStore.GetString( "HeadLv" ); }
			set { CloudStore.SetString( "HeadLv", value ); }
		}

		public static string SelectedArmy
		{
			get { return CloudStore.GetString( "SelectedArmy" ); }
			set { CloudStore.SetString( "SelectedArmy", value ); }
		}

		public static int isPurchase
		{
			get { return CloudStore.GetInt( "isPurchase" ); }
			set { CloudStore.SetInt( "isPurchase", value ); }
		}

		public static int TotalCoin
		{
			get { return CloudStore.GetInt( "TotalCoin" ); }
			set { CloudStore.SetInt( "TotalCoin", value ); }
		}
	}
}
