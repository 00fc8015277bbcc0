using UnityEngine;

/**
 * ショートカットから呼ばれるときの為のスクリプト
 * ButtonShopItemが存在しないので、
 * クラスを別に用意
 */
public class PopupBuyItemShortCut : PopupBuyItem
{	
}
