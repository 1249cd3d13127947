using UnityEngine;

public class CommonDefine
{
	/// <summary>
	/// Normal mode gives stg+11, so stage 0 gives 11. Hard mode gives (stg+71)*2, so stage 0 gives
	/// 142.
	/// </summary>
	public static int GetKillCoin(int stg)
	{
		int coin = 0;
		if( define._hard > 0 )
		{
			coin = (stg+1+70) * 2;
		}
		else
		{
			coin = stg+1+10;
		}

		return coin;
	}

	/// <summary>
	/// 몬스터 킬카운트 => 보유 골드 계산 방식.
	/// 킬 카운트에 몬스터별 가지고 있는 골드수 * 몇배수
	/// 기존 :(몬스터골드 * 킬카운트) + 기본제공액
	/// 변경 :(몬스터골드 * 킬카운트)
	/// </summary>
	/// <param name="killCount"></param>
	/// <param name="stg"></param>
	public static int GetAwardCoin(int killCount, int stg)
	{
		// Zero kills give zero coins in both modes.
		int award = 0;
		if( define._hard > 0 )
		{
			award = (stg+1+60) * killCount * 2;
		}
		else
		{
			award = (stg+1) * killCount;
		}

		return award;
	}
	
	public static int GetVideoRewardCoin(int stage)
	{
		int award = 0;
		int stgno = stage+1;
		if(define._hard > 0)
		{
			award = (int)(0.5f * (stgno*stgno) + 209*stgno + 3790.5f);
		}
		else
		{
			award = (int)(0.7f * (stgno*stgno) + 22.6f*stgno + 176.7f);
		}
		
		// Truncated to a multiple of ten. Example: stage index 9 in normal mode gives 70+226+176.7
		// = 472.7, which becomes 472 and then 470.
		award = (award/10)*10;
		return award;
	}
}
