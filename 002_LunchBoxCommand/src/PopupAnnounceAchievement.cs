/*
 * Supplies the shared name popup with an achievement's description, looked up by id.
 */
using UnityEngine;

/// <summary>
/// 達成(デイリー含む)の告知ポップアップ
/// </summary>
public class PopupAnnounceAchievement : PopupAnnounceWithName
{
	protected override string GetName( int id )
	{
		return DataAchieve.GetAchieveDataById( id ).mDesc;
	}
}
