/*
 * Supplies the lunch box object's name, looked up by id, to the shared name popup.
 */
using UnityEngine;

/// <summary>
/// お弁当のオブジェクトを手に入れた告知ポップアップ
/// </summary>
public class PopupAnnounceGetLunchBoxObject : PopupAnnounceWithName
{
	protected override string GetName( int id )
	{
		return DataLunchBox.GetLunchBoxObjectById( id ).mName;
	}
}
