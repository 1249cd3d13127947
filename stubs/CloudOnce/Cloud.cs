// Stand-in for the CloudOnce cloud service (sign-in, achievements, leaderboards, cloud save):
// a local player is signed in; achievements and scores are kept in memory and printed when their overlay is shown;
// the cloud save is a local file (see CloudStore).
using UnityEngine;
using System;
using System.Collections.Generic;
using Trollpants.CloudOnce.Internal;
using Trollpants.CloudOnce.Leaderboards;

namespace Trollpants.CloudOnce
{
	public static class Cloud
	{
		public static readonly CloudProvider Provider = new CloudProvider();
	}

	public class CloudProvider
	{
		/// <summary>
		/// Nothing in this stub raises these three events, while the real service raises them as
		/// initialization and sign-in finish. Only OnCloudLoadComplete fires, from Storage.Load.
		/// </summary>
		public event Action OnInitializeComplete;
		public event Action OnSignedIn;
		public event Action OnSignInFailed;
		public event Action<bool> OnCloudLoadComplete;

		public readonly LocalAchievements Achievements = new LocalAchievements();
		public readonly LocalLeaderboards Leaderboards = new LocalLeaderboards();
		public readonly CloudStorage Storage;

		internal CloudProvider()
		{
			Storage = new CloudStorage( this );
		}

		public bool IsSignedIn
		{
			// This is fixed to true in this stub, unlike the real service, where it stays false
			// until a player has signed in.
			get { return true; }
		}

		internal void raise_cloud_load_complete( bool success )
		{
			if( OnCloudLoadComplete != null )
				OnCloudLoadComplete( success );
		}
	}

	public class LocalAchievements
	{
		readonly SortedDictionary<string, double> m_unlocked = new SortedDictionary<string, double>();

		public void UnlockAchievement( string id, Action<bool> done )
		{
			double progress;
			if( !m_unlocked.TryGetValue( id, out progress ) )
				m_unlocked[id] = 0.0;
			Debug.Log( "Cloud: achievement unlocked " + id );
			if( done != null )
				done( true );
		}

		public void IncrementAchievement( string id, double progress, Action<bool> done )
		{
			double current;
			m_unlocked.TryGetValue( id, out current );
			m_unlocked[id] = Math.Min( 100.0, current + progress );
			Debug.Log( string.Format( "Cloud: achievement {0} progress {1}", id, m_unlocked[id] ) );
			if( done != null )
				done( true );
		}

		public void ShowOverlay()
		{
			Debug.Log( string.Format( "Cloud: achievements, {0} unlocked", m_unlocked.Count ) );
			foreach( KeyValuePair<string, double> pair in m_unlocked )
				Debug.Log( string.Format( "Cloud:   {0} {1}%", pair.Key, pair.Value ) );
		}
	}

	public class CloudStorage
	{
		readonly CloudProvider m_provider;

		internal CloudStorage( CloudProvider provider )
		{
			m_provider = provider;
		}

		public void Save()
		{
			CloudStore.save();
			Debug.Log( "Cloud: saved to " + CloudStore.FilePath );
		}

		public void Load()
		{
			bool success = CloudStore.load();
			Debug.Log( success ? "Cloud: loaded from " + CloudStore.FilePath : "Cloud: nothing to load" );
			m_provider.raise_cloud_load_complete( success );
		}
	}
}

namespace Trollpants.CloudOnce.Leaderboards
{
	public class LocalLeaderboards
	{
		readonly SortedDictionary<string, long> m_best = new SortedDictionary<string, long>();

		// Each board keeps the player's best score.
		public void SubmitScore( string id, long score, Action<bool> done )
		{
			long best;
			if( !m_best.TryGetValue( id, out best ) || score > best )
				m_best[id] = score;
			Debug.Log( string.Format( "Cloud: score {0} submitted to {1}", score, id ) );
			if( done != null )
				done( true );
		}

		// An empty id shows every board.
		public void ShowOverlay( string id )
		{
			Debug.Log( "Cloud: leaderboards" + ( string.IsNullOrEmpty( id ) ? "" : " " + id ) + ( m_best.Count == 0 ? ", no scores" : "" ) );
			foreach( KeyValuePair<string, long> pair in m_best )
			{
				if( string.IsNullOrEmpty( id ) || pair.Key == id )
					Debug.Log( string.Format( "Cloud:   {0} {1}", pair.Key, pair.Value ) );
			}
		}
	}
}

namespace Trollpants.CloudOnce.Internal.Providers
{
	public static class GooglePlayGamesCloudProvider
	{
		public static bool IsGuestUserDefault;
	}
}
