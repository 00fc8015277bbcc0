/*
 * Supplies the shop entry's title, looked up by id, as the popup's name.
 */
using UnityEngine;

/// <summary>
/// ショップに商品が並んだ告知ポップアップ
/// </summary>
public class PopupAnnounceShop : PopupAnnounceWithName
{
	protected override string GetName( int id )
	{
		return DataShop.GetShopDataById( id ).mTitle;
	}
}
